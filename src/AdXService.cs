/*
 * Reports app opens and named events to AdXTracking with the same fixed key and client id on every
 * call; events pass empty strings for the last two arguments.
 */
using net.fendenor.mobile.evliya;

namespace net.fendenor.mobile.evliya
{
	public class AdXService
	{
		private string _appSignatureKey = "ADX_APP_SIGNATURE_KEY";
		private string _clientId = "ADX_CLIENT_ID";
		private string _iTunesId = "ITUNES_APP_ID";
		
		public AdXService() {
		}
		
		public void ReportAppOpen() {
			AdXTracking.reportAppOpen(this._appSignatureKey,this._clientId,this._iTunesId);
		}
		
		public void SendAdXEvent(string eventName) {
			AdXTracking.SendAdXEvent(_appSignatureKey,_clientId,eventName,string.Empty,string.Empty);
		}
	}
}
