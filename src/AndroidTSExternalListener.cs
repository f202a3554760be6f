/// <summary>
/// Keeps a user ID, a token, an extra string and a download platform ID, each filled by its own
/// callback or property. OnPlatformLoginComplate only logs and starts the game-server login, so all
/// needed callbacks must come first. On connection it logs the ID and the download platform ID. The
/// request carries 3 followed by the user ID, the token and the download platform ID, and the extra
/// value stays unsent.
/// </summary>
public class AndroidTSExternalListener : AndroidExternalListener
{
	private string _uid;

	private string _token;

	private string _extra;

	private string _downloadplatformid;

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

	public string DownloadplatformID
	{
		get
		{
			return this._downloadplatformid;
		}
		set
		{
			this._downloadplatformid = value;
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

	public void OnGetDownloadplatformID(string id)
	{
		this._downloadplatformid = id;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,parm:uid=" + this.Uid + ",_downloadplatformid=" + this._downloadplatformid);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(3);
			cmd.Write(this.Uid);
			cmd.Write(this.Token);
			cmd.Write(this._downloadplatformid);
		});
		base.OnGameServerConnected();
	}
}
