/*
 * Wraps the AdColony plugin for video ads. Configure registers the start and finish callbacks and
 * the single zone, and it must run first, because IsVideoAvailable reads _zoneId, which is set
 * only there. PlayVideoAd keeps one caller callback and shows an ad; the start callback turns
 * sound off, and the finish callback restores it and reports the result.
 */
namespace net.fendenor.mobile.evliya
{
	public class AdColonyService
	{
		public enum AdColonyResponse {
			NOT_SHOWN,
			SHOWN,
			NOT_AVAILABLE
		}
		public delegate void WatchVideoCallback(AdColonyResponse adColonyResponse);
		
		[Inject]
		public UISoundManager uiSoundManager { get; set; }
		
		[Inject]
		public IDataService dataService { get; set; }
		
		private WatchVideoCallback _watchVideoCallback;
		private bool _previousAudioValue;
		private bool _previousMusicValue;
		
		public int watchCount;
		
		private string _zoneId;
		
		[PostConstruct]
		public void PostConstruct () {
			watchCount = 0;
		}
		
		public void Configure () {
			AdColony.OnVideoStarted = OnVideoStarted;
			AdColony.OnVideoFinished = OnVideoFinished; 
			
			string appId = "ADCOLONY_APP_ID";
			_zoneId = "ADCOLONY_ZONE_ID";
			string clientOptions = "version:1.0,store:google";
			AdColony.Configure (clientOptions,appId,new string[] { _zoneId });
		}
		
		public bool CanWatchVideo () {
			// Allows two finished videos: watchCount starts at 0 in PostConstruct and rises in
			// OnVideoFinished even when no ad was shown, so after two finishes (0, 1, 2) this
			// returns false.
			return watchCount < 2;
		}
		
		public void PlayVideoAd (WatchVideoCallback callback) {
			// Only one callback is held, so a second call before the video finishes replaces the
			// first.
			_watchVideoCallback = callback;
			
			AdColony.ShowVideoAd();
		}
		
		public bool IsVideoAvailable () {
			return AdColony.IsVideoAvailable(_zoneId);
		}
		
		private void OnVideoStarted () {
			_previousAudioValue = UISoundManager.canPlayAudio;
			_previousMusicValue = UISoundManager.canPlayMusic;
			
			uiSoundManager.playAudio = false;
			uiSoundManager.playMusic = false;
		}
		
		private void OnVideoFinished (bool adShown) {
			watchCount++;
			
			uiSoundManager.playAudio = _previousAudioValue;
			uiSoundManager.playMusic = _previousMusicValue;
			
			if (_watchVideoCallback != null) {
				_watchVideoCallback (adShown ? AdColonyResponse.SHOWN : AdColonyResponse.NOT_SHOWN);
			}
			
			_watchVideoCallback = null;	
		}
	}
}
