/*
 * Sends analytics events to the Kontagent Android SDK through Unity's Java bridge. The constructor
 * starts a session against the current Unity activity and picks test or production mode from
 * BundleVersion.configurationType. On the SDK's first run it also reports device information, and
 * it then creates a random session ID for this instance. Every event goes through
 * SendEventWithData, which fills missing fields, builds a java.util.HashMap with
 * JavaMapObjectFromDictionary and calls the static customEvent method. In the Unity editor the
 * constructor and event sending return early, so no Java calls are made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    public class KontagentServiceAndroid : strange.extensions.mediation.impl.View, IKontagentService
    {
        private const string apiKey = "YOUR_KONTAGENT_ANDROID_API_KEY";
        private const string TEST_MODE = "test";
        private const string PRODUCTION_MODE = "production";

        private AndroidJavaClass _kontagent;
        private string _sessionID;

        [Inject]
        public IDataService dataService{ get;	set; }

        public KontagentServiceAndroid() : base()
        {
            // There is no Android runtime in the editor, so construction stops here and both
            // _kontagent and _sessionID stay null.
            if (Application.isEditor) 
            {
                return;
            }

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            _kontagent = new AndroidJavaClass("com.kontagent.Kontagent");

            if(BundleVersion.configurationType == ConfigurationType.PRODUCTION)
            {
                _kontagent.CallStatic("startSession", apiKey, activity, PRODUCTION_MODE);
            }
            else
            {
                _kontagent.CallStatic("startSession", apiKey, activity, TEST_MODE);
            }
            
            // This is queried after startSession. Only on the run the SDK reports as first is the
            // bundle version sent, under the key v_maj.
            bool isFirstRun = _kontagent.CallStatic<bool>("isFirstRun");

            if (isFirstRun) 
            {
                Dictionary<string,string> attributes = new Dictionary<string,string>();

                attributes.Add("v_maj", BundleVersion.bundleVersion);

                AndroidJavaObject attrs = JavaMapObjectFromDictionary(attributes);
                _kontagent.CallStatic("sendDeviceInformation", attrs);
            }

            // A new GUID per service instance, used as the default st2 value for every event this
            // instance sends.
            _sessionID = Guid.NewGuid().ToString();
        }

        public string sessionID
        {
            get
            {
                return _sessionID;
            }
        }

        public void SendEvent(string n, string l, string v, string st1, string st2, string st3)
        {
            SendEventWithData (n, l, v, st1, st2, st3, null);
        }

        public void SendEventWithData(string n, string l, string v, string st1, string st2, string st3, string data)
        {
            if (Application.isEditor) 
            {
                return;
            }

            // A null st2 becomes the session ID, so events without an explicit st2 are still
            // grouped by session; the other fields fall back to empty strings instead.
            if (st2 == null) 
            {
                st2 = _sessionID;
            }

            Dictionary<string,string> dataMap = new Dictionary<string,string>();

            dataMap.Add ("st1", (st1 != null) ? st1 : string.Empty);
            dataMap.Add ("st2", (st2 != null) ? st2 : string.Empty);
            dataMap.Add ("st3", (st3 != null) ? st3 : string.Empty);
            dataMap.Add ("l", (l != null) ? l : string.Empty);
            dataMap.Add ("v", (v != null) ? v : string.Empty);
            
            // The data entry is added only when supplied, so events from SendEvent carry exactly
            // five keys.
            if (data != null) 
            {
                dataMap.Add("data", data);
            }
            
            AndroidJavaObject attrs = JavaMapObjectFromDictionary(dataMap);
            _kontagent.CallStatic ("customEvent", n, attrs);
        }

        public void SendFirstTimeEvent(string n, string l, string v, string st1, string st2, string st3, string key)
        {
            // The once-only record is kept in dataService. The first call with a given key stores
            // "YES" and saves, and any later call finds a non-null value and sends nothing. The
            // flag is stored even in the editor, where SendEvent itself does nothing.
            object isEventSent = dataService.GetValue(key);
            if (isEventSent == null) 
            {
                dataService.SetValue(key, "YES");
                dataService.SaveAsync();

                SendEvent(n, l, v, st1, st2, st3);
            }
        }

        public AndroidJavaObject JavaMapObjectFromDictionary(Dictionary<string,string> attributes)
        {
            var obj = new AndroidJavaObject("java.util.HashMap");

            // put is called through raw JNI with HashMap's Object,Object signature. The method ID
            // is looked up once and reused for every entry.
            var putMethodId = AndroidJNIHelper.GetMethodID(
                obj.GetRawClass(), "put",
                "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            
            var args = new object[2];
            
            foreach (KeyValuePair<string, string> entry in attributes) 
            {
                // Key and value become Java strings only for the put call. Disposing them
                // afterwards releases the Unity-side references, while the map keeps its own
                // references to the strings.
                using (var k = new AndroidJavaObject("java.lang.String", entry.Key))
                using (var v = new AndroidJavaObject("java.lang.String", entry.Value)) 
                {
                    args[0] = k;
                    args[1] = v;
                    AndroidJNI.CallObjectMethod (obj.GetRawObject (), putMethodId, AndroidJNIHelper.CreateJNIArgArray (args));		        
                }
            }
            
            return obj;
        }
    }
}
