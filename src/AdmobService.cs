/*
 * Loads one interstitial when the component starts, shows it on load only if shouldDisplayAd is
 * already true and then clears that flag, and destroys the ad along with the component.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class AdmobService : MonoBehaviour
	{
		private InterstitialAd _interstitial;
		/// <summary>
		/// Static, so every AdmobService instance reads and clears the same flag.
		/// </summary>
		public static bool shouldDisplayAd = false;
	
		private string _admobUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
	
		void Start(){
			// Initialize an InterstitialAd.
			this._interstitial = new InterstitialAd(_admobUnitId);
			// Called when an ad is loaded.
			this._interstitial.AdLoaded += this.OnAdLoad;
		
			// Load the interstitial with the request.
			AdRequest	request = new AdRequest.Builder().Build();
			this._interstitial.LoadAd(request);
		}
	
		void OnDestroy(){
			_interstitial.Destroy();
		}
	
		void OnAdLoad(object sender, EventArgs e)
		{
			if(AdmobService.shouldDisplayAd && this._interstitial.IsLoaded()) {
				this._interstitial.Show();
				AdmobService.shouldDisplayAd = false;
			}
		}
	}
}
