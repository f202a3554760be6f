/*
 * Holds a user ID and a token set by OnGetUid and OnGetToken. OnPlatformLoginComplate logs the ID
 * and starts the game-server login. Once connected, the request carries 1 and the token only.
 * OnLianXiangExitGame quits the application whatever string it receives.
 */
using UnityEngine;

public class AndroidLianxiangExternalListener : AndroidExternalListener
{
	private string _uid;

	private string _token;

	public string UID
	{
		get
		{
			return this._uid;
		}
		set
		{
			this._uid = value;
		}
	}

	public string Token
	{
		get
		{
			return this._token;
		}
		set
		{
			this._token = value;
		}
	}

	public void OnGetUid(string uid)
	{
		this._uid = uid;
	}

	public void OnGetToken(string token)
	{
		this._token = token;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("--------OnPlatformLoginComplate,parm:OpenID=" + this.UID);
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,parm:OpenID=" + this.UID);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(this.Token);
		});
		base.OnGameServerConnected();
	}

	public void OnLianXiangExitGame(string s)
	{
		Application.Quit();
	}
}
