/*
 * Parses the monsters of an incoming defense wave and starts preloading them through the current
 * level's defense wave manager. Each entry carries tank template and resource IDs, an owner name,
 * level, rank, team, player type and wave, followed by byte-counted skill and tech lists. These
 * fields must be read in exactly this order to stay aligned with the message.
 */
using System.Collections.Generic;
/// <summary>
/// 坚守 本波次 怪物即将到达
/// </summary>
public class ScDefenseWaveWillComming : NetMessageCommand
{
    /// <summary>
    /// 当前波次 数据
    /// </summary>
    private List<DefenseWaveMonsterItem> _defenseWaveItemList;

    public override void ReadData()
    {
        _defenseWaveItemList = new List<DefenseWaveMonsterItem>();
        int size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            DefenseWaveMonsterItem defenseWaveItem = new DefenseWaveMonsterItem();
            defenseWaveItem.TankTemplateID = ReadInt();
            defenseWaveItem.TankResTemplateID = ReadInt();
            defenseWaveItem.UserNickName = ReadString();
            defenseWaveItem.UserLevel = ReadInt();
            defenseWaveItem.UserDuanwei = ReadInt();
            defenseWaveItem.UserTeam = ReadByte();
            defenseWaveItem.PlayerType =(PlayerType) ReadByte();
            defenseWaveItem.Wave = ReadInt();
            //技能 信息部分
            byte skillSize = ReadByte();
            // The skill count is a single byte, so an entry holds at most 255 skills, each read as
            // an int ID and a byte use count. The tech count works the same way, with one int per
            // tech.
            for (int s = 0; s < skillSize; s++)
            {
                MatchedUserSkillInfo skillInfo = new MatchedUserSkillInfo();
                skillInfo.SkillID = ReadInt();
                skillInfo.CanUsedCount =ReadByte();
                defenseWaveItem.MatchedUserSkillInfoList.Add(skillInfo);
            }
            //科技列表 信息部分
            byte techSize=ReadByte();
            for (int t = 0; t < techSize; t++)
            {
                defenseWaveItem.TechIDList.Add(ReadInt());
            }
            _defenseWaveItemList.Add(defenseWaveItem);
        }
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.DefenseWaveManager.BeginPreloading(_defenseWaveItemList);
        return true;
    }
}
