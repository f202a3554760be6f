/*
 * Sets up one booster icon and its tooltip text from a tank template. Init reads the IsHave and
 * IsMaxLevel flags, which must be set first, and from them picks the level text, which skill's
 * icon to show, and which property string to list. It also shows or hides the lock mask. Property
 * lines are parsed from a '|' and ':' separated template string. OnClick only shows the text that
 * Init prepared, so Init must run before the first click.
 */
using UnityEngine;
using Net.Model;
using System.Text;
using Net.Message;
using System;

public class ZengfuInfoController : MonoBehaviour
{

    public t_player_tank_templete TankTemplate;

    public bool IsHave = false;

    public bool IsMaxLevel = false;

    StringBuilder sb = new StringBuilder();

    ItemTipsData tipsData = new ItemTipsData();

    public static TipsType tipsType = TipsType.ZengFu;

    UISprite _spIcon;

    UILabel _lbLevel;

    UISprite _spMask;

    /// <summary>
    /// 模块中的顺序，这个2个组件是一样的，所以只能用顺序来区分了
    /// </summary>
    public int Index;

    /// <summary>
    /// Requires a child named "Label" with a UILabel, and a "Mask" child under this object's
    /// UISprite; a missing child makes Find return null and the following GetComponent call throws.
    /// </summary>
    public void Init()
    {
        _spIcon = transform.GetComponent<UISprite>();

        _lbLevel = transform.Find("Label").GetComponent<UILabel>();

        _spMask = _spIcon.transform.Find("Mask").GetComponent<UISprite>();

        string lvStr = string.Empty;
        
        int skillId = 0;

        if (IsHave)
        {
            _spMask.gameObject.SetActive(false);

            // An owned tank shows its base star level, for example "LV3" for starlevel 3.
            lvStr = "LV"+TankTemplate.GetTankBaseTemplate().starlevel;

            skillId=TankTemplate.skill_id;

            // At max level the second skill is used, and the level reads one higher only once the
            // part level has reached the current maximum: with starlevel 3, part level 5 of max 5
            // gives "LV4", while 4 of 5 stays "LV3".
            if (IsMaxLevel)
            {
                //默认解锁第二个技能
                if (GameSystem.Instance.PlayerInfo.GetTankPartlevels(TankTemplate.id) < GameSystem.Instance.PlayerInfo.GetCurTankPartMaxLevels(TankTemplate.id))
                {
                    lvStr = "LV" + TankTemplate.GetTankBaseTemplate().starlevel;
                }
                else
                {
                    lvStr = "LV" + (TankTemplate.GetTankBaseTemplate().starlevel+1);
                }
                skillId = TankTemplate.skill2_id;
            }
        }
        else
        {
            _spMask.gameObject.SetActive(true);

            // A tank that is not owned keeps an empty level string and shows the first skill with
            // the mask over it.
            skillId = TankTemplate.skill_id;
        }

        _lbLevel.text = lvStr;
        
        // First description line: the translated format text filled with the tank's translated
        // name and the level string.
        sb.AppendLine(string.Format("zengfuDevice".Translate(), TankTemplate.GetTankNameKey().Translate(), lvStr));

        t_tank_skill_templete skillTemp=GameSystem.Instance.ResourseManager.BaseData.t_tank_skill_templete_List.Find(p =>
            {
                return p.id == skillId;
            });

        // If no skill template matches, the icon is left unchanged and no property lines are
        // added, so the description holds only the header line.
        if (skillTemp != null)
        {
            t_resource_skill_templete resTemp = GameSystem.Instance.ResourseManager.BaseData.t_resource_skill_templete_List.Find(p =>
            {
                // Resource skill ids are strings, so the numeric skill id is converted before
                // comparing.
                return p.id == skillId.ToString();
            });
            if (resTemp != null)
            {
                _spIcon.spriteName = resTemp.skill_icon;
            }

            string[] propertys;
            // Same condition as the level choice above, so the listed properties agree with the
            // displayed level.
            if (IsMaxLevel)
            {
                //默认解锁第二个技能
                if (GameSystem.Instance.PlayerInfo.GetTankPartlevels(TankTemplate.id) < GameSystem.Instance.PlayerInfo.GetCurTankPartMaxLevels(TankTemplate.id))
                {
                    propertys = TankTemplate.addition_property.Split('|');
                }
                else
                {
                    propertys = TankTemplate.addition_property_zengfumax.Split('|');
                }
            }
            else
            {
                 propertys= TankTemplate.addition_property.Split('|');
            }

            for (int i = 0; i < propertys.Length; i++)
            {
                // Each entry reads type:flag:value; all three parts must be integers or int.Parse
                // throws.
                string[] tempPropertys=propertys[i].Split(':');
	            int tempType=int.Parse(tempPropertys[0]);
                bool isNum = int.Parse(tempPropertys[1]) == 1 ? true : false;

                // Flag 1 shows the raw value; any other flag treats it as hundredths of a percent,
                // e.g. "2:0:550" gives the attack label followed by "+5.5%".
                string pLabel = string.Format("{0}+{1}", getPropertyStr(tempType), isNum ? tempPropertys[2].ToString() : int.Parse(tempPropertys[2]) / 100.0f + "%");

                // The last entry is appended without a newline so the text does not end with a
                // blank line.
                if (i == propertys.Length - 1)
                {
                    sb.Append(pLabel);
                }
                else
                {
                    sb.AppendLine(pLabel);
                }
            }
        }

        tipsData.strDescription = sb.ToString();

        tipsData.ItemTipsType = tipsType;
    }

    /// <summary>
    /// 根据属性Type返回属性的字符串
    /// </summary>
    private string getPropertyStr(int type)
    {
        string pStr = string.Empty;
        // Types without a case here return an empty string, and so do 23, 24 and 25; the line then
        // shows only "+value".
        switch (type)
        {
            case 0:
                pStr = "Label_Health1".Translate();
                break;
            case 2:
                pStr = "Label_GongJi1".Translate();
                break;
            case 3:
                pStr = "Label_Gongsu".Translate();
                break;
            case 4:
                pStr = "zengfuSpeed".Translate();
                break;
            case 6:
                pStr = "Label_BaoJi1".Translate();
                break;
            case 7:
                pStr = "Label_SheCheng1".Translate();
                break;
            case 9:
                pStr = "Label_RanYou".Translate();
                break;
            //10奖励系数加成
            case 10:
                pStr = "Label_Coin".Translate();
                break;
            //13经验加成
            case 13:
                pStr = "PlayerAttribute_Exp".Translate();
                break;
            //15荣耀加成,
            case 15:
                pStr = "lbl_Honor".Translate();
                break;
            //21装甲加成
            case 21:
                pStr = "amor".Translate();
                break;
            //23霰弹
            case 23:
                break;
            //24穿甲
            case 24:
                break;
            //25异变
            case 25:
                break;
            default:
                break;
        }
        return pStr;
    }

    /// <summary>
    /// Does not call Init; it shows the tipsData built by the last Init call.
    /// </summary>
    void OnClick()
    {

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetVisble(true);

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.data = tipsData;

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.InitData();

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetTipsPosition(transform);

    }
}
