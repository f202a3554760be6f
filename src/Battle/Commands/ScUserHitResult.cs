/*
 * Reads a hit result: the shooter, then per hit player the damage and a blood message type. It
 * passes them to the battle controller's hit handler.
 */
using System.Collections.Generic;

/// <summary>
/// 击中结果（1002 CurrentUserHit 的应答，也推送给其他玩家）：被击中的玩家和伤害
/// </summary>
public class ScUserHitResult : NetMessageCommand
{
    /// <summary>
    /// 开火的玩家
    /// </summary>
    public long ShotUserID;
    public List<UserHitResultItemInfo> HitResultList;

    public override void ReadData()
    {
        ShotUserID = ReadLong();
        HitResultList = new List<UserHitResultItemInfo>();
        // Up to 255 hit players per message; zero gives an empty list.
        byte count = ReadByte();
        for (int i = 0; i < count; i++)
        {
            UserHitResultItemInfo hitResult = new UserHitResultItemInfo();
            hitResult.UserID = ReadLong();
            hitResult.Hurt = ReadInt();
            // The byte is cast straight to the enum, so a value with no named member is kept as it
            // is.
            hitResult.BloodMessageType = (BloodMessageType)ReadByte();
            HitResultList.Add(hitResult);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserHit(ShotUserID, HitResultList);
        return true;
    }
}
