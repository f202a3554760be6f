using UnityEngine;
using FileEncodingLib;
using Net.Model;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// GM权限管理类
/// </summary>
public class GMService
{
	private bool _isGMEnable;

	public bool IsGMEnable
	{
		get
		{
			return _isGMEnable;
		}
	}

	/// <summary>
	/// 用于检测文本是否为指定的GM命令
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	public bool CheckCommand(string text)
	{
		// Every command must begin with "gm." in any letter case. Checks run in order and stop at
		// the first handler that accepts the text, so handlers that come earlier take priority.
		if (!text.ToLower().StartsWith("gm."))
		{
			return false;
		}
		
		bool isGMCommand = false;

		if (!isGMCommand)
		{
			isGMCommand = checkNormalCommand(text);
		}

		if (!isGMCommand)
		{
			isGMCommand = checkMD5Command(text);
		}

		
		if (!isGMCommand)
		{
			isGMCommand = checkScriptUpdate(text);
		}

		if (!isGMCommand)
		{
			isGMCommand = checkKeyClearKeyChain(text);
		}

		if (!isGMCommand)
		{
			isGMCommand = checkIOMaxLoadingCount(text);
		}

		return isGMCommand;
	}

	/// <summary>
	/// 强制删除未进入游戏前下载的Key的KeyChain
	/// </summary>
	/// <returns><c>true</c>, if key clear key chain was checked, <c>false</c> otherwise.</returns>
	/// <param name="text">Text.</param>
	private bool checkKeyClearKeyChain(string text)
	{
		bool isCorrectGMCommand = false;

		return isCorrectGMCommand;
	}

	/// <summary>
	/// 设置IO并发数量
	/// </summary>
	/// <returns><c>true</c>, if count was checked, <c>false</c> otherwise.</returns>
	/// <param name="text">Text.</param>
	private bool checkIOMaxLoadingCount(string text)
	{
		bool isCorrectGMCommand = false;

		int maxIOLoadingCount = 0;

		// Trimmed and lower-cased, so the spacing around the number is flexible. Zero, negative or
		// non-numeric values are rejected and the current setting is kept.
		string str = text.Trim().ToLower();

		if (str.StartsWith("gm.setiomaxloadingcount"))
		{
			string subStr = str.Replace("gm.setiomaxloadingcount", string.Empty).Trim();

			if (int.TryParse(subStr, out maxIOLoadingCount) && maxIOLoadingCount > 0)
			{
				WWWResourceManager.MaxIOLoadingCount = maxIOLoadingCount;
				isCorrectGMCommand = true;
			}
		}

		if (isCorrectGMCommand)
		{
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("设置IO并发数量为:" + maxIOLoadingCount, DialogButtons.OK, null, true);
		}

		return isCorrectGMCommand;
	}

	#region 热更脚本相关
	/// <summary>
	/// 检查更新脚本文本是否正确
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	private bool checkScriptUpdate(string text)
	{
		// The whole command is lower-cased before hashing, so case does not matter, but extra
		// spaces change the hash. More than one branch could match, so these are separate ifs and
		// not else-ifs.
		string testText = MD5Lib.GetMD5FromString(text.ToLower());
		
		bool result = false;
		if (testText == "C9AA6F2523A7949D0D71C3495D104688")
		{
			result = true;

			string s = GameSystem.Instance.UserSettingManager.CurrentLocalResourceVersion.ToString();
			
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("resver:" + s, DialogButtons.OK, null, true);
		}
		
		if (testText == "E39300C877A7C6EC070FBA518DFBC3FB")
		{
			result = true;

			string s = GameSystem.Instance.UserSettingManager.CurAppVersion.ToString();
			
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("appver:" + s, DialogButtons.OK, null, true);
		}
		
		if (testText == "61D30695F81DB7AFF2338BB1D4BE4A3A")
		{
			result = true;

			string s = GameSystem.Instance.ExternalInteractionController.ExternalCaller.AuditNum.ToString();
			
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("checkVer:" + s, DialogButtons.OK, null, true);
		}

		return result;
	}

	private bool checkGMCommand(string text)
	{
		bool isCorrectGMCommand = false;

		return isCorrectGMCommand;
	}
	#endregion

	#region 检测下载资源和关闭PlayerPerfs
	/// <summary>
	/// 日常检测相关
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	private bool checkNormalCommand(string text)
	{
		string str = text.ToLower();

		bool isCorrectGMCommand = false;

		// These need an exact lower-cased match, with no surrounding spaces and no arguments.
		switch (str)
		{
		case "gm.rollbackserver":
			PlayerPrefs.SetInt("isTestServerAddress", 0);
			// Clears the saved address along with switching off the flag, so a later rollback does
			// not reuse a stale address.
			PlayerPrefs.SetString("TestServerAddress", null);
			isCorrectGMCommand = true;
			showDialogToRestartGame();
			break;
		case "gm.showmemory":
			GameSystem.Instance.GameBaseController.GuiMemoryController.SetEnable(true);
			isCorrectGMCommand = true;
			break;
		case "gm.showfps":
			// Toggles, so sending the command a second time hides the display again.
			GameSystem.Instance.GameBaseController.IsShowFPS = !GameSystem.Instance.GameBaseController.IsShowFPS;
			isCorrectGMCommand = true;
			break;
		default:
			break;
		}

		if (!isCorrectGMCommand)
		{
			isCorrectGMCommand = checkChangeServer(text);
		}

		if (!isCorrectGMCommand)
		{
			isCorrectGMCommand = checkSetLog(text);
		}
		
		return isCorrectGMCommand;
	}

