/*
 * Gathers the platform user name and ID from callbacks and takes the token from
 * OnPlatformLoginComplate, which then starts the game-server login. Once connected it sends 2
 * followed by the user ID and token. A failed server login shows a translated error dialog.
 * Failure is reported to the callback and then to the base class only after the user presses OK.
 */
using System;

public class AndroidJLExternalListener : AndroidExternalListener
{
	private string _platformUserName;

	private string _platformUserID;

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
			// Both fields are read when the delegate runs. If OnGetUserID has not been called by
			// then, the ID is still null.
			cmd.Write(2);
			cmd.Write(this.PlatformUserID);
			cmd.Write(this.PlatformToken);
		});
		base.OnGameServerConnected();
	}

	public override void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback)
	{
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

	public override void OnPlatformLoginComplate(string platformToken)
	{
		Logger.Log("OnPlatformLoginComplate...");
		this._platformToken = platformToken;
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
