/*
 * Subscribes to Chartboost's static interstitial events for this component's lifetime and gates
 * them with the static shouldDisplayAd flag. Start shows an ad when the flag is set, and the
 * should-display callback answers with the flag. A displayed interstitial clears the flag, so
 * later requests are refused until something sets it again.
 */
using UnityEngine;
using ChartboostSDK;

namespace net.fendenor.mobile.evliya {
	public class ChartboostService : MonoBehaviour {

		public static bool shouldDisplayAd = false;
		void Start()
		{
			Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
			Chartboost.didDisplayInterstitial += didDisplayInterstitial;
			
			if(shouldDisplayAd){
				ShowChartboostAd();
			}
		}

		void OnDestroy()
		{
			// The events are static, so without unsubscribing they would keep calling into this
			// destroyed instance.
			Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
			Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		}
		
		public static void ShowChartboostAd(){
			Chartboost.showInterstitial(CBLocation.Default);
		}

		bool shouldDisplayInterstitial( CBLocation location ) 
		{
			return shouldDisplayAd;
		}

		void didDisplayInterstitial( CBLocation location ) 
		{
			shouldDisplayAd = false;
		}
	}
}