	private bool checkMD5Command(string text)
	{
		string str = text.ToLower();
		
		bool isCorrectGMCommand = false;
		
		switch (MD5Lib.GetMD5FromString(str))
		{
		case "DC233BE1DDA79C470841AD3772B5669F":
			GameSystem.Instance.GameBaseController.GUILogController.SetEnable(true);
			isCorrectGMCommand = true;
			break;
		default:
			break;
		}
		
		return isCorrectGMCommand;
	}

    /// <summary>
    /// 服务器地址立即更改
    /// </summary>
    /// <returns></returns>
    private bool checkChangeServer(string text)
	{
		bool isCorrectGMCommand = false;
		
		string str = text.ToLower();
		
		// The trailing space is part of the prefix, and the address must start with "http:".
		// Because only "http:" is matched, an "https:" address is rejected.
		string changeServerText = "gm.changeserver ";
		
		string httpHeadStr = "http:";
		
		if (str.StartsWith(changeServerText) 
		    && str.Substring(changeServerText.Length).StartsWith(httpHeadStr))
		{
			isCorrectGMCommand = true;
			
			// Cut from the original text and not the lower-cased one, so the letter case of the
			// address is kept.
			string subStr = text.Substring(changeServerText.Length);
			
			PlayerPrefs.SetInt("isTestServerAddress", 1);
			
			PlayerPrefs.SetString("TestServerAddress", subStr);
			
			showDialogToRestartGame();
		}
		
		return isCorrectGMCommand;
	}


	/// <summary>
	/// "1" turns logging on without asset-load details, and "2" turns it on with them. "0" leaves
	/// the saved asset-load flag unchanged, while "-1" resets it too. Other arguments are rejected
	/// and no dialog is shown.
	/// </summary>
	private bool checkSetLog(string text)
	{
		bool isSucced = false;
		
		string str = text.Trim().ToLower();
		
		if (str.StartsWith("gm.setlog"))
		{
			string subStr = str.Replace("gm.setlog", string.Empty).Trim();

			isSucced = true;
			
			switch (subStr)
			{
			case "0":
				GameBaseController.IsLogLoadAssetInfo = false;
				GameSystem.Instance.UserSettingManager.SetEnableLog(false);
				break;
			case "1":
				GameBaseController.IsLogLoadAssetInfo = false;
				GameSystem.Instance.UserSettingManager.SetEnableLog(true);
				PlayerPrefs.SetInt("IsLogLoadAssetInfo", 0);
				break;
			case "2":
				GameBaseController.IsLogLoadAssetInfo = true;
				GameSystem.Instance.UserSettingManager.SetEnableLog(true);
				PlayerPrefs.SetInt("IsLogLoadAssetInfo", 1);
				break;
			case "-1":
				GameBaseController.IsLogLoadAssetInfo = false;
				GameSystem.Instance.UserSettingManager.SetEnableLog(false);
				PlayerPrefs.SetInt("IsLogLoadAssetInfo", 0);
				break;
			default:
				isSucced = false;
				break;
			}
		}

		if (isSucced)
		{
			GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("设置日志状态成功！", DialogButtons.OK, null, true);
		}

		return isSucced;
	}


	private void showDialogToRestartGame()
	{
		GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("更改服务器地址需手动重启客户端！", DialogButtons.OK, null, true);
	}
	#endregion

	#region 引导全跳过
	/// <summary>
	/// 跳过全部引导
	/// </summary>
	public void SkipAllGuide()
	{
		// The skip-complete status is sent only if progress has not yet reached it, so it is never
		// sent a second time.
		if (GameSystem.Instance.NewbieGuideManager.HasCompletedStatus < (int)GuideStatus.SkipGuideComplated)
		{
			GameSystem.Instance.NetworkProxy.CsNewbieGuideNumber((int)GuideState.Complate, (int)GuideStatus.SkipGuideComplated);
		}

		GameSystem.Instance.NetworkProxy.CsNewbieGuideTigger(getHasNotPassGuideList().ToArray());

	}

	private List<int> getHasNotPassGuideList()
	{
		List<int> resultList = new List<int>();
		
		foreach (var item in Enum.GetNames(typeof(GuideStatus)))
		{
			// Takes the values through Enum.GetNames, so values with more than one name are added
			// more than once.
			GuideStatus guideIndex = (GuideStatus)Enum.Parse(typeof(GuideStatus),item);
			resultList.Add((int)guideIndex);
		}

		//去掉已引导完成的
		resultList.RemoveAll((p)=>{return GameSystem.Instance.NewbieGuideManager.GuidedIndexList.Contains(p);});

		return resultList;
	}
		
	#endregion
}
