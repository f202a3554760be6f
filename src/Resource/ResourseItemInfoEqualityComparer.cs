/*
 * Treats two ResourseItemInfo as equal when their ResoursePath strings match, ignoring MD5 and
 * every other field.
 */
using System.Collections.Generic;

/// <summary>
/// 按资源路径判断是否同一资源
/// </summary>
public class ResourseItemInfoEqualityComparer : IEqualityComparer<ResourseItemInfo>
{
    public bool Equals(ResourseItemInfo x, ResourseItemInfo y)
    {
        return x.ResoursePath == y.ResoursePath;
    }

    public int GetHashCode(ResourseItemInfo obj)
    {
        return obj.ResoursePath.GetHashCode();
    }
}
