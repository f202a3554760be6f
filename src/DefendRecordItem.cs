/*
 * Builds a ranking row for the defend mode that adds a damage column to the base record row.
 * InitUI looks up every label, grid and texture under the row's Table child. InitData lets the
 * base fill the row first, then writes the player name and the damage total.
 */
using Common.Graphs;
using Common.ResMgr;
using Common.Utils;
using Model.ObjectPool;
using UnityEngine;
using NewResourceSolution;

public class DefendRecordItem : RecordItem
{
    // 摧毁度文本组件
    private UILabel _lblTotalInflictHarm;

    public DefendRecordItem() :
        base()
    {
    }

    public override void InitUI()
    {
        {
            _lblRanking = transform.Find("Table/LabelRank").GetComponent<UILabel>();
            _lblPlayerName = transform.Find("Table/PlayerName/LabelName").GetComponent<UILabel>();
            _lblPlatformName = transform.Find("Table/PlayerName/LabelPlatform").GetComponent<UILabel>();
            _spNationalFlag = transform.Find("Table/PlayerName/spNationalFlag").GetComponent<UISprite>();
            _lblPlayerLevel = transform.Find("Table/PlayerName/LabelLevel").GetComponent<UILabel>();
            _lblTankName = transform.Find("Table/PlayerName/LabelTankName").GetComponent<UILabel>();
            _gridTankLevel = transform.Find("Table/TankName/Grid").GetComponent<UIGrid>();
            _lblTankPartTotalLevel = transform.Find("Table/LabelPartTotal").GetComponent<UILabel>();
            _lblTotalHurt = transform.Find("Table/LabelTotalHurt").GetComponent<UILabel>();
            _lblKill = transform.Find("Table/LabelHitKill").GetComponent<UILabel>();
            _lblDeath = transform.Find("Table/LabelDied").GetComponent<UILabel>();
            // The damage label does not exist in the base row, so it is found here for InitData to
            // write to.
            _lblTotalInflictHarm = transform.Find("Table/LabelInflictHarm").GetComponent<UILabel>();
            _textureTank = transform.Find("Table/TankTexture").GetComponent<UITexture>();
        }
    }

    public override void InitData(string ranking, Color color, string tankIconName = null)
    {
        base.InitData(ranking, color, tankIconName);
        // Without ItemData only the base fill runs. With it, the damage text takes the same color
        // that was passed in for the row.
        if (ItemData != null)
        {
            _lblPlayerName.text = ItemData.PlayerName;
            _lblTotalInflictHarm.text = ItemData.TotalInfilctHarm.ToString();
            _lblTotalInflictHarm.color = color;
        }
    }
}
