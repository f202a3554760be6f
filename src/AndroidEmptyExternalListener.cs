/// <summary>
/// Logs in to the game server without platform data, sending 1 and one identifier: the loading
/// manager's ComCode, or the device's unique user ID when ComCode is null or empty.
/// </summary>
public class AndroidEmptyExternalListener : AndroidExternalListener
{
	public override void OnGameServerConnected()
	{
		string opid = GameSystem.Instance.GameLoadingManager.ComCode;
		if (string.IsNullOrEmpty(opid))
		{
			opid = GameSystem.Instance.CommonService.GetUserUniqueID();
		}
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			cmd.Write(1);
			cmd.Write(opid);
		});
		base.OnGameServerConnected();
	}
}
