/*
 * Maps a window template id or a WindowType to a lobby action: either opening a menu screen or
 * entering a play mode by creating a room or starting a team match. RelateWindow resolves the id
 * through the window type templates and passes the type to RelateWindowByType. Its switch picks a
 * mode id, play mode and match mode, then routes to GotoTargetMode_Room or GotoTartgetMode_Match.
 * Both flows check that the play mode template exists, the player level and whether the mode is
 * open before they change PlayerTeamBaseInfo. GetWindowModeType answers the same lookup without
 * acting and returns a ModeInfo.
 */
using UnityEngine;
using Net;
using Net.NetHandle;
using Net.Model;
using Net.INet;
using Net.NetData;
using Net.NetManage;

/// <summary>
/// The public mode id fields default to the ids that RelateWindowByType writes as literals. Only
/// the guard glory case and GetWindowModeType read the fields, so editing them in the inspector
/// changes only those paths.
/// </summary>
public class WindowRelationShipController : MonoBehaviour
{

	#region 成员变量
	//沙鹿模式
	public int PVPShaLuModeID = 1;

	//争夺旌旗
	public int PVPGetFlagModeID = 2;

	//闪电遭遇
	public int PVPZaoYuModeID = 3;

	//天梯模式
	public int PVPTianTiModeID = 4;

	//护卫荣耀
	public int PVEGuardGloryModeID = 5;

	//挑战遭遇
	public int PVEZaoYuModeID = 7;
	#endregion

	/// <summary>
	/// An id with no window template does nothing, and so does a type that has no case below.
	/// </summary>
	public void RelateWindow(int targetWindowID)
	{
		//根据窗口ID反找界面
		var findWindow = GameSystem.Instance.ResourseManager.BaseData.t_window_type_templete_List.Find((p) =>
			{
				return p.id == targetWindowID;
			});

		if(findWindow == null)
		{
			return;
		}

		RelateWindowByType((WindowType)findWindow.window_type);
	}

	/// <summary>
	/// Skips the template lookup when the caller already has a WindowType.
	/// </summary>
	public void RelateWindow(WindowType windowType)
	{
		RelateWindowByType(windowType);
	}

	private void RelateWindowByType(WindowType windowType)
	{
		// The menu cases never read these defaults.
		int modeTemp = -1;
		PlayModeType playModeType = PlayModeType.PVEPlayMode;
		MatchMode matchMode = MatchMode.None;
		// Each mode case sets the three values and calls a Goto helper. The PVE ZaoYu and XLC
		// cases go to the room flow, and the four PVP match cases go to the match flow.
		switch (windowType)
		{
			case WindowType.PVEZaoYu_Match:
				modeTemp = 7;
				playModeType = PlayModeType.PVEPlayMode;
				matchMode = MatchMode.ZaoYuMatch;

				GotoPVEZaoYu_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.PVPGetFlag_Match:
				modeTemp = 2;
				playModeType = PlayModeType.PVPPlayMode;
				matchMode = MatchMode.GetFlagMatch;

				GotoPVPGetFlag_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.PVPShaLu_Match:
				modeTemp = 1;
				playModeType = PlayModeType.PVPPlayMode;
				matchMode = MatchMode.HunZhanMatch;

				GotoPVPShaLu_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.PVPTianTi_Match:
				modeTemp = 4;
				playModeType = PlayModeType.PVPPlayMode;
				matchMode = MatchMode.TianTiMatch;

				GotoPVPTianTi_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.PVPZaoYu_Match:
				modeTemp = 3;
				playModeType = PlayModeType.PVPPlayMode;
				matchMode = MatchMode.ZaoYuMatch;

				GotoPVPZaoYu_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.SelectModeWindow:

				GotoSelectModeWindow();

				break;
			case WindowType.SkillUpgradeWindow:

				GotoSkillUpgradeWindow();

				break;
			case WindowType.TankZuJianWindow:

				GotoTankZuJianWindow();

				break;
			// Uses mode id 7 and the ZaoYu match mode, the same values as PVEZaoYu_Match, and also
			// enters through the room flow.
			case WindowType.XLC_Match:
				modeTemp = 7;
				playModeType = PlayModeType.PVEPlayMode;
				matchMode = MatchMode.ZaoYuMatch;

				GotoXLC_Match(modeTemp, playModeType, matchMode);

				break;
			case WindowType.DaliyOilWindow:
				
				GotoDaliyOilWindow();
				
				break;
			case WindowType.ExchangeCoinsWindow:
				
				GotoExchangeCoinsWindow();
				
				break;
			// The only case that reads a field (PVEGuardGloryModeID), and the only one gated by an
			// asynchronous condition check first.
			case WindowType.PVEGuardGlory_Room:
				
				modeTemp = PVEGuardGloryModeID;
				playModeType = PlayModeType.PVEPlayMode;
				matchMode = MatchMode.GuardGlory;
				
				GotoGuardGloryWindow(modeTemp, playModeType, matchMode);
				
				break;


		}
	}

