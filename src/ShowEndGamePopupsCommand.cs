/*
 * Runs the popup sequence after the hero dies. A respawn is offered only if the player owns, or
 * can buy, enough gold or potions; the death popup then either respawns the player or falls
 * through. Otherwise a roll booster is used if the hero has one, and only failing that does the
 * game end. At that point time and audio are paused and end events are sent. Completed achievement
 * gifts are animated into the player's totals, and the game end popup loads the game or menu
 * scene.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
	public class ShowEndGamePopupsCommand : Command {
		private int _playingGiftAnimationCount = 0;

		public ShowEndGamePopupsCommand() {}

		[Inject]
		public bool shouldShowRespawnPopup { get; set; }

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

		[Inject]
		public RollPlayerSignal rollPlayerSignal { get; set; }

		[Inject]
		public InAppPurchaseManager inAppPurchaseManager { get; set; }

		public override void Execute() {
			if(shouldShowRespawnPopup) {
				int neededAsset = deathPopup.ShouldUseGoldToRespawn() ? deathPopup.neededGoldCount : deathPopup.neededPotionCount;
				int hasAsset = deathPopup.ShouldUseGoldToRespawn() ? playerModel.GetGoldAmount() : playerModel.GetPotionAmount();
				int maxCanBuyAmount = deathPopup.ShouldUseGoldToRespawn() ? inAppPurchaseManager.GetMaxAmountThatCanBeBought(InAppPurchaseItemType.Gold): inAppPurchaseManager.GetMaxAmountThatCanBeBought(InAppPurchaseItemType.Potion);
				// The death popup is skipped when the player is short and either the buyable
				// maximum can't cover the gap or there is no internet. For example, needing 10
				// with 4 owned and at most 5 buyable skips it, since 5 < 6.
				if(neededAsset > hasAsset && (maxCanBuyAmount < neededAsset - hasAsset || !InternetConnectionUtil.isInternetConnectionEnabled)) {
					CheckRollBooster();
				} else {
					deathPopup.Show((bool shouldContinue) => {
						if (shouldContinue) {
							respawnPlayerSignal.Dispatch();
						} else {
							CheckRollBooster();
						}
					});
					Resources.UnloadUnusedAssets();
				}
			} else {
				ShowCompletedAchievementsIfAny();
			}
		}

		private void ShowCompletedAchievementsIfAny() {
			// Pausing and the end signal happen before any analytics or popup work.
			PauseGameElements();
			gameDidEndSignal.Dispatch();

			// Runs before the loop. Each gameEndDataList entry then sends one "GameEnd" event
			// marked "Lose", carrying the current slice ID, the score and that entry's JSON.
			gameProgressData.SetLevelProgressData();
			foreach(var gameEndData in gameProgressData.gameEndDataList) {
				kontagentService.SendEventWithData("GameEnd", gameProgressData.currentLevelSlice.ID.ToString(), null, "Lose", null, gameProgressData.currentScore.ToString(),gameEndData.toJSON());
			}

			if (gameProgressData.completedAchievements.Count > 0) {
				ShowCompletedAchievementsPopup();
			} else {
				ShowGameEndPopup();
			}
		}

		private void PauseGameElements() {
			// Freezes scaled game time and pauses listener audio, then starts UI music and flags
			// the game as ended.
			Time.timeScale = 0;
			AudioListener.pause = true;
			uiSoundManager.PlayMusic();
			gameProgressData.didGameEnd = true;
		}

		private void ResumeGameElements() {
			Time.timeScale = 1f;
			AudioListener.pause = false;
			gameProgressData.didGameEnd = false;
		}
		private void CheckRollBooster() {
			if (gameProgressData.hero.HasRollBooster()) {
				rollPlayerSignal.Dispatch();
			} else {
				ShowCompletedAchievementsIfAny();
			}
		}

		private void ShowCompletedAchievementsPopup() {
			completedAchievementsPopup.Show(() => {
				foreach (var objective in completedAchievementsPopup.activeObjectives) {
					GameObject goldCounterText = GameObject.Find("Gold Resource");
					GameObject potionCounterText = GameObject.Find("Potion Resource");
					Vector3 position;
					if(objective.gift.type == ObjectiveGift.Type.GOLD) {
						position = goldCounterText.GetComponentInChildren<UnityEngine.UI.Text>().transform.position;
					} else {
						position = potionCounterText.GetComponentInChildren<UnityEngine.UI.Text>().transform.position;
					}
					// The counter rises before each gift animation starts and falls in its
					// callback, so ShowGameEndPopup runs once the count returns to zero.
					_playingGiftAnimationCount++;
					objective.gift.Animate(position, (ObjectiveGift.Type giftType, int amount) => {
						if(giftType == ObjectiveGift.Type.GOLD) {
							playerModel.IncreaseGold(amount);
						} else {
							playerModel.IncreasePotion(amount);
						}
						_playingGiftAnimationCount--;
						if(_playingGiftAnimationCount <= 0) {
							ShowGameEndPopup();
						}
					});
				}
			});
		}

		private void ShowGameEndPopup() {
			// The high score is read before SetLastScore runs, so the new-record flag compares
			// against the value from before this game.
			int highScore = playerModel.GetHighScore();

			achievementManager.SaveActiveAchievements();
			playerModel.SetLastScore(gameProgressData.currentScore);

			gameEndPopup.Show(gameProgressData.currentScore > highScore, (bool shouldRestartGame) => {
				string sceneName = shouldRestartGame ? "GameScene" : "MenuScene";
				// SceneDidLoad runs after the chosen scene loads, so the run's gold is credited
				// and saved only then.
				loadSceneSignal.Dispatch(sceneName, SceneDidLoad, gameEndPopup.gameObject);
			});
		}

		private void SceneDidLoad() {
			playerModel.IncreaseGold(gameProgressData.goldCollected);
			playerModel.SavePlayerModel();

			// Resume audio, in case it was paused on the game end.
			AudioListener.pause = false;
		}
	}
}
