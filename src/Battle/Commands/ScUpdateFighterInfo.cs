/*
 * Reads a push of changed combat properties per player. Each entry carries a new value and the UID
 * of whoever caused the change. The nested map is passed to the battle controller's newbie-guide
 * handler.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：玩家属性变化（生命、生命上限……），每项带造成变化的玩家
/// </summary>
public class ScUpdateFighterInfo : NetMessageCommand
{
    /// <summary>
    /// Outer key is a player UID; inner key is the property type, whose value and source UID come
    /// together.
    /// </summary>
    public Dictionary<long, Dictionary<FighterPropsType, FighterInfoModel>> FighterPropsDic;

    public override void ReadData()
    {
        FighterPropsDic = new Dictionary<long, Dictionary<FighterPropsType, FighterInfoModel>>();
        byte userCount = ReadByte();
        for (int i = 0; i < userCount; i++)
        {
            long uid = ReadLong();
            Dictionary<FighterPropsType, FighterInfoModel> propsDic = new Dictionary<FighterPropsType, FighterInfoModel>();
            byte propsCount = ReadByte();
            for (int j = 0; j < propsCount; j++)
            {
                FighterPropsType propsType = (FighterPropsType)ReadByte();
                FighterInfoModel model = new FighterInfoModel();
                model.Value = ReadInt();
                model.SourceUID = ReadLong();
                propsDic[propsType] = model;
            }
            FighterPropsDic[uid] = propsDic;
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUpdateFighterInfoNewbieGuide(FighterPropsDic);
        return true;
    }
}
