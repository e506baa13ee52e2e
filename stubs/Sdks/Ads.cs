// Stand-ins for the ad and tracking SDKs (AdMob, Chartboost, AdColony, AdX): they print each call and
// load no ad.
using System;
using UnityEngine;

namespace GoogleMobileAds { public class MobileAds { } }
namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }
    public class InterstitialAd {
        readonly string adUnitId;
        public event EventHandler<EventArgs> AdLoaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        /// <summary>
        /// LoadAd never fetches an ad or raises AdLoaded, and IsLoaded is always false here, while
        /// the real SDK loads an ad and then reports it loaded.
        /// </summary>
        public void LoadAd(AdRequest request) { Debug.Log("[admob] interstitial " + adUnitId + " requested: no ad loaded"); }
        public bool IsLoaded() { return false; }
        public void Show() { Debug.Log("[admob] show interstitial " + adUnitId); }
        public void Destroy() { AdLoaded = null; }
    }
}

namespace ChartboostSDK {
    public class CBLocation {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() { return name; }
    }
    public class Chartboost : MonoBehaviour {
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static void showInterstitial(CBLocation location) {
            bool allowed = shouldDisplayInterstitial == null || shouldDisplayInterstitial(location);
            Debug.Log("[chartboost] interstitial at " + location + " " + (allowed ? "allowed by the game: no ad loaded" : "refused by the game"));
        }
    }
}

namespace ClipperLib { public class Clipper { } }

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public class AdColony : MonoBehaviour {
    public delegate void VideoStartedDelegate();
    public delegate void VideoFinishedDelegate(bool adShown);
    public static VideoStartedDelegate OnVideoStarted;
    public static VideoFinishedDelegate OnVideoFinished;
    public static void Configure(string app_version, string app_id, params string[] zone_ids) {
        Debug.Log("[adcolony] configured " + app_id + " (" + app_version + ") zones " + string.Join(",", zone_ids));
    }
    /// <summary>
    /// Always false here, unlike the real AdColony, so this code never calls the video delegates.
    /// </summary>
    public static bool IsVideoAvailable(string zone_id) { return false; }
    public static bool ShowVideoAd() { Debug.Log("[adcolony] no video loaded"); return false; }
}

public class AdXTracking : MonoBehaviour {
    public static void reportAppOpen(string clientId, string appleId, string urlScheme) { Debug.Log("[adx] app open reported for " + appleId); }
    public static void SendAdXEvent(string appSignatureKey, string clientId, string eventName, string data, string currency) {
        Debug.Log("[adx] event " + eventName);
    }
}
