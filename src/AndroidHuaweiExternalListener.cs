/// <summary>
/// Keeps a token that is set through OnGetToken or the Token property. OnPlatformLoginComplate only
/// logs and starts the game-server login. On connection the request carries 1 and that token, so
/// OnGetToken must have run before the delegate reads it.
/// </summary>
public class AndroidHuaweiExternalListener : AndroidExternalListener
{
	private string _token;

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

	public void OnGetToken(string token)
	{
		this._token = token;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("--------OnPlatformLoginComplate");
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected");
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(this.Token);
		});
		base.OnGameServerConnected();
	}
}
