/// <summary>
/// Holds a user ID and a token set by OnGetUid and OnGetToken or by the properties.
/// OnPlatformLoginComplate only starts the game-server login. On connection the request carries 2,
/// the ID and the token, which are read when the delegate runs and so must already be set.
/// </summary>
public class AndroidToutiaoExternalListener : AndroidExternalListener
{
	private string _uid;

	private string _token;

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

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected");
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(2);
			cmd.Write(this.Uid);
			cmd.Write(this.Token);
		});
		base.OnGameServerConnected();
	}
}
