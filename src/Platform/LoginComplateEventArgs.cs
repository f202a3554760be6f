/*
 * An immutable login result, set only by the constructor and read in GameLoadingManager: IsSuccess
 * leads to the lobby, otherwise IsReLogin decides whether platform login restarts. The direct
 * success path builds it as true, hasRole, false.
 */
using System;

/// <summary>
/// 游戏服务器登录结果
/// </summary>
public class LoginComplateEventArgs : EventArgs
{
    #region field attribute

    private readonly bool _isSuccess;
    private readonly bool _hasRole;
    private readonly bool _isReLogin;

    /// <summary>
    /// 是否登录成功
    /// </summary>
    public bool IsSuccess
    {
        get { return _isSuccess; }
    }

    /// <summary>
    /// 账号下是否已有角色
    /// </summary>
    public bool HasRole
    {
        get { return _hasRole; }
    }

    /// <summary>
    /// 是否需要重新登录平台
    /// </summary>
    public bool IsReLogin
    {
        get { return _isReLogin; }
    }

    #endregion

    public LoginComplateEventArgs(bool isSuccess, bool hasRole, bool isReLogin)
    {
        _isSuccess = isSuccess;
        _hasRole = hasRole;
        _isReLogin = isReLogin;
    }
}
