using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The context of the game and tutorial scenes: the run's signals, commands, hero states and the
	/// scene's popups and calculators.
	/// </summary>
	public class EvliyaContext : MainContext
	{
		private GameType _gameType;

		public EvliyaContext(MonoBehaviour view, GameType gameType) : base(view) {
			_gameType = gameType;
		}

		protected override void mapBindings() {
			base.mapBindings();

			BindSingletons(
				typeof(GameDidLoadSignal), typeof(PlayerDidRespawnSignal), typeof(RollPlayerSignal),
				typeof(PlayerEnteredLevelSliceSignal), typeof(BackgroundLayerDidEnterCameraSignal), typeof(StateChangedSignal),
				typeof(GroundedChangedSignal), typeof(VerticalVelocityBelowZeroSignal), typeof(TapSignal),
				typeof(SwipeSignal), typeof(SlideEndSignal), typeof(PlayerLifeZeroSignal),
				typeof(WingoBoosterOverSignal), typeof(PlayerLostLifeSignal), typeof(PlayerDidFallDownSignal),
				typeof(BoosterCollectedSignal), typeof(BoosterExpiredSignal), typeof(BoosterUseButtonPressedSignal),
				typeof(ConfigurationChangedSignal), typeof(FPSIsBelowThresholdSignal), typeof(WeatherChangedSignal),
				typeof(LevelPositionIsResetSignal), typeof(PlayerDiedSignal));

			injectionBinder.Bind<IStateController>().To<EvliyaStateController>().ToSingleton();
			BindSingletons(
				typeof(IdleState), typeof(RunState), typeof(JumpState), typeof(DoubleJumpState), typeof(JumpDownState),
				typeof(SlideState), typeof(FallState), typeof(FlyState), typeof(DieState), typeof(RollState),
				typeof(LevelAssetContainer), typeof(LevelPrefabContainer), typeof(LevelSliceManager));

			BindSceneValue<PauseView>();
			BindSceneValue<DeathPopup>();
			BindSceneValue<CompletedAchievementsPopup>();
			BindSceneValue<GameEndPopup>();
			BindSceneValue<PlayerDistanceCalculator>();
			BindSceneValue<PlayerScoreCalculator>();
			BindSceneValue<FPSHud>();

			commandBinder.Bind<ContextDidLoadSignal>().To<InitialiseGameProgressCommand>().To<InitialiseLevelSliceManagerCommand>();
			commandBinder.Bind<GameDidStartSignal>().To<GameDidStartCommand>().To<StartHandoffCommand>();
			commandBinder.Bind<GameDidEndSignal>().To<GameDidEndCommand>().To<StopHandoffCommand>();
			commandBinder.Bind<GameDidPauseSignal>().To<PauseGameCommand>().To<StopHandoffCommand>();
			commandBinder.Bind<GameDidResumeSignal>().To<ResumeGameCommand>().To<StartHandoffCommand>();
			commandBinder.Bind<ChangeLevelSignal>().To<ChangeLevelCommand>();
			commandBinder.Bind<LevelChangedSignal>().To<LevelChangedCommand>();
			if (_gameType == GameType.TUTORIAL) {
				injectionBinder.Bind<LevelSliceSettings>().ToValue(LevelSliceSettings.LoadSettingsFromFile());
				commandBinder.Bind<LevelSliceDidEnterCameraSignal>().To<TutorialLevelSliceCommand>();
			} else {
				commandBinder.Bind<LevelSliceDidEnterCameraSignal>().To<GenerateLevelSliceCommand>();
			}
			commandBinder.Bind<RespawnPlayerSignal>().To<RespawnPlayerCommand>();
			commandBinder.Bind<ShowEndGamePopupsSignal>().To<ShowEndGamePopupsCommand>();
			commandBinder.Bind<SpawnKargaSignal>().To<SpawnKargaCommand>();
			commandBinder.Bind<SpawnFiravuniceSignal>().To<SpawnFiravuniceCommand>();
			commandBinder.Bind<PlayerIsInsideBonusSignal>().To<ToggleRainCommand>();
		}

		/// <summary>
		/// Binds the scene's object of this type, found even while it is hidden.
		/// </summary>
		private void BindSceneValue<T>() where T : Component {
			GameObject root = (GameObject)contextView;
			T[] found = root.GetComponentsInChildren<T>(true);
			if (found.Length > 0) {
				injectionBinder.Bind<T>().ToValue(found[0]);
			}
		}

		public override void Launch() {
			injectionBinder.GetInstance<AppDidStartSignal>().Dispatch();
			injectionBinder.GetInstance<ContextDidLoadSignal>().Dispatch(_gameType);
		}
	}
}
