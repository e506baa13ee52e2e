/*
 * Makes sure the other social service is initialised and logged in, then fetches user info and
 * reports a bool through GooglePlusConnectResponseSignal. Each ending path dispatches once and
 * calls Release, balancing the Retain in Execute.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class ConnectGooglePlusCommand : strange.extensions.command.impl.Command {

		[Inject(SocialServiceType.GOOGLEPLUS)]
		public ISocialService googlePlusService		{ get; set; }

		[Inject]
		public GooglePlusConnectResponseSignal googlePlusConnectResponseSignal             { get; set; }
		
		public override void Execute() {
			Retain();

			// States are checked in order: not initialised, initialised but logged out, already
			// logged in.
			if (!googlePlusService.isInit) {
				googlePlusService.Init (OnInit);
			} else if (!googlePlusService.isLoggedIn) {
				googlePlusService.Login (OnLogin);
			} else if (googlePlusService.isLoggedIn) {
				googlePlusConnectResponseSignal.Dispatch(true);
                Release();
			}
		}

        private void OnInit()
        {
			if(!googlePlusService.isLoggedIn) { 
                googlePlusService.Login(OnLogin);
            } else {
				googlePlusConnectResponseSignal.Dispatch(true);
                Release();
            }
        }
		
		private void OnLogin(bool success, string errorMessage) {
			if (success) { 
				googlePlusService.RequestUserInfo (OnUserInfoReceived);
			} else {
				Debug.LogError("Error while authenticating Google Plus");
			 	googlePlusConnectResponseSignal.Dispatch(false);
				Release();
			}
		}

		private void OnUserInfoReceived(bool success, string errorMessage) {
			// A failed profile fetch is only logged; after a successful login the signal still
			// reports true.
			if (!success) {
				Debug.LogError("Error while getting user profile picture from Google Plus : " + errorMessage);
			}

			googlePlusConnectResponseSignal.Dispatch(true);
			Release();
		}
	}
}
