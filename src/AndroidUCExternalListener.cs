/*
 * Takes the session ID as the argument of OnPlatformLoginComplate, starts the game-server login,
 * and once connected sends 1 and that ID. Login failures go straight to the base handler with no
 * dialog. IsShowYijianFankui and IsShowChangeLanguage both report false.
 */
using System;

public class AndroidUCExternalListener : AndroidExternalListener
{
	private string _ucSid;

	public string UCSid
	{
		get
		{
			return this._ucSid;
		}
		set
		{
			this._ucSid = value;
		}
	}

	public override void OnGameServerConnected()
	{
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(this.UCSid);
		});
		base.OnGameServerConnected();
	}

	public override void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback)
	{
		base.OnGameServerLoginFailed(errorCode, onCallback);
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		this._ucSid = s;
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override bool IsShowYijianFankui
	{
		get
		{
			return false;
		}
	}

	public override bool IsShowChangeLanguage
	{
		get
		{
			return false;
		}
	}
}
