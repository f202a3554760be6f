/*
 * Receives the user name, user ID, token and token secret through separate callbacks, while
 * OnPlatformLoginComplate only starts the game-server login. Once connected it sends 2 followed by
 * the token and the token secret. A failed server login shows a translated error dialog.
 * onForceReLogin starts the platform login again through the external caller.
 */
using System;

public class AndroidOPPOExternalListener : AndroidExternalListener
{
	private string _platformUserName;

	private string _platformUserID;

	private string _platformTokenSecret;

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

	public string PlatformTokenSecret
	{
		get
		{
			return this._platformTokenSecret;
		}
	}

	public string PlatformToken
	{
		get
		{
			return this._platformToken;
		}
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

	public void OnGetToken(string platformToken)
	{
		// Unlike the name and ID callbacks, this one does not log the value, and the secret
		// callback below does the same.
		Logger.Log("OnGetToken...");
		this._platformToken = platformToken;
	}

	public void OnGetTokenSecret(string platformTokenSecret)
	{
		Logger.Log("OnGetTokenSecret...");
		this._platformTokenSecret = platformTokenSecret;
	}

	public override void OnGameServerConnected()
	{
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(2);
			// The token and secret come only from OnGetToken and OnGetTokenSecret. The argument of
			// OnPlatformLoginComplate is not stored, so both callbacks must fire before the
			// delegate runs.
			cmd.Write(this._platformToken);
			cmd.Write(this._platformTokenSecret);
		});
		base.OnGameServerConnected();
	}

	public override void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback)
	{
		// The callback and the base handler wait until the user presses OK, and the callback runs
		// first.
		GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("LoginError".Translate(), DialogButtons.OK, delegate(DialogResult dlgResult)
		{
			onCallback.Execute(new LoginComplateEventArgs(false, false, true));
			base.OnGameServerLoginFailed(errorCode, onCallback);
		}, true);
	}

	public override void OnPlatformLoginComplate(string platformToken)
	{
		Logger.Log("OnPlatformLoginComplate...");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public void onForceReLogin(string param)
	{
		// The parameter is not used, so any call starts the platform login again.
		GameSystem.Instance.ExternalInteractionController.ExternalCaller.BeginLoginPlatform();
	}
}
