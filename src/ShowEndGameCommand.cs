/*
 * Ends a run by freezing time and pausing audio. If the player holds fewer potions than the death
 * popup needs, it goes straight to the end sequence; otherwise the popup offers a continue.
 * Continuing restores time and audio and respawns the player. Otherwise the end is signalled and
 * logged, any completed achievements are shown, and then the game-end popup appears. Closing that
 * popup saves achievements, score, gold and rewards before loading the menu scene, and time and
 * audio resume only once the menu has loaded.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya
{
	public class ShowEndGameCommand : Command {

		[Inject]
		public DeathPopup deathPopup { get; set; }

		[Inject]
		public CompletedAchievementsPopup completedAchievementsPopup { get; set; }

		[Inject]
		public RespawnPlayerSignal respawnPlayerSignal { get; set; }

		[Inject]
		public GameProgressData gameProgressData { get; set; }

		[Inject]
		public GameEndPopup gameEndPopup { get; set; }

		[Inject]
		public AchievementManager achievementManager { get; set; }

		[Inject]
		public PlayerModel playerModel { get; set; }

		[Inject]
		public GameDidEndSignal gameDidEndSignal { get; set; }

		[Inject]
		public LoadSceneSignal loadSceneSignal { get; set; }

		[Inject]
		public UISoundManager uiSoundManager { get; set; } 

		[Inject]
		public IKontagentService kontagentService { get; set; }

		public override void Execute() {
			UnityEngine.Time.timeScale = 0;
			AudioListener.pause = true;
			uiSoundManager.PlayMusic();
			gameProgressData.didGameEnd = true;
			// Example: if the popup needs 3 potions and the player has 2, no continue is offered
			// and the end sequence runs at once.
			if (deathPopup.neededPotionCount > playerModel.GetPotionAmount()) {
				ShowCompletedAchievementsIfAny();
			} else {
				deathPopup.Show(shouldContinue =>
                                {
					                if (shouldContinue)
					                {
						                UnityEngine.Time.timeScale = 1;
						                AudioListener.pause = false;
						                // Clearing didGameEnd undoes the flag set above, so the
						                // resumed run is no longer marked as ended.
						                gameProgressData.didGameEnd = false;
						                respawnPlayerSignal.Dispatch();
					                }
					                else
					                {
						                ShowCompletedAchievementsIfAny();
					                }
				                });
			}
		}

		private void ShowCompletedAchievementsIfAny() {
			gameDidEndSignal.Dispatch();
			GameEndData gameEndData = new GameEndData (gameProgressData);
			// Logs the current level slice ID and score as strings along with a JSON summary, with
			// the outcome always recorded as a loss.
			kontagentService.SendEventWithData ("GameEnd", gameProgressData.currentLevelSlice.ID.ToString(), null, "Lose", null, gameProgressData.currentScore.ToString(), gameEndData.toJSON());
			if (gameProgressData.completedAchievements.Count > 0) {
				ShowCompletedAchievementsPopup();
			} else {
				ShowGameEndPopup();
			}
		}

		private void ShowCompletedAchievementsPopup() {
			// The game-end popup appears only after the achievements popup reports that it has
			// closed.
			completedAchievementsPopup.Show(() =>
            {
				ShowGameEndPopup();
			});
		}

		private void ShowGameEndPopup() {
			gameEndPopup.Show(() =>
                              {
				                achievementManager.SaveActiveAchievements();
				                playerModel.SetLastScore(gameProgressData.currentScore);
				                // Collected gold is credited before achievement rewards, and all
				                // changes are written by the single save that follows.
				                playerModel.IncreaseGold(gameProgressData.goldCollected);
				                ClaimCompletedAchievementRewards();
				                playerModel.SavePlayerModel();
				                // The game-end popup's object is passed along with the scene name
				                // and the callback that restores time and audio.
				                loadSceneSignal.Dispatch("MenuScene", MenuSceneDidLoad, gameEndPopup.gameObject);
			});
		}

		private void MenuSceneDidLoad() {
			UnityEngine.Time.timeScale = 1;
			AudioListener.pause = false;
		}

		private void ClaimCompletedAchievementRewards() {
			foreach (Achievement achievement in gameProgressData.completedAchievements) {
				// Each completed achievement grants both its life-water reward as potions and its
				// gold reward.
				playerModel.IncreasePotion(achievement.lifeWaterReward);
				playerModel.IncreaseGold(achievement.goldReward);
			}
		}

	}
}
