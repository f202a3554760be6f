/*
 * Shows reserved memory in an IMGUI window, and SetEnable also switches the Unity Profiler.
 */
using UnityEngine;

public class GUIMemroyController {
	public bool IsEnable { get; private set; }

	public void SetEnable (bool isEnable)
	{
		IsEnable = isEnable;
		Profiler.enabled = isEnable;
	}

	public void OnGUI ()
	{
		GUI.Window (1, new Rect (20, 20, 500, 400), guiWindowFunc, "MemoryInfo");
	}

	private void guiWindowFunc (int windowID)
	{
		GUILayout.BeginVertical ();
		// Bytes divided by 1024 twice give MB, e.g. 52428800 shows as 50.
		GUILayout.Label ("当前占用内存:  " + (float)UnityEngine.Profiler.GetTotalReservedMemory () / 1024 / 1024 + "MB");

		if (GUILayout.Button ("Cancel", GUILayout.Width (100f), GUILayout.Height (50f))) {
			SetEnable (false);
		}
		GUILayout.EndVertical ();
	}
}
