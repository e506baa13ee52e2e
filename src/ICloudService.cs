using System.Runtime.InteropServices;

namespace net.fendenor.mobile.evliya {
	/// <summary>
	/// The iOS key-value cloud bridge; its reply comes back through ICloudServiceListener.
	/// </summary>
	public static class ICloudService {

		[DllImport("__Internal")]
		public static extern void saveRecord(string gold, string highScore, string potion, string timestamp);

		[DllImport("__Internal")]
		public static extern void getUserData();
	}
}
