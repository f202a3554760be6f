/// <summary>
/// Collects the user ID and the token expiry from the OnGet callbacks and takes the token from
/// OnPlatformLoginComplate, which then starts the game-server login. When the server connection is
/// up, the login request carries 2 followed by the user ID and token. The expiry is only stored and
/// exposed.
/// </summary>
public class AndroidDouWanExternalListener : AndroidExternalListener
{
	private string _platformUserID;

	private string _platformTokenExpire;

	private string _platformToken;

	public string PlatformUserID
	{
		get
		{
			return this._platformUserID;
		}
	}

	public string PlatformTokenExpire
	{
		get
		{
			return this._platformTokenExpire;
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
			// The user ID is read when the delegate runs, so OnGetUserID has to come before then.
			cmd.Write(2);
			cmd.Write(this.PlatformUserID);
			cmd.Write(this.PlatformToken);
		});
		base.OnGameServerConnected();
	}

	public void OnGetUserID(string platformUserID)
	{
		Logger.Log("OnGetUserID..." + platformUserID);
		this._platformUserID = platformUserID;
	}

	public void OnGetPlatformTokenExpire(string _tokenExpire)
	{
		Logger.Log("OnGetPlatformTokenExpire..." + _tokenExpire);
		this._platformTokenExpire = _tokenExpire;
	}

	public override void OnPlatformLoginComplate(string platformToken)
	{
		Logger.Log("OnPlatformLoginComplate...");
		this._platformToken = platformToken;
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
