/// <summary>
/// Receives the platform user ID as the argument of OnPlatformLoginComplate and starts the
/// game-server login. After the connection it logs that ID and sends 1 followed by it.
/// </summary>
public class AndroidFeizhiExternalListener : AndroidExternalListener
{
	/// <summary>
	/// Starts as an empty string rather than null until the platform callback arrives.
	/// </summary>
	private string platform_uid = string.Empty;

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("OnPlatformLoginComplate");
		this.platform_uid = s;
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,parm:platform_uid=" + this.platform_uid);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(this.platform_uid);
		});
		base.OnGameServerConnected();
	}
}
