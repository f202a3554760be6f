/*
 * Fills one scoreboard row from a RecordItemInfo plus the current battle's player, fighter and
 * match data. The caller adds the component, calls InitUI to cache widgets by child path, assigns
 * ItemData and then calls InitData with a rank text, a text colour and a tank icon name. InitData
 * writes the labels, rebuilds the star grid and starts an asynchronous icon load whose callback
 * sets the texture later.
 */
using UnityEngine;
using Core;
using Net.Model;
using System;

public class RecordItem : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before InitData; when it is null, InitData sets only the rank label.
    /// </summary>
    public RecordItemInfo ItemData;

    protected UILabel _lblRanking;
    protected UILabel _lblPlayerName;

    protected UILabel _lblPlatformName;

    protected UISprite _spNationalFlag;
    protected UILabel _lblPlayerLevel;

    protected UILabel _lblTankName;

    protected UITexture _textureTank;

    protected UIGrid _gridTankLevel;

    protected UILabel _lblTankPartTotalLevel;

    protected UILabel _lblTotalHurt;

    protected UILabel _lblKill;

    protected UILabel _lblDeath;

    /// <summary>
    /// Every path must exist under the row prefab, since a missing child makes GetComponent throw
    /// on Find's null result.
    /// </summary>
    public virtual void InitUI()
    {
        _lblRanking = transform.Find("Table/LabelRank").GetComponent<UILabel>();
        _lblPlayerName = transform.Find("Table/LabelName").GetComponent<UILabel>();
        _lblPlatformName = transform.Find("LabelPlartform").GetComponent<UILabel>();
        _spNationalFlag = transform.Find("Table/SpNationalFlag").GetComponent<UISprite>();
        _lblPlayerLevel = transform.Find("Table/LabelLevel").GetComponent<UILabel>();
        _lblTankName = transform.Find("Table/LabelTankName").GetComponent<UILabel>();
        _gridTankLevel = transform.Find("Table/TankName/Grid").GetComponent<UIGrid>();
        _lblTankPartTotalLevel = transform.Find("Table/LabelPartTotal").GetComponent<UILabel>();
        _lblTotalHurt = transform.Find("Table/LabelTotalHurt").GetComponent<UILabel>();
        _lblKill = transform.Find("Table/LabelHitKill").GetComponent<UILabel>();
        _lblDeath = transform.Find("Table/LabelDied").GetComponent<UILabel>();

        _textureTank = transform.Find("Table/TankTexture").GetComponent<UITexture>();
    }

    public virtual void InitData(string ranking, Color color, string TankIconName = null)
    {
        _lblRanking.text = ranking.ToString();

        if (ItemData != null)
        {
            UserBattleBaseInfo player =
                GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(ItemData.UID);

            _lblPlayerName.text = player.FighterStatus.GetUserNickName();
            _lblPlayerName.color = color;
            _lblPlayerLevel.text = "LV." + ItemData.PlayerLevel;
            _lblPlayerLevel.color = color;

            _lblPlatformName.text = string.Format("[{0}]", ItemData.PlatformName);
            _lblPlatformName.color = color;
            SetPlatformVisualble(_lblPlatformName.gameObject);


            // Looked up from the fighter's tank template; when it is not found, the tank name and
            // star grid are left as they were.
            t_tank_base_templete fristTank =
                GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(
                    p => p.id == player.FighterStatus.TankResTemplateID);

            if (fristTank != null)
            {
                _lblTankName.text = fristTank.name.Translate();
                _lblTankName.color = color;

                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // this index loop and every old star is removed.
                for (int i = 0; i < _gridTankLevel.transform.childCount; i++)
                {
                    Destroy(_gridTankLevel.transform.GetChild(i).gameObject);
                }

                // The star count comes from the local PlayerInfo's total level for the tank group,
                // and the first starlevel of those stars are filled. A total of 5 with starlevel 3
                // gives three IconStar and two IconStarBg.
                int totalLevel = GameSystem.Instance.PlayerInfo.GetTankTotalLevelWithTankGroup(
                    fristTank.tank_group);
                UnityEngine.Object star = _gridTankLevel.transform.GetGameParam("TankStar");

                for (int i = 0; i < totalLevel; i++)
                {
                    GameObject obj = Instantiate(star) as GameObject;
                    obj.transform.parent = _gridTankLevel.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localScale = Vector3.one;
                    if (fristTank.starlevel >= i + 1)
                    {
                        obj.GetComponent<UISprite>().spriteName = "IconStar";
                    }
                    else
                    {
                        obj.GetComponent<UISprite>().spriteName = "IconStarBg";
                    }
                }
                _gridTankLevel.BeginReposition();
            }

            // Reads the part total from the matched-user entry with this row's UID, which must
            // exist for the rest of the row to be filled.
            _lblTankPartTotalLevel.text =
                GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(
                    p => p.UserID == ItemData.UID).UserPartTotal.ToString();
            _lblTankPartTotalLevel.color = color;

            _lblTotalHurt.text = ItemData.TotalHurt.ToString();
            _lblTotalHurt.color = color;
            _lblKill.text = ItemData.KillNum.ToString();
            _lblKill.color = color;
            _lblDeath.text = string.Format("{0}/{1}", ItemData.KillNum.ToString(),
                ItemData.DeathNum.ToString());
            _lblDeath.color = color;


            // Writes name, level and part total to the Unity log only when the GUI log controller
            // is enabled.
            if (GameSystem.Instance.GameBaseController.GUILogController.IsEnable)
            {
                string tmpStr = string.Format("名称：{0}, 等级： {1}, 组件等级：{2}", _lblPlayerName.text,
                    ItemData.PlayerLevel,
                    _lblTankPartTotalLevel.text);

                UnityEngine.Debug.Log(tmpStr);
            }

            // The texture is assigned later, when the load completes; on failure the icon name is
            // logged and the previous texture stays.
            GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(
                TankIconName, null, (isSuccess, _tankIconRes) =>
                {
                    if (isSuccess)
                    {
                        Texture2D face = _tankIconRes as Texture2D;

                        _textureTank.mainTexture = face;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(TankIconName);
                    }
                }, true);
        }
    }

    /// <summary>
    /// 设置平台的显示
    /// </summary>
    protected void SetPlatformVisualble(GameObject platformName)
    {
        // The label is shown only when the local player's matched entry has IsShowPlatformName
        // equal to 1 and this row's fighter is an Actor; every other case hides it.
        TeamMatchedUserItem _selfInfo =
                GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(
                    p => p.UserID == GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserID);

        if (_selfInfo.IsShowPlatformName == 1 &&
            GameSystem.Instance.CurGameLevelInfo.GetFighter(ItemData.UID).PlayerType == PlayerType.Actor)
        {
            platformName.SetActive(true);
        }
        else
        {
            platformName.SetActive(false);
        }
    }
}
