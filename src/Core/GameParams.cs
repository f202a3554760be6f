using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预设上配置的一个对象参数，通过 Extensions.GetGameParam 按名字取得
/// </summary>
public class GameParamItemInfo : MonoBehaviour
{
    public string ParamName;

    public Object Param;
}

/// <summary>
/// 预设上配置的一个字符串参数，通过 Extensions.GetGameParamStringValue 按名字取得
/// </summary>
public class GameParamStringInfo : MonoBehaviour
{
    public string ParamName;

    public string Param;
}

/// <summary>
/// 按整数键配置的一组对象参数（声音管理器：0 为音源预设，其它键为 SoundMode 对应的声音）
/// </summary>
public class GameParamDicInfo : MonoBehaviour
{
    public List<GameDicParamItem> GameParamDic = new List<GameDicParamItem>();
}

public class GameDicParamItem
{
    public int ParamKey;

    public Object ParamValue;
}
