using UnityEngine;

namespace net.fendenor.mobile.evliya {
	/// <summary>
	/// Receives the native cloud reply (a JSON string) and hands it to the player model.
	/// </summary>
	public class ICloudServiceListener : MonoBehaviour {

		public void OnCloudDataReceive(string msg) {
			SharedContext.playerModel.OnCloudDataReceive(msg);
		}
	}
}
