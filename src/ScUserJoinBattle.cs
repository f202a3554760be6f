/*
 * Parses the battle-join message: the battle end time, then a byte-counted list of fighters. Each
 * fighter has a tank action mode, template IDs, X/Z position and forward vectors, rotation speeds,
 * current and max HP, and attack distance. Execut passes the end time and the list to the current
 * battle controller's OnJoinBattle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class ScUserJoinBattle : NetMessageCommand
{
    /// <summary>
    /// 战场结束 时间
    /// </summary>
    public DateTime battleEndTime;
    /// <summary>
    /// 战斗中 玩家 信息
    /// </summary>
    public List<UserFighterInfo> UserFighterInfoList=new List<UserFighterInfo>();
    public override void ReadData()
    {
        // The end time arrives as a long in milliseconds and is converted by
        // MillisecondsToDateTime, whereas ScTankChange converts its part end times from seconds.
        battleEndTime = ReadLong().MillisecondsToDateTime();
        // The fighter count is one byte, so a message carries at most 255 fighters.
        byte num = ReadByte();
        for (int i = 0; i < num; i++)
        {
            UserFighterInfo userFighterInfo = new UserFighterInfo();
            userFighterInfo.UserID = ReadLong();
            userFighterInfo.TankActionMode = (TankActionMode)ReadByte();
            userFighterInfo.TankTemplateID = ReadInt();
            userFighterInfo.TankResTemplateID = ReadInt();
            userFighterInfo.MoveSpeed = ReadFloat();
            userFighterInfo.PosX = ReadFloat();
            userFighterInfo.PosZ = ReadFloat();
            userFighterInfo.BottomForwardPosX = ReadFloat();
            userFighterInfo.BottomForwardPosZ = ReadFloat();
            userFighterInfo.TurretForwardPosX = ReadFloat();
            userFighterInfo.TurretForwardPosZ = ReadFloat();
            userFighterInfo.BottomRotateSpeed = ReadFloat();
            userFighterInfo.TurretYRotateSpeedTo = ReadFloat();
            userFighterInfo.CurrentHP = ReadInt();//坦克的当前生命
            userFighterInfo.UserMaxHP = ReadInt();//坦克的 生命 最大值
            userFighterInfo.AttackDistance = ReadInt();//坦克的 射程
            UserFighterInfoList.Add(userFighterInfo);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnJoinBattle(battleEndTime, UserFighterInfoList);
        return true;
    }
}
