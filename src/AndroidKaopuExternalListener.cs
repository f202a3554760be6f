/// <summary>
/// Receives many separate login values from the platform, one OnGet callback each, and starts the
/// game-server login when OnPlatformLoginComplate arrives. Once connected it logs the login URL and
/// sends 5 followed by five strings: token, open ID, login URL, the OnGetIME value and the tag. The
/// user ID, tag ID, device type and chanelkey values are stored but not sent.
/// </summary>
public class AndroidKaopuExternalListener : AndroidExternalListener
{
	private string _uid;

	private string _token;

	private string _openid;

	private string _loginurl;

	private string _ime;

	private string _tagid;

	private string _tag;

	private string _devicetype;

	private string _chanelkey;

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

	public void OnGetUid(string uid)
	{
		this._uid = uid;
	}

	public void OnGetToken(string token)
	{
		this._token = token;
	}

	public void OnGetOpenID(string openid)
	{
		this._openid = openid;
	}

	public void OnGetLoginURL(string loginurl)
	{
		this._loginurl = loginurl;
	}

	public void OnGetIME(string ime)
	{
		this._ime = ime;
	}

	public void OnGetTagID(string tagid)
	{
		this._tagid = tagid;
	}

	public void OnGetTag(string tag)
	{
		this._tag = tag;
	}

	public void OnGetDeviceType(string devicetype)
	{
		this._devicetype = devicetype;
	}

	public void OnGetChanelKey(string chanelkey)
	{
		this._chanelkey = chanelkey;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,_loginurl=" + this._loginurl);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			// Each of the five fields is read when the delegate runs. Any field whose callback has
			// not fired yet is still null.
			cmd.Write(5);
			cmd.Write(this.Token);
			cmd.Write(this._openid);
			cmd.Write(this._loginurl);
			cmd.Write(this._ime);
			cmd.Write(this._tag);
		});
		base.OnGameServerConnected();
	}
}
