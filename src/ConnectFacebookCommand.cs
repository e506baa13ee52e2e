/*
 * Connects the player's social account and reports the outcome through
 * FacebookConnectResponseSignal. Execute retains the command, initialises the service if needed
 * and logs in if not already logged in, then requests user info. Each ending path dispatches the
 * signal once and releases the command. After user info returns, analytics events are sent
 * whatever the result.
 */
namespace net.fendenor.mobile.evliya
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	using Json = MiniJSON.Json;
	
	public class ConnectFacebookCommand : strange.extensions.command.impl.Command {

		[Inject(SocialServiceType.FACEBOOK)]
		public ISocialService facebookService		{ get; set; }
		
		[Inject(SocialServiceType.GOOGLEPLUS)]
		public ISocialService googlePlusService		{ get; set; }

		[Inject]
		public IKontagentService kontagentService	{ get; set; }

		[Inject]
		public FacebookConnectResponseSignal facebookConnectCompleteSignal   	{ get; set; }  

		[Inject]
		public bool isAutoConnect     { get; set; }

		
		public override void Execute() {
			Retain();

			if (facebookService.isInit) {
				OnInit();
			} else {
				facebookService.Init(OnInit);
			}
		}

		private void OnInit () {
			// An existing login skips the login step and goes straight to fetching user info.
			if(facebookService.isLoggedIn) {
				facebookService.RequestUserInfo (OnUserInfoRequestComplete);
			} else {
				facebookService.Login (OnLogin);
			}
		}
		
		private void OnLogin(bool success, string errorMessage) {
			if(success) { 
				facebookService.RequestUserInfo(OnUserInfoRequestComplete);
			} else {
				facebookConnectCompleteSignal.Dispatch(success, errorMessage);
				Release();
			}
		}

		private void OnUserInfoRequestComplete (bool success, string errorMessage) {
			facebookConnectCompleteSignal.Dispatch(success, errorMessage);
			
			// This runs even when the user info request failed.
			SendFacebookConnectionKontagentEvent ();
			
			Release();
		}
		
		private void SendFacebookConnectionKontagentEvent () {

			// The connect event is sent only when isAutoConnect is false; the device event below
			// is sent in both cases.
			if (!isAutoConnect) {
				kontagentService.SendEvent("FacebookConnect", null, null, facebookService.id, null, null);
			}

			Dictionary<string, object> deviceData = new Dictionary<string, object>();
			deviceData.Add("type", SystemInfo.deviceModel);
			deviceData.Add("version", SystemInfo.operatingSystem);
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add("device", deviceData);
			eventData.Add("app_version", BundleVersion.bundleVersion);
			eventData.Add("session_id", kontagentService.sessionID);
			// The advertising ID lookup may throw; any exception is logged and the device event is
			// skipped, while Release still follows in the caller.
			try
			{
				string advertisingId = googlePlusService.GetAdvertisingId ();
				kontagentService.SendEventWithData ("Success", null, null, null, advertisingId, null, Json.Serialize (eventData));
			}
			catch(Exception)
			{
				Debug.Log ("Google Play Services Advertisin Id Exception");
			}		
		}
	}
}
