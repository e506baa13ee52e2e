/*
 * Sets up the bindings shared by every scene's context. It attaches the shared binder, binds one
 * UISoundManager, and binds the signals that services, views and achievements inject as
 * singletons. It makes AchievementCompletedSignal cross-context and registers the app-wide command
 * chains. Derived contexts call base.mapBindings() first and reuse BindSingletons for their own
 * types.
 */
using System;
using UnityEngine;
using strange.extensions.context.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// What every scene's context binds: the shared services, the sound manager, the signals that the
	/// services, views and achievements inject, and the app-wide commands.
	/// </summary>
	public class MainContext : MVCSContext
	{
		public MainContext(MonoBehaviour view) : base(view) {
		}

		public MainContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) {
		}

		protected override void mapBindings() {
			// The shared context is attached before any other binding is made here.
			SharedContext.Bind(injectionBinder);

			// An existing UISoundManager in the scene is reused. A new object is created only if
			// none is found, and that one instance is bound as a value.
			UISoundManager uiSoundManager = UnityEngine.Object.FindObjectOfType<UISoundManager>();
			if (uiSoundManager == null) {
				uiSoundManager = new GameObject("UISoundManager").AddComponent<UISoundManager>();
			}
			injectionBinder.Bind<UISoundManager>().ToValue(uiSoundManager);

			BindSingletons(
				typeof(ResourceUpdateSignal), typeof(HighScoreUpdateSignal),
				typeof(AchievementsReloadedSignal), typeof(FacebookConnectResponseSignal), typeof(FacebookConnectionEstablishedSignal),
				typeof(FacebookPictureDownloadedSignal), typeof(GooglePlusConnectResponseSignal), typeof(GooglePlusConnectionEstablishedSignal),
				typeof(IAPItemsLoadedSignal), typeof(InAppPurchaseSucceededSignal), typeof(InAppPurchaseFailedSignal),
				typeof(GameDidStartSignal), typeof(PlayerDidPerformActionSignal), typeof(CollectibleCollectedSignal),
				typeof(PotionUsedSignal), typeof(EscapedCrowSignal), typeof(PlayerDidScoreSignal),
				typeof(PlayerDidScoreAchievementSignal), typeof(BoosterActivatedSignal), typeof(PlayerDidRunDistanceSignal),
				typeof(PlayerDidRunAchievementDistanceSignal), typeof(PlayerDidKillEnemySignal), typeof(BoosterCollectedSignal));

			// PlayerModel listens once, so every context's achievements complete on the same signal.
			injectionBinder.Bind<AchievementCompletedSignal>().ToSingleton().CrossContext();

			// One achievement object per entry of the achievements file.
			injectionBinder.Bind<BoosterAchievement>().To<BoosterAchievement>();
			injectionBinder.Bind<ActionAchievement>().To<ActionAchievement>();
			injectionBinder.Bind<DistanceAchievement>().To<DistanceAchievement>();
			injectionBinder.Bind<EnemyAchievement>().To<EnemyAchievement>();

			// InitialiseAppCommand runs before LoadAchievementsCommand in this chain.
			commandBinder.Bind<AppDidStartSignal>().To<InitialiseAppCommand>().To<LoadAchievementsCommand>();
			commandBinder.Bind<LoadSceneSignal>().To<LoadSceneCommand>();
			commandBinder.Bind<FacebookConnectSignal>().To<ConnectFacebookCommand>();
			commandBinder.Bind<GooglePlusConnectSignal>().To<ConnectGooglePlusCommand>();
		}

		/// <summary>
		/// Each type is bound to itself as a singleton, so within one context every injection of it
		/// returns the same instance.
		/// </summary>
		protected void BindSingletons(params Type[] types) {
			foreach (Type type in types) {
				injectionBinder.Bind(type).ToSingleton();
			}
		}
	}
}
