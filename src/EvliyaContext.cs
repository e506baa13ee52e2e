/*
 * Builds the dependency bindings for a gameplay or tutorial scene on top of MainContext's shared
 * ones. These bindings cover signals, hero states, the views found in the scene, the first
 * LevelAssets and the element pools. It also wires the signal-to-command chains. The game type
 * chosen at construction decides which command handles a slice entering the camera, and whether
 * the tutorial slice pools and settings are bound. Launch then starts the app and reports the
 * loaded context along with that game type.
 */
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
		/// <summary>
		/// This field is read by mapBindings, so it must be set before startup runs.
		/// </summary>
		private GameType _gameType;

		/// <summary>
		/// The base is built without auto startup. Start() is called only after _gameType is
		/// assigned, because the base constructor runs before this body.
		/// </summary>
		public EvliyaContext(MonoBehaviour view, GameType gameType) : base(view, false) {
			_gameType = gameType;
			Start();
		}

		protected override void mapBindings() {
			// MainContext's bindings go first, so the shared services and signals exist before
			// anything here uses them.
			base.mapBindings();

			BindSingletons(
				typeof(GameDidLoadSignal), typeof(PlayerDidRespawnSignal), typeof(RollPlayerSignal),
				typeof(PlayerEnteredLevelSliceSignal), typeof(BackgroundLayerDidEnterCameraSignal), typeof(StateChangedSignal),
				typeof(GroundedChangedSignal), typeof(VerticalVelocityBelowZeroSignal), typeof(TapSignal),
				typeof(SwipeSignal), typeof(SlideEndSignal), typeof(PlayerLifeZeroSignal),
				typeof(WingoBoosterOverSignal), typeof(PlayerLostLifeSignal), typeof(PlayerDidFallDownSignal),
				typeof(BoosterExpiredSignal), typeof(BoosterUseButtonPressedSignal),
				typeof(ConfigurationChangedSignal), typeof(FPSIsBelowThresholdSignal), typeof(WeatherChangedSignal),
				typeof(LevelPositionIsResetSignal), typeof(PlayerDiedSignal));

			// Every IStateController injection gets the same EvliyaStateController instance.
			injectionBinder.Bind<IStateController>().To<EvliyaStateController>().ToSingleton();
			BindSingletons(
				typeof(IdleState), typeof(RunState), typeof(JumpState), typeof(DoubleJumpState), typeof(JumpDownState),
				typeof(SlideState), typeof(FallState), typeof(FlyState), typeof(DieState), typeof(RollState),
				typeof(LevelAssetContainer), typeof(LevelPrefabContainer), typeof(LevelSliceManager));

			// Each of these views must sit under the context view. If one is missing, no binding
			// is made for its type.
			BindSceneValue<PauseView>();
			BindSceneValue<DeathPopup>();
			BindSceneValue<CompletedAchievementsPopup>();
			BindSceneValue<GameEndPopup>();
			BindSceneValue<PlayerDistanceCalculator>();
			BindSceneValue<PlayerScoreCalculator>();
			BindSceneValue<FPSHud>();

			// The level the scene opens with; ChangeLevelCommand replaces it.
			LevelAssets[] levelAssets = ((GameObject)contextView).GetComponentsInChildren<LevelAssets>(true);
			// Only the first LevelAssets found, including inactive ones, is used. If none is
			// found, currentLevelAssets keeps whatever it already held.
			if (levelAssets.Length > 0) {
				injectionBinder.GetInstance<LevelAssetContainer>().currentLevelAssets = levelAssets[0];
			}

			BindPool<Axe>("GameElements/Axe", 3);
			BindPool<Arrow>("GameElements/Arrow", 3);
			BindPool<Testi>("GameElements/Testi", 3);
			BindPool<Rocket>("GameElements/Rocket", 3);
			BindPool<TrashCan>("GameElements/TrashCan", 3);
			BindPool<Gold>("GameElements/Gold", 10);
			BindPool<Life>("GameElements/Life", 2);
			BindPool<Platform>("GameElements/Platform", 10);
			BindPool<PlatformStitch>("GameElements/PlatformStitch", 5);
			BindPool<CloudSlice>("GameElements/CloudSlice", 3);
			BindPool<Karga>("GameElements/Karga", 2);
			BindPool<KargaFlock>("GameElements/KargaFlock", 1);
			BindPool<MagnetBooster>("GameElements/Collectibles/Magnet", 1);
			BindPool<DoubleScoreBooster>("GameElements/Collectibles/Double Score", 1);
			BindPool<ShieldBooster>("GameElements/Collectibles/Shield", 1);
			BindPool<GoldenAxeBooster>("GameElements/Collectibles/Golden Axe", 1);
			BindPool<Wingo>("GameElements/Collectibles/Wingo", 1);

			// Chained commands run in the order bound here: game progress is initialised before
			// the level slice manager.
			commandBinder.Bind<ContextDidLoadSignal>().To<InitialiseGameProgressCommand>().To<InitialiseLevelSliceManagerCommand>();
			// Start and resume both begin the handoff, and end and pause both stop it. Each of
			// these runs after its own game command.
			commandBinder.Bind<GameDidStartSignal>().To<GameDidStartCommand>().To<StartHandoffCommand>();
			commandBinder.Bind<GameDidEndSignal>().To<GameDidEndCommand>().To<StopHandoffCommand>();
			commandBinder.Bind<GameDidPauseSignal>().To<PauseGameCommand>().To<StopHandoffCommand>();
			commandBinder.Bind<GameDidResumeSignal>().To<ResumeGameCommand>().To<StartHandoffCommand>();
			commandBinder.Bind<ChangeLevelSignal>().To<ChangeLevelCommand>();
			commandBinder.Bind<LevelChangedSignal>().To<LevelChangedCommand>();
			// Only the tutorial binds LevelSliceSettings and one pool per slice prefab found under
			// LevelSlices/Tutorial.
			if (_gameType == GameType.TUTORIAL) {
				injectionBinder.Bind<LevelSliceSettings>().ToValue(LevelSliceSettings.LoadSettingsFromFile());
				// One pool per tutorial slice, named by its ID, as LevelSliceManager pools the game's.
				foreach (GameObject slice in Resources.LoadAll<GameObject>("LevelSlices/Tutorial")) {
					injectionBinder.Bind<IObjectPool<LevelSlice>>().ToValue(new ObjectPool<LevelSlice>(slice, 1)).ToName(slice.GetComponent<LevelSlice>().ID);
				}
				// In the tutorial, a slice entering the camera is handled by
				// TutorialLevelSliceCommand. In a normal game, GenerateLevelSliceCommand handles
				// it.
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
			// Passing true includes inactive objects, so hidden popups are still found. Only the
			// first match is bound.
			T[] found = root.GetComponentsInChildren<T>(true);
			if (found.Length > 0) {
				injectionBinder.Bind<T>().ToValue(found[0]);
			}
		}

		/// <summary>
		/// Binds the pool of a pooled type, filled from its prefab under Resources.
		/// </summary>
		private void BindPool<T>(string prefabPath, int size) where T : MonoBehaviour, IPoolable {
			// The pool is created once, here, and bound as a value, so every injection of
			// IObjectPool<T> shares it.
			injectionBinder.Bind<IObjectPool<T>>().ToValue(new ObjectPool<T>(Resources.Load(prefabPath) as GameObject, size));
		}

		/// <summary>
		/// AppDidStartSignal is dispatched before ContextDidLoadSignal. Its commands,
		/// InitialiseAppCommand and LoadAchievementsCommand, therefore run before the progress and
		/// slice manager initialisation.
		/// </summary>
		public override void Launch() {
			injectionBinder.GetInstance<AppDidStartSignal>().Dispatch();
			injectionBinder.GetInstance<ContextDidLoadSignal>().Dispatch(_gameType);
		}
	}
}
