/*
 * At the start of a run this marks the achievement timer as running and starts an internet check.
 * It then classifies the player as first-time or returning and sends a game-start analytics event
 * built from GameProgressData.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	
	public class GameDidStartCommand : strange.extensions.command.impl.Command {

		[Inject]
		public GameProgressData gameProgressData         { get; set; }

		[Inject]
		public IKontagentService kontagentService    { get; set; }

		[Inject]
		public IDataService dataService              { get; set; }
		
		public override void Execute () {
			GameObject achievementTimerObject = GameObject.FindGameObjectWithTag ("AchievementTimer");
			if (achievementTimerObject) {
				AchievementTimer achievementTimer = achievementTimerObject.GetComponent<AchievementTimer>();
				if (achievementTimer) {
					achievementTimer.isGameInProgress = true;
				}
			}


			// The revive at the run's end reads the result.
			InternetConnectionUtil.CheckInternetConnection();

			string playerType;
			// A missing key means no run has started before; the key is set and saved, so later
			// runs report Returning.
			if (dataService.GetValue ("isFirstGame") == null) {
				playerType = "FirstTime"; // FirstTime, Returning
				dataService.SetValue ("isFirstGame", true);
				dataService.SaveAsync ();
			} else {
				playerType = "Returning";
			}
			
			GameStartData gameStartData = new GameStartData (gameProgressData);

			// This argument records where the run started: "Tutorial" when launched from the intro
			// screen, "MainScreen" otherwise.
			kontagentService.SendEventWithData("GameStart", null, null, playerType, null, gameProgressData.initiator == GameInitiatorType.IntroScreen ? "Tutorial" : "MainScreen", gameStartData.toJSON());
		}
	}
}
