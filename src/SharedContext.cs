/*
 * Keeps one shared instance of each game service in static fields and registers those instances
 * with a StrangeIoC cross-context injection binder. Bind creates any service whose field is still
 * null, then binds that field's object, so later Bind calls reuse the same objects rather than
 * making new ones. Anything that reads these fields directly and anything that receives them by
 * injection see the same object.
 */
namespace net.fendenor.mobile.evliya {

	using net.fendenor.mobile.localization;

	using UnityEngine;
	using strange.extensions.context.api;

	public static class SharedContext {
		
		/// <summary>
		/// Any field already set before Bind runs is kept and bound as is, so a caller can
		/// pre-assign a replacement instance.
		/// </summary>
		public static PlayerModel playerModel;
		public static AchievementManager achievementManager;
		public static IDataService dataService;
		public static ILocalizationManager localizationManager = null;
		public static ObjectiveIconLoader objectiveIconLoader;
		public static TripleDesEncryption tripleDesEncryption;
		public static EncryptedFileIO encryptedFileIO;
		public static FacebookService facebookService;
		public static LoadingWidgetManager loadingWidgetManager;
		public static PopupManager popupManager;
		public static IKontagentService kontagentService;
		public static LocalNotificationManager localNotificationManager;
		public static FontManager fontManager;
		public static GooglePlusService googlePlusService;
		public static SocialServiceManager socialServiceManager;
		public static InAppPurchaseManager inAppPurchaseManager;
		public static CharacterManager characterManager;
		public static AdColonyService adColonyService;
		public static BoosterManager boosterManager;

		/// <summary>
		/// Each block follows the same two steps: create on null, then bind the field's instance.
		/// If injectionBinder is null, the first Bind call throws after achievementManager has
		/// already been created, so it stays set on the next attempt.
		/// </summary>
		public static void Bind(strange.extensions.injector.api.ICrossContextInjectionBinder injectionBinder){
			if (achievementManager == null) {
				achievementManager = new AchievementManager();
			}
			injectionBinder.Bind<AchievementManager>().ToValue(achievementManager);
			
			if (dataService == null) {
				dataService = new DataService();
			}
			injectionBinder.Bind<IDataService>().ToValue(dataService);
			
			if (playerModel == null) {
				playerModel = new PlayerModel();
			}
			injectionBinder.Bind<PlayerModel>().ToValue(playerModel);
			
			if (localizationManager == null) {
				localizationManager = new LocalizationManager();
			}
			injectionBinder.Bind<ILocalizationManager>().ToValue(localizationManager);
			
			if (objectiveIconLoader == null) {
				objectiveIconLoader = new ObjectiveIconLoader();
			}
			injectionBinder.Bind<ObjectiveIconLoader>().ToValue(objectiveIconLoader);
			
			if (tripleDesEncryption == null) {
				tripleDesEncryption = new TripleDesEncryption();
			}
			// The concrete field is bound only under the IEncryption interface, so injection
			// requests for TripleDesEncryption itself are not served by this binding.
			injectionBinder.Bind<IEncryption>().ToValue(tripleDesEncryption);
			
			if (encryptedFileIO == null) {
				encryptedFileIO = new EncryptedFileIO();
			}
			// Like encryption, file IO is registered only under its interface.
			injectionBinder.Bind<IFileIO>().ToValue(encryptedFileIO);

			if (facebookService == null) {
				facebookService = new FacebookService();
			}
			// Facebook and Google+ share the ISocialService interface, so each binding carries a
			// SocialServiceType name to tell them apart at injection time.
			injectionBinder.Bind<ISocialService>().ToValue(facebookService).ToName(SocialServiceType.FACEBOOK);
			
			if (loadingWidgetManager == null) {
				loadingWidgetManager = new LoadingWidgetManager();
			}
			injectionBinder.Bind<LoadingWidgetManager>().ToValue(loadingWidgetManager);
			
			if (popupManager == null) {
				popupManager = new PopupManager();
			}
			injectionBinder.Bind<PopupManager>().ToValue(popupManager);
			
			if (localNotificationManager == null) {
				localNotificationManager = new LocalNotificationManager();
			}
			injectionBinder.Bind<LocalNotificationManager>().ToValue(localNotificationManager);
			
			if (fontManager == null) {
				fontManager = new FontManager();
			}
			injectionBinder.Bind<FontManager>().ToValue(fontManager);
			
			if (kontagentService == null) {
				// The Kontagent service is a Unity component, so it needs a host GameObject rather
				// than a plain constructor call.
				GameObject newKontagentServiceObject = new GameObject();
				newKontagentServiceObject.name = "kontagentServiceObject";
				// The KontagentServiceAndroid component is added whatever the platform;
				// AddComponent returns the new component, which the interface-typed field holds.
				kontagentService = newKontagentServiceObject.AddComponent<KontagentServiceAndroid>();
			}
			injectionBinder.Bind<IKontagentService>().ToValue(kontagentService);
			
			if (googlePlusService == null) {
				googlePlusService = new GooglePlusService();
			}
			// This second ISocialService binding is told apart from the Facebook one only by its
			// GOOGLEPLUS name.
			injectionBinder.Bind<ISocialService>().ToValue(googlePlusService).ToName(SocialServiceType.GOOGLEPLUS);
			
			if (socialServiceManager == null) {
				socialServiceManager = new SocialServiceManager();
			}
			injectionBinder.Bind<SocialServiceManager>().ToValue(socialServiceManager);
			
			if (inAppPurchaseManager == null) {
				inAppPurchaseManager = new InAppPurchaseManager();
			}
			injectionBinder.Bind<InAppPurchaseManager>().ToValue(inAppPurchaseManager);
			
			if (characterManager == null) {
				characterManager = new CharacterManager();
			}
			injectionBinder.Bind<CharacterManager>().ToValue(characterManager);
			
			
			if (adColonyService == null) {
				adColonyService = new AdColonyService();
			}
			injectionBinder.Bind<AdColonyService>().ToValue(adColonyService);
			
			if (boosterManager == null) {
				boosterManager = new BoosterManager();
			}
			// The booster manager is the last service bound.
			injectionBinder.Bind<BoosterManager>().ToValue(boosterManager);
		}
	}
}
