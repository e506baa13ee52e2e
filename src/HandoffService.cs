/*
 * Declares two native functions, linked into the app binary itself, for starting and stopping
 * play.
 */
using System.Runtime.InteropServices;

namespace net.fendenor.mobile.evliya {
	
	public class HandoffService {

		[DllImport("__Internal")]
		public static extern void startPlayingGame();
		
		[DllImport("__Internal")]
		public static extern void stopPlayingGame();	
		
	}
}
