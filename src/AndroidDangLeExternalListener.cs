/*
 * Holds the account data that the platform pushes in through the OnGet callbacks and
 * OnPlatformLoginComplate, then uses it to log in to the game server. OnPlatformLoginComplate
 * stores the token and starts the game-server login. Once the server is connected, the login
 * request carries the user ID and that token. A failed server login is shown in a dialog before
 * the callers are told.
 */
using System;

public class AndroidDangLeExternalListener : AndroidExternalListener
{
	private string _platformUserName;

	private string _platformUserID;

	private string _platformNickName;

	private string _platformToken;

	public string PlatformUserName
	{
		get
		{
			return this._platformUserName;
		}
	}

	public string PlatformUserID
	{
		get
		{
			return this._platformUserID;
		}
	}

	public string PlatformNickName
	{
		get
		{
			return this._platformNickName;
		}
		set
		{
			this._platformNickName = value;
		}
	}

	public string PlatformToken
	{
		get
		{
			return this._platformToken;
		}
	}

	public override void OnGameServerConnected()
	{
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			// The leading 2 equals the number of strings written after it. The fields are read
			// when the delegate runs, so OnGetUserID and OnPlatformLoginComplate must already have
			// filled them, or they are still null.
			cmd.Write(2);
			cmd.Write(this.PlatformUserID);
			cmd.Write(this.PlatformToken);
		});
		base.OnGameServerConnected();
	}

	public override void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback)
	{
		// onCallback and then the base handler run only after the user presses OK, so nothing
		// downstream hears of the failure while the dialog is open.
		GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("LoginError".Translate(), DialogButtons.OK, delegate(DialogResult dlgResult)
		{
			onCallback.Execute(new LoginComplateEventArgs(false, false, true));
			base.OnGameServerLoginFailed(errorCode, onCallback);
		}, true);
	}

	public void OnGetUserName(string platformUserName)
	{
		Logger.Log("OnGetUserName..." + platformUserName);
		this._platformUserName = platformUserName;
	}

	public void OnGetUserID(string platformUserID)
	{
		Logger.Log("OnGetUserID..." + platformUserID);
		this._platformUserID = platformUserID;
	}

	public void OnGetNickName(string platformNickName)
	{
		Logger.Log("OnGetNickName..." + platformNickName);
		this._platformNickName = platformNickName;
	}

	public override void OnPlatformLoginComplate(string platformToken)
	{
		Logger.Log("OnPlatformLoginComplate...");
		this._platformToken = platformToken;
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
