/// <summary>
/// Takes the token from OnPlatformLoginComplate and starts the game-server login. On connection it
/// sends 1 and that token.
/// </summary>
public class AndroidKuPaiExternalListener : AndroidExternalListener
{
	private string _platformToken;

	/// <summary>
	/// Starts at 1 and goes up by one each time the login delegate runs, so the first request logs
	/// num=2. It feeds only log lines.
	/// </summary>
	private int _loginCount = 1;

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
			this._loginCount++;
			cmd.Write(1);
			Logger.Log("Login...,num=" + this._loginCount);
			cmd.Write(this.PlatformToken);
		});
		base.OnGameServerConnected();
	}

	public override void OnPlatformLoginComplate(string platformToken)
	{
		this._platformToken = platformToken;
		Logger.Log("OnPlatformLoginComplate...,num=" + this._loginCount);
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}
}
