/*
 * Gathers an open ID, a token and a plat value from callbacks and starts the game-server login
 * when OnPlatformLoginComplate arrives. The login request it then builds takes one of two shapes,
 * chosen by plat.
 */
using UnityEngine;

public class AndroidMuZhiWanExternalListener : AndroidExternalListener
{
	private string _openid;

	private string _token;

	private string _plat;

	public string OpenID
	{
		get
		{
			return this._openid;
		}
		set
		{
			this._openid = value;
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

	public string Plat
	{
		get
		{
			return this._plat;
		}
		set
		{
			this._plat = value;
		}
	}

	public void OnGetOpenid(string openid)
	{
		this._openid = openid;
	}

	public void OnGetToken(string token)
	{
		this._token = token;
	}

	public void OnGetPlat(string plat)
	{
		this._plat = plat;
	}

	public override void OnPlatformLoginComplate(string s)
	{
		Logger.Log("--------OnPlatformLoginComplate,parm:OpenID=" + this.OpenID);
		GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
	}

	public override void OnGameServerConnected()
	{
		Logger.Log("OnGameServerConnected,parm:OpenID=" + this.OpenID);
		GameSystem.Instance.NetworkProxy.Login(delegate(IRequestCommond cmd)
		{
			// Only the exact string "1" takes this branch, which sends 2, plat and the token. Any
			// other value, null included, sends 3 with plat, the open ID and the token.
			if (this._plat == "1")
			{
				Debug.Log("muzhiwan 官方,_plat=" + this._plat);
				cmd.Write(2);
				cmd.Write(this._plat);
				cmd.Write(this.Token);
			}
			else
			{
				Debug.Log("muzhiwan 非官方,_plat=" + this._plat);
				cmd.Write(3);
				cmd.Write(this._plat);
				cmd.Write(this.OpenID);
				cmd.Write(this.Token);
			}
		});
		base.OnGameServerConnected();
	}
}
