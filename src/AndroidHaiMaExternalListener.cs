/*
 * Receives the user ID and login token through two callbacks. OnPlatformLoginComplate runs the
 * base handler, logs a success message and starts the game-server login. The connected handler
 * then sends 2 followed by the user ID and the token, read when the delegate runs.
 */
using UnityEngine;

public class AndroidHaiMaExternalListener : AndroidExternalListener
{
	public string UID { get; set; }

	public string LoginToken { get; set; }

	public void OnGetUserID(string _uid)
	{
		this.UID = _uid;
	}

	public void OnGetLoginToken(string _loginToken)
	{
		this.LoginToken = _loginToken;
	}

	public override void OnPlatformLoginComplate(string param)
	{
		base.OnPlatformLoginComplate(param);
		Debug.Log("平台登录成功！");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(2);
			cmd.Write(this.UID);
			cmd.Write(this.LoginToken);
		});
		base.OnGameServerConnected();
	}
}
