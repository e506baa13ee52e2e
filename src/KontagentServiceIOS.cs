/*
 * Sends analytics events to Kontagent on iOS through native functions linked into the player via
 * DllImport "__Internal". The constructor initialises the native side in production or test mode,
 * chosen from BundleVersion.configurationType, and creates a random session ID. All three public
 * send methods funnel into SendEventInternal, which fills null fields and then picks one of three
 * native calls. In the Unity editor no native function is called.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using net.fendenor.mobile.evliya;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class KontagentServiceIOS : IKontagentService
    {
        private const string apiKey = "YOUR_KONTAGENT_IOS_API_KEY";
        /// <summary>
        /// These are passed to initializeKontagentForMode as its mode argument: 1 for test, 0 for
        /// production.
        /// </summary>
        private const int TEST_MODE = 1;
        private const int PRODUCTION_MODE = 0;
        
        [DllImport ("__Internal")]  
        private static extern void initializeKontagent(string kontagentId);

        [DllImport ("__Internal")]  
        private static extern void initializeKontagentForMode(string kontagentId, int mode);

        [DllImport ("__Internal")]  
        private static extern void kontagentEvent(string n, string l, string v, string st1, string st2, string st3);

        [DllImport ("__Internal")]  
        private static extern void kontagentEventWithData(string n, string l, string v, string st1, string st2, string st3, string data);

        [DllImport ("__Internal")]  
        private static extern void firstTimeKontagentEvent(string n, string l, string v, string st1, string st2, string st3, string key);

        private string _sessionID;

        public KontagentServiceIOS(): base()
        {
            if (Application.isEditor) 
            {
                return;
            }

            if(BundleVersion.configurationType == ConfigurationType.PRODUCTION)
            {
                initializeKontagentForMode(apiKey, PRODUCTION_MODE);
            }
            else
            {
                initializeKontagentForMode(apiKey, TEST_MODE);
            }
            
            // A GUID per instance, used as the default st2 for events; it stays null when the
            // instance is constructed in the editor.
            _sessionID = Guid.NewGuid().ToString();
        }	

        public string sessionID
        {
            get
            {
                return _sessionID;
            }
        }

        private void SendEventInternal(string n, string l, string v, string st1, string st2, string st3, string data, string key){
            if (Application.isEditor) 
            {
                return;
            }

            // Null l, v, st1 and st3 become empty strings, and a null st2 becomes the session ID.
            // n is passed through unchanged.
            if (l == null){
                l = String.Empty;
            }
            if (v == null){
                v = String.Empty;
            }
            if (st1 == null){
                st1 = String.Empty;
            }
            if (st2 == null){
                st2 = _sessionID;
            }
            if (st3 == null){
                st3 = String.Empty;
            }
            
            // data takes precedence over key, so a call carrying both goes to
            // kontagentEventWithData. This class keeps no record of the key; it is simply handed
            // to firstTimeKontagentEvent.
            if (data != null) {
                kontagentEventWithData(n, l, v, st1, st2, st3, data);
            }
            else if (key != null) {
                firstTimeKontagentEvent(n, l, v, st1, st2, st3, key);
            }
            else {
                kontagentEvent(n, l, v, st1, st2, st3);
            }
        }

        public void SendEvent(string n, string l, string v, string st1, string st2, string st3)
        {
            SendEventInternal(n, l, v, st1, st2, st3, null, null);
        }

        public void SendEventWithData(string n, string l, string v, string st1, string st2, string st3, string data)
        {
            SendEventInternal(n, l, v, st1, st2, st3, data, null);
        }

        public void SendFirstTimeEvent(string n, string l, string v, string st1, string st2, string st3, string key)
        {
            SendEventInternal(n, l, v, st1, st2, st3, null, key);
        }
    }
}
