/*
 * Writes the total remaining uses onto the skill button, finding its label by path on every call.
 */
using UnityEngine;

/// <summary>
/// 战斗中的技能按钮
/// </summary>
public class UITankSkillController : MonoBehaviour
{
    /// <summary>
    /// 技能按钮上显示剩余可用次数（免费加付费）
    /// </summary>
    public void UpdateSkillUsedCount(ISkill skill, int remainSkillFreeNum, int remainSkillPayNum)
    {
        // For example, 2 free and 1 paid uses show "3".
        transform.Find("BtnSkill/LableUpCount").GetComponent<UILabel>().text = (remainSkillFreeNum + remainSkillPayNum).ToString();
    }
}
