/*
 * Drives the in-game top bar. Health and score stay hidden until the game-start signal arrives.
 * After that, each frame copies gold, potions and health from the player model and run progress,
 * while a coroutine eases the displayed score toward the current score. Signal listeners added in
 * Start and removed in OnDestroy restart or stop that coroutine on roll, respawn and end-game
 * popups. An app pause during a live, unpaused game dispatches the pause signal.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class GameTopBar : View
	{
		public HealthBar healthBar = null;
		public ScoreBar scoreBar = null;
		public Resource goldResource = null;
		public Resource potionResource = null;
		public ObjectivesPanel objectivesPanel = null;

		private bool isGameStarted = false;

        [Inject]
        public GameProgressData gameProgressData { get; set; }

        [Inject]
        public ShowEndGamePopupsSignal showEndGamePopupsSignal { get; set; }

        [Inject]
        public RespawnPlayerSignal respawnPlayerSignal { get; set; }

        [Inject]
        public GameDidStartSignal gameDidStartSignal { get; set; }

        [Inject]
        public ResourceUpdateSignal resourceUpdateSignal { get; set; }

        [Inject]
        public PlayerModel playerModel { get; set; }

        [Inject]
        public GameDidPauseSignal gameDidPauseSignal { get; set; }

        [Inject]
		public RollPlayerSignal rollPlayerSignal { get; set; }

		protected override void Awake ()
		{
			base.Awake ();
			// Health and score stay hidden until OnGameStart shows them.
			healthBar.gameObject.SetActive(false);
			scoreBar.gameObject.SetActive (false);
		}

		protected override void Start ()
		{
			base.Start ();
			showEndGamePopupsSignal.AddListener (OnShowGameEndPopups);
			respawnPlayerSignal.AddListener (OnPlayerRespawn);
			gameDidStartSignal.AddListener (OnGameStart);
			resourceUpdateSignal.AddListener (OnResourceUpdate);
			rollPlayerSignal.AddListener (OnPlayerRoll);

			// Before the game starts only stored amounts are shown; collected gold is added once
			// Update runs after the start signal.
			goldResource.UpdateResourceAmount (playerModel.GetGoldAmount (), false, ResourceType.Gold);
			potionResource.UpdateResourceAmount (playerModel.GetPotionAmount(), false, ResourceType.Potion);

			// The panel is optional; when present it gets the same progress data this bar reads.
			if(objectivesPanel != null)
			{
				objectivesPanel.gameProgressData = gameProgressData;
			}
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			showEndGamePopupsSignal.RemoveListener (OnShowGameEndPopups);
			respawnPlayerSignal.RemoveListener (OnPlayerRespawn);
			gameDidStartSignal.RemoveListener (OnGameStart);
			resourceUpdateSignal.RemoveListener (OnResourceUpdate);
			rollPlayerSignal.RemoveListener (OnPlayerRoll);
		}

		void OnApplicationPause(bool pauseStatus)
		{
			// Dispatches only for a real game that has started, has not ended and is not already
			// paused, so going to the background on menus or after the end sends nothing.
			if (pauseStatus && gameProgressData.gameType == GameType.GAME && gameProgressData.didGameStart && !gameProgressData.didGameEnd && !gameProgressData.isGamePaused)
			{
				gameDidPauseSignal.Dispatch();
			}
		}

		void Update ()
		{
			if(isGameStarted)
			{
				// Shown gold is stored gold plus gold picked up this run, e.g. 500 stored and 40
				// collected shows 540.
				goldResource.UpdateResourceAmount (playerModel.GetGoldAmount () + gameProgressData.goldCollected, false, ResourceType.Gold);
				potionResource.UpdateResourceAmount (playerModel.GetPotionAmount(), false, ResourceType.Potion);
				healthBar.UpdatePlayerLife (gameProgressData.health);
			}
		}

		IEnumerator ScoreUpdate ()
		{
			while (true)
			{
				// Moves a tenth of the remaining gap every 0.1 s: current 1000 and shown 0 gives
				// steps of 100, then 90, 81 and so on. Integer division makes the step 0 once the
				// gap is under 10, so the bar can rest up to 9 short until OnShowGameEndPopups
				// writes the exact value.
				int increaseAmount = (gameProgressData.currentScore - scoreBar.score) / 10;
				scoreBar.UpdateScore (scoreBar.score + increaseAmount);
				yield return new WaitForSeconds (0.1f);
			}
		}

		void OnShowGameEndPopups (bool shouldShowRespawnPopup)
		{
			// Stops every running ScoreUpdate loop, including extra ones started by roll or
			// respawn, before the final score is written.
			StopAllCoroutines ();
			scoreBar.UpdateScore (gameProgressData.currentScore);
		}

		void OnPlayerRoll ()
		{
			StartCoroutine (ScoreUpdate ());
		}

		void OnPlayerRespawn ()
		{
			StartCoroutine (ScoreUpdate ());
		}

		void OnGameStart ()
		{
			healthBar.UpdatePlayerLife (gameProgressData.health);
			healthBar.gameObject.SetActive(true);
			scoreBar.gameObject.SetActive (true);
			isGameStarted = true;
			StartCoroutine (ScoreUpdate ());
		}

		void OnResourceUpdate ()
		{
			// Same values as Update, but passes true instead of false as the second argument.
			goldResource.UpdateResourceAmount (playerModel.GetGoldAmount () + gameProgressData.goldCollected, true, ResourceType.Gold);
			potionResource.UpdateResourceAmount (playerModel.GetPotionAmount(), true, ResourceType.Potion);
		}		
	}
}
