/*
 * Stores the user ID, user name and login token that separate callbacks push in.
 * OnPlatformLoginComplate runs the base handler, logs a success message and starts the game-server
 * login. On connection the request carries 2, the user ID and the login token, so both must be set
 * before the delegate runs.
 */
using UnityEngine;

public class AndroidGuoPanExternalListener : AndroidExternalListener
{
	public string UID { get; set; }

	public string UserName { get; set; }

	public string LoginToken { get; set; }

	public void OnGetUserID(string _uid)
	{
		this.UID = _uid;
	}

	public void OnGetUserName(string _userName)
	{
		this.UserName = _userName;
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
