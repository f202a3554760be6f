/*
 * Logs in with a Xiaomi UID and session received through OnGetXiaomiUID and OnGetXiaomiSession.
 * OnPlatformLoginComplate only starts the game-server login, and the connected handler sends 2
 * followed by the UID and the session. Account switching is reported as disabled. A failed server
 * login shows a translated error dialog before the callback and the base handler run.
 */
using System;

public class AndroidXiaomiExternalListener : AndroidExternalListener
{
	private string _xiaomiUID;

	private string _xiaomiSession;

	public override bool IsEnableSwitchAccount
	{
		get
		{
			return false;
		}
	}

	public string XiaomiUID
	{
		get
		{
			return this._xiaomiUID;
		}
		set
		{
			this._xiaomiUID = value;
		}
	}

	public string XiaomiSession
	{
		get
		{
			return this._xiaomiSession;
		}
		set
		{
			this._xiaomiSession = value;
		}
	}

	public override void OnGameServerConnected()
	{
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(2);
			cmd.Write(this.XiaomiUID);
			// Both values come from the OnGet callbacks or the properties and must be set before
			// this delegate runs.
			cmd.Write(this.XiaomiSession);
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

	public void OnGetXiaomiUID(string xiaomiUID)
	{
		Logger.Log("OnGetXiaomiUID..." + xiaomiUID);
		this._xiaomiUID = xiaomiUID;
	}

	public void OnGetXiaomiSession(string xiaomiSession)
	{
		// The session value itself is not logged, unlike the UID.
		Logger.Log("OnGetXiaomiSession...");
		this._xiaomiSession = xiaomiSession;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
