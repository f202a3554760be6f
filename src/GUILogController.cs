/*
 * Collects non-warning log messages and their stack traces from Unity's threaded log callback into
 * one list and draws them in a scroll view. SetEnable registers or removes the callback and stores
 * the choice in PlayerPrefs. OnGUI, called every GUI pass, draws the control buttons and, while
 * printing is on, the list. The callback thread and the GUI thread share the list, so both lock on
 * this instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUILogController {
	public bool IsEnable { get; private set; }

	bool isBeginPrintLog = false;
	int startIndex = 0;

	List<string> _logStringList;

	public List<string> LogStringList {
		get {
			if (_logStringList == null) {
				_logStringList = new List<string> ();
			}
			return _logStringList;
		}
	}

	public void SetEnable (bool isEnable)
	{
		IsEnable = isEnable;

		if (isEnable) {
			PlayerPrefs.SetInt ("isEnableGUILog", 1);
			// The callback can run off the main thread, which is why every list access locks.
			Application.RegisterLogCallbackThreaded (hanleLog);

		} else {
			PlayerPrefs.SetInt ("isEnableGUILog", 0);
			Application.RegisterLogCallbackThreaded (null);
		}
	}

	void hanleLog (string logString, string stackTrace, LogType logType)
	{
		// Each accepted message adds two entries, message then stack trace, so the list grows by
		// two per log.
		if (logType != LogType.Warning) {
			lock (this) {
				LogStringList.Add (logString);
				LogStringList.Add (stackTrace);
			}
		}
	}

	/// <summary>
	/// Computed once at construction, e.g. width 640 gives 0.5 and a 400 by 250 scroll view.
	/// </summary>
	float scale = (float)Screen.width / 1280;
	Vector2 scrollPosition = new Vector2 (10, 100);

	public void OnGUI ()
	{
		// Begin and Pause share one rect, so the same spot toggles printing on and off.
		if (!isBeginPrintLog && GUI.Button (new Rect (50, 530, 100, 30), "Begin")) {
			isBeginPrintLog = true;
		}
		if (isBeginPrintLog && GUI.Button (new Rect (50, 530, 100, 30), "Pause")) {
			isBeginPrintLog = false;
		}

		if (GUI.Button (new Rect (200, 530, 100, 30), "Clear")) {
			lock (this) {
				LogStringList.Clear ();
			}
		}

		if (GUI.Button (new Rect (350, 530, 100, 30), "Hide")) {
			// Hiding unregisters the callback but keeps the collected entries.
			SetEnable (false);
		}

		if (GUI.Button (new Rect (50, 630, 100, 30), "log1")) {
			GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.GMService.CheckCommand ("gm.setlog1");
		}
		if (GUI.Button (new Rect (200, 630, 100, 30), "log2")) {
			GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.GMService.CheckCommand ("gm.setlog2");
		}
		if (GUI.Button (new Rect (350, 630, 100, 30), "CloseLog")) {
			GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.GMService.CheckCommand ("gm.setlog-1");
		}

		if (isBeginPrintLog) {
			scrollPosition = GUILayout.BeginScrollView (scrollPosition, false, true, GUILayout.Width (800 * scale), GUILayout.Height (500 * scale));

			// The list is locked against the threaded log callback while it is drawn.
			try {
				lock (this) {
					for (int i = 0; i < LogStringList.Count; i++) {
						string str = LogStringList [i];
						GUILayout.Label (str);
					}
				}
			} catch (System.Exception) {

			}

			GUILayout.EndScrollView ();
		}
	}
}
