/*
 * Stateless helpers used across the game: platform names from Unity's Application.platform, the
 * device identifier, and text helpers that format remaining time, build translated mode titles and
 * fill skill descriptions with buff values, plus a triangle-area formula.
 */
using System;
using System.Linq;
using Net.Model;
using UnityEngine;

/// <summary>
/// 游戏里需要用到的通用的一些公共接口
/// </summary>
public class CommonService
{
    #region field attribute

    /// <summary>
    /// 资源服务器上的平台目录名
    /// </summary>
    public string PlatformString
    {
        get
        {
            // Windows and macOS players and editors all share the PC directory; any other platform
            // falls back to its enum name.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "IPhone";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return "PC";
                default:
                    return Application.platform.ToString();
            }
        }
    }

    /// <summary>
    /// 本机的操作系统类型
    /// </summary>
    public DeviceOSType DeviceOSType
    {
        get
        {
            // Only Android and iPhone map to an OS type; editors and desktop players give None.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return DeviceOSType.Android;
                case RuntimePlatform.IPhonePlayer:
                    return DeviceOSType.IOS;
                default:
                    return DeviceOSType.None;
            }
        }
    }

    #endregion

    #region method

    /// <summary>
    /// 本机的唯一标识
    /// </summary>
    public string GetUserUniqueID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 剩余时间 时:分:秒
    /// </summary>
    public string GetRemainTimeString(TimeSpan remainTime)
    {
        // Hours come from TotalHours so they do not wrap: 1 day, 2 hours, 3 minutes and 4 seconds
        // gives 26:03:04.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)remainTime.TotalHours, remainTime.Minutes, remainTime.Seconds);
    }

    /// <summary>
    /// 玩法模式的标题，词表键 MatchModelTitle + 模式 id
    /// </summary>
    public string GetRightMatchModelTitleDes(int matchModelId)
    {
        // Mode id 3 translates the key MatchModelTitle3.
        return ("MatchModelTitle" + matchModelId).Translate();
    }

    /// <summary>
    /// 属性（FighterPropsType）的图标名
    /// </summary>
    public string GetRightPropertyRes(int propertyType)
    {
        return Extensions.GetPropSpriteName(null, propertyType.ToString());
    }

    /// <summary>
    /// 技能描述：{0}、{1}… 依次填入技能各个 Buff 的数值；没有技能时原样返回
    /// </summary>
    public string getRightDescriptionText(string text, t_tank_skill_templete skill)
    {
        if (skill == null)
        {
            return text;
        }
        // Each comma-separated id in buff_id becomes one format argument, in order; with buff_id
        // 11,12 the value strings of buffs 11 and 12 fill {0} and {1}, and an id with no matching
        // buff fills its slot with an empty string.
        object[] buffValues = skill.buff_id.Split(',')
            .Select(buffId => GameSystem.Instance.ResourseManager.BaseData.t_buff_templete_List.Find(p => p.id == int.Parse(buffId)))
            .Select(buff => (object)(buff == null ? string.Empty : buff.GetBuffValueString()))
            .ToArray();
        return string.Format(text, buffValues);
    }

    /// <summary>
    /// 三角形面积
    /// </summary>
    public float GetTriangleArea(Vector3 a, Vector3 b, Vector3 c)
    {
        // Half the length of the cross product; collinear points give 0.
        return Vector3.Cross(b - a, c - a).magnitude / 2f;
    }

    #endregion
}
