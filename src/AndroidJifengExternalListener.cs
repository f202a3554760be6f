/// <summary>
/// Stores a user ID, a token and an extra string from three callbacks, and OnPlatformLoginComplate
/// only starts the game-server login. On connection it logs the user ID, but the request carries
/// just 1 and the token. The ID and the extra value are not sent.
/// </summary>
public class AndroidJifengExternalListener : AndroidExternalListener
{
	private string _uid;

	private string _token;

	private string _extra;

	public string Uid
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

	public string Extra
	{
		get
		{
			return this._extra;
		}
		set
		{
			this._extra = value;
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

	public void OnGetExtra(string extra)
	{
		this._extra = extra;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,parm:uid=" + this.Uid);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(this.Token);
		});
		base.OnGameServerConnected();
	}
}
