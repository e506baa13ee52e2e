using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Creates, once, the object that holds the crash reporter.
	/// </summary>
	public static class HockeyAppManager
	{
		public static void CreateHockeyAppGameObject() {
			if (GameObject.Find("HockeyAppManager") == null) {
				GameObject hockeyAppObject = new GameObject("HockeyAppManager");
				Object.DontDestroyOnLoad(hockeyAppObject);
			}
		}
	}
}
