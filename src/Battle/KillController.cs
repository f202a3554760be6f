using UnityEngine;

/// <summary>
/// 击杀提示
/// </summary>
public class KillController : MonoBehaviour
{
    /// <summary>
    /// 进入战斗时不显示击杀提示
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }
}