	/// <summary>
	/// Room flow: a missing template returns silently and too low a level only logs an error. A
	/// closed mode shows a dialog with its open time and a Yes button whose handler does nothing.
	/// </summary>
	private void GotoTargetMode_Room(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		//找对应的模式决定进入
		var targetPlayMode = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
			{
				return p.id == modeTemp;
			});

		if (targetPlayMode != null)
		{

			// A level_need equal to the player level is enough to enter.
			if (targetPlayMode.level_need <= GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level)
			{
				if(GameSystem.Instance.PlayerInfo.PlayerModeInfo.CheckModeIsOpen(targetPlayMode))
				{
					//未创建任何房间
					if(GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID <= 0)
					{
						// Simple is kept for PVE; a PVP mode switches it to None before
						// CreateRoom.
						PVEDifficultyLevel targetLevel = PVEDifficultyLevel.Simple;
						//初始化当前模式
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamPlayerModeType = playModeType;
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamMatchMode = matchMode;
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.InitTeamBaseController();
						//创建房间
						GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
						if(playModeType == PlayModeType.PVPPlayMode)
						{
							targetLevel = PVEDifficultyLevel.None;
						}
						GameSystem.Instance.NetworkProxy.CreateRoom(matchMode, playModeType, targetLevel);
					}
					//存在房间的情况下
					else
					{
						// With a room already open, the same setup is stored in onExistTeamSuc
						// instead of running now, and GoBack is called on the main menu. The room
						// is created only when that callback is invoked, and its index argument is
						// unused.
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.onExistTeamSuc = (index) => 
						{
							PVEDifficultyLevel targetLevel = PVEDifficultyLevel.Simple;
							
							//初始化当前模式
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamPlayerModeType = playModeType;
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamMatchMode = matchMode;
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.InitTeamBaseController();
							//创建房间
							GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
							if(playModeType == PlayModeType.PVPPlayMode)
							{
								targetLevel = PVEDifficultyLevel.None;
							}
							GameSystem.Instance.NetworkProxy.CreateRoom(matchMode, playModeType, targetLevel);
						};
						GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
					}
				}
				else
				{
					// The dialog text comes from GetModeOpenTime for this template, and the title
					// from the TiShi translation key.
					GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog(GameSystem.Instance.PlayerInfo.PlayerModeInfo.GetModeOpenTime(targetPlayMode), 
					                                                                                       Extensions.Translate("TiShi"), 
					                                                                                       DialogButtons.Yes, 
					                                                                                       (result) => {}, 
					                                                                                       true);
				}
			}
			else
			{
				Logger.LogError("未达到对应等级，无法进入当前模式");
			}
		}
	}

	/// <summary>
	/// Match flow: the same checks and outcomes as GotoTargetMode_Room; only the no-room branch
	/// differs.
	/// </summary>
	private void GotoTartgetMode_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		//找对应的模式决定进入
		var targetPlayMode = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
		                                                                                                {
			return p.id == modeTemp;
		});
		
		if (targetPlayMode != null)
		{
			
			if (targetPlayMode.level_need <= GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level)
			{
				if(GameSystem.Instance.PlayerInfo.PlayerModeInfo.CheckModeIsOpen(targetPlayMode))
				{
					//未创建任何房间
					if(GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurRoomID <= 0)
					{
						//初始化当前模式
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamPlayerModeType = playModeType;
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamMatchMode = matchMode;
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.InitTeamBaseController();
						//创建房间
						GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
						// Starts a team match instead of creating a room. It passes -1 and always
						// sends PVP with no difficulty, whatever playModeType was given.
						GameSystem.Instance.NetworkProxy.BeginTeamMatch(-1,matchMode, PlayModeType.PVPPlayMode, PVEDifficultyLevel.None);
					}
					//存在房间的情况下
					else
					{
						// An existing room leads to the same deferred CreateRoom as in the room
						// flow, not to a match.
						GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.onExistTeamSuc = (index) => 
						{
							PVEDifficultyLevel targetLevel = PVEDifficultyLevel.Simple;
							
							//初始化当前模式
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamPlayerModeType = playModeType;
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.CurTeamMatchMode = matchMode;
							GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.InitTeamBaseController();
							//创建房间
							GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
							if(playModeType == PlayModeType.PVPPlayMode)
							{
								targetLevel = PVEDifficultyLevel.None;
							}
							GameSystem.Instance.NetworkProxy.CreateRoom(matchMode, playModeType, targetLevel);
						};
						GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
					}
				}
				else
				{
					GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog(GameSystem.Instance.PlayerInfo.PlayerModeInfo.GetModeOpenTime(targetPlayMode), 
					                                                                                       Extensions.Translate("TiShi"), 
					                                                                                       DialogButtons.Yes, 
					                                                                                       (result) => {}, 
					                                                                                       true);
				}
			}
			else
			{
				Logger.LogError("未达到对应等级，无法进入当前模式");
			}
		}
	}

	#region 各界面跳转

	/// <summary>
	/// Menu windows navigate directly, with no level or open checks.
	/// </summary>
	private void GotoSelectModeWindow()
	{
		GameSystem.Instance.UIController.LobbyController.MainMenuController.SelectModeWindowController.NavigateTo();
	}

	private void GotoSkillUpgradeWindow()
	{
		GameSystem.Instance.UIController.LobbyController.MainMenuController.SkillUpgradeController.NavigateTo();
	}

	private void GotoTankZuJianWindow()
	{
		GameSystem.Instance.UIController.LobbyController.MainMenuController.TankPartMenuController.NavigateTo();
	}

	private void GotoDaliyOilWindow()
	{
		GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyOilWindowController.NavigateTo();
	}

	private void GotoExchangeCoinsWindow()
	{
		GameSystem.Instance.UIController.LobbyController.MainMenuController.ExchangeCoinController.NavigateTo();
	}

	private void GotoGuardGloryWindow(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		// The condition arrives through a callback. True enters the room flow with the guard glory
		// mode; false opens the guard glory reset window instead.
		GameSystem.Instance.PlayerInfo.PlayerGuardGloryInfo.checkIsGetConditionToPlayGuardGlory((isGetCondition) => {
			if(isGetCondition)
			{
				GotoTargetMode_Room(modeTemp, playModeType, matchMode);
			}
			else
			{
				GameSystem.Instance.UIController.LobbyController.MainMenuController.GuardGloryResetController.NavigateTo();
			}
		});
	}

	private void GotoPVEZaoYu_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTargetMode_Room(modeTemp, playModeType, matchMode);
	}

	private void GotoPVPGetFlag_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTartgetMode_Match(modeTemp, playModeType, matchMode);
	}

	private void GotoPVPShaLu_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTartgetMode_Match(modeTemp, playModeType, matchMode);
	}

	private void GotoPVPTianTi_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTartgetMode_Match(modeTemp, playModeType, matchMode);
	}

	private void GotoPVPZaoYu_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTartgetMode_Match(modeTemp, playModeType, matchMode);
	}

	private void GotoXLC_Match(int modeTemp, PlayModeType playModeType, MatchMode matchMode)
	{
		GotoTargetMode_Room(modeTemp, playModeType, matchMode);
	}

	#endregion

	#region 获取当前窗口对应的模式

	/// <summary>
	/// Reports the mode that a window id leads to, without navigating. The defaults are None, None
	/// and a null template. They are returned unchanged for an unknown id or for a window type
	/// without a case, such as the menu windows.
	/// </summary>
	public ModeInfo GetWindowModeType(int targetWindowID)
	{
		ModeInfo modeInfo = new ModeInfo();
		modeInfo.matchMode = MatchMode.None;
		modeInfo.playMode = PlayModeType.None;
		modeInfo.modeTemp = null;

		//根据窗口ID反找界面
		var findWindow = GameSystem.Instance.ResourseManager.BaseData.t_window_type_templete_List.Find((p) =>
			{
				return p.id == targetWindowID;
			});

		if(findWindow == null)
		{
			return modeInfo;
		}

		// XLC_Match has no case here and falls to the default.
		switch ((WindowType)findWindow.window_type)
		{
			case WindowType.PVEGuardGlory_Room:

				modeInfo.matchMode = MatchMode.GuardGlory;
				modeInfo.playMode = PlayModeType.PVEPlayMode;
				// modeTemp stays null if no play mode template has the configured id.
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				{
					return p.id == PVEGuardGloryModeID;
				});

				break;
			case WindowType.PVEZaoYu_Match:

				modeInfo.matchMode = MatchMode.ZaoYuMatch;
				modeInfo.playMode = PlayModeType.PVEPlayMode;
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				                                                                                                {
					return p.id == PVEZaoYuModeID;
				});

				break;
			case WindowType.PVPGetFlag_Match:

				modeInfo.matchMode = MatchMode.GetFlagMatch;
				modeInfo.playMode = PlayModeType.PVPPlayMode;
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				                                                                                                {
					return p.id == PVPGetFlagModeID;
				});

				break;
			case WindowType.PVPShaLu_Match:

				modeInfo.matchMode = MatchMode.HunZhanMatch;
				modeInfo.playMode = PlayModeType.PVPPlayMode;
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				                                                                                                {
					return p.id == PVPShaLuModeID;
				});

				break;
			case WindowType.PVPTianTi_Match:

				modeInfo.matchMode = MatchMode.TianTiMatch;
				modeInfo.playMode = PlayModeType.PVPPlayMode;
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				                                                                                                {
					return p.id == PVPTianTiModeID;
				});

				break;
			case WindowType.PVPZaoYu_Match:

				modeInfo.matchMode = MatchMode.ZaoYuMatch;
				modeInfo.playMode = PlayModeType.PVPPlayMode;
				modeInfo.modeTemp = GameSystem.Instance.ResourseManager.BaseData.t_playmodel_templete_List.Find((p) =>
				                                                                                                {
					return p.id == PVPZaoYuModeID;
				});

				break;
			default:

				break;
		}

		return modeInfo;
	}

	#endregion
}

/// <summary>
/// Result of GetWindowModeType: the match mode, play mode and play mode template for a window. It
/// holds None values and a null template when the window leads to no mode.
/// </summary>
public class ModeInfo
{
	public MatchMode matchMode;
	public PlayModeType playMode;
	public t_playmodel_templete modeTemp;
}
