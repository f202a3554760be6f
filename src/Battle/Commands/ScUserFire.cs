/*
 * Reads a fire event: who fired, their remaining free and paid skill uses, then the muzzle and
 * target positions, barrel, skill, shot ID and a list of missiles. Each missile carries either a
 * tracked player or an aim position. Everything is passed to the battle controller's fire handler.
 */
using System.Collections.Generic;
using Net.Model;
using UnityEngine;

/// <summary>
/// 玩家开火（1000 Fire 的应答，也推送给其他玩家）：开火的玩家、技能的剩余免费和付费次数，
/// 然后是 1000 发出的开火参数
/// </summary>
public class ScUserFire : NetMessageCommand
{
    public FireParamInfo FireParamInfo;
    public int RemainSkillFreeNum;
    public int RemainSkillPayNum;

    public override void ReadData()
    {
        // The two skill counts sit between the firing UID and the rest of the fire parameters, so
        // they must be read right here.
        FireParamInfo = new FireParamInfo();
        FireParamInfo.FireUserID = ReadLong();
        RemainSkillFreeNum = ReadInt();
        RemainSkillPayNum = ReadInt();
        // C# evaluates arguments left to right, so the three reads fill x, y and z in that order.
        FireParamInfo.FirePos = new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
        FireParamInfo.FireTargetPos = new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
        FireParamInfo.FireBarrelIndex = ReadInt();
        FireParamInfo.FireSkill = ReadInt();
        FireParamInfo.ShotID = ReadString();
        FireParamInfo.MissileFireParamInfoList = new List<MissileFireParamInfo>();
        byte count = ReadByte();
        for (int i = 0; i < count; i++)
        {
            MissileFireParamInfo missileParam = new MissileFireParamInfo();
            // 1 后面是跟踪的玩家，2 后面是瞄准的位置
            missileParam.IsAimedUser = ReadByte() == 1;
            // The marker picks which payload follows, a UID or three floats, so both branches must
            // match the stream for the following fields to line up.
            if (missileParam.IsAimedUser)
            {
                missileParam.TrackedUserID = ReadLong();
            }
            else
            {
                missileParam.AimedPos = new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
            }
            missileParam.MissileParam1 = ReadInt();
            missileParam.MissileParam2 = ReadInt();
            missileParam.FireBarrelIndex = ReadInt();
            FireParamInfo.MissileFireParamInfoList.Add(missileParam);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.OnUserFire(FireParamInfo, RemainSkillFreeNum, RemainSkillPayNum);
        return true;
    }
}
