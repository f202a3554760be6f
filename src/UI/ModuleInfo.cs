/// <summary>
/// 服务器下发的功能模块开关
/// </summary>
public class ModuleInfo
{
    public Module Module { get; set; }
    public ModuleState State { get; set; }
}

/// <summary>
/// 可由服务器开关的功能模块
/// </summary>
public enum Module
{
    VIP
}

/// <summary>
/// 功能模块的开关状态
/// </summary>
public enum ModuleState
{
    Open,
    Close
}
