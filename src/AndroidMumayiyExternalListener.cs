/// <summary>
/// Stores the Mumayi user ID, token and session from three callbacks, and each can also be set by a
/// property. OnPlatformLoginComplate only starts the game-server login, so the callbacks must land
/// first. Once connected, the request holds 2, the user ID and the token, and the session is not
/// sent.
/// </summary>
public class AndroidMumayiyExternalListener : AndroidExternalListener
{
	private string _mumayiuid;

	private string _token;

	private string _session;

	public string MumayiUid
	{
		get
		{
			return this._mumayiuid;
		}
		set
		{
			this._mumayiuid = value;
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

	public string Session
	{
		get
		{
			return this._session;
		}
		set
		{
			this._session = value;
		}
	}

	public void OnGetMumayiUid(string uid)
	{
		this._mumayiuid = uid;
	}

	public void OnGetMumayiToken(string token)
	{
		this._token = token;
	}

	public void OnGetMumayiSession(string session)
	{
		this._session = session;
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected");
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(2);
			cmd.Write(this.MumayiUid);
			cmd.Write(this.Token);
		});
		base.OnGameServerConnected();
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
