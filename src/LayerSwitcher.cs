/*
 * Switches the background between layer groups whenever the level changes. On each level change it
 * reads the next platform level, the rain state and the time zone from GameProgressData. It then
 * activates one group's parent and its day, night, alternative and rain layers, passes the current
 * level assets to that group's active BackgroundLayer children, and unloads the sprites of the
 * other groups. During Awake it also binds itself in the injection binder, and it unbinds on
 * destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class LayerSwitcher : strange.extensions.mediation.impl.View
	{
		/// <summary>
		/// One switchable set of layers: the parent toggles the whole group, and the children
		/// choose its variant.
		/// </summary>
		[Serializable]
		public class DynamicLayerGroup
		{
			public GameObject parentLayer;
			public GameObject dayLayer;
			public GameObject nightLayer;
			public GameObject rainyLayer;
			public GameObject alternativeLayer;
		}

		public DynamicLayerGroup istanbulLayerGroup;
		public DynamicLayerGroup egyptLayerGroup;
		public DynamicLayerGroup nilLayerGroup;
		public GameObject commonRainLayer;
		public AudioSource egyptAudioSource;

		[Inject]
		public LevelChangedSignal levelChangedSignal { get; set; }

		[Inject]
		public GameDidStartSignal gameDidStartSignal { get; set; }

		[Inject]
		public GameProgressData gameProgressData { get; set; }

		[Inject]
		public UISoundManager uiSoundManager { get; set; }

		[Inject]
		public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		protected override void Awake()
		{
			base.Awake();
			levelChangedSignal.AddListener(OnLevelChange);
			gameDidStartSignal.AddListener(OnGameStart);
			// Makes this instance injectable as LayerSwitcher; OnDestroy removes the binding so a
			// destroyed object is not handed out.
			injectionBinder.Bind<LayerSwitcher>().ToValue(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			levelChangedSignal.RemoveListener(OnLevelChange);
			gameDidStartSignal.RemoveListener(OnGameStart);
			injectionBinder.Unbind<LayerSwitcher>();
		}

		private void OnLevelChange(Level newLevel)
		{
			ChangeLayers();
		}

		private void OnGameStart()
		{
			// With playOnAwake set, the source starts whenever it is next enabled; Play is called
			// now only if UI audio is on.
			egyptAudioSource.playOnAwake = true;
			if (uiSoundManager.playAudio)
			{
				egyptAudioSource.Play();
			}
		}

		private void ChangeLayers()
		{
			Level nextPlatformLevel = gameProgressData.nextPlatformLevel;
			bool isRaining = gameProgressData.isRaining;
			TimeZone timeZone = gameProgressData.timeZone;
			DynamicLayerGroup dynamicSceneContainer = null;
			List<DynamicLayerGroup> inactiveGroups;
			// Each known level shows its own group's parent and hides the other two. Any other
			// level leaves all layers unchanged and returns below.
			switch (nextPlatformLevel)
			{
			case Level.ISTANBUL:
				istanbulLayerGroup.parentLayer.SetActive(true);
				egyptLayerGroup.parentLayer.SetActive(false);
				nilLayerGroup.parentLayer.SetActive(false);
				dynamicSceneContainer = istanbulLayerGroup;
				inactiveGroups = new List<DynamicLayerGroup>
				{
					egyptLayerGroup,
					nilLayerGroup
				};
				dynamicSceneContainer.nightLayer.SetActive(timeZone == TimeZone.NIGHT);
				dynamicSceneContainer.dayLayer.SetActive(timeZone != TimeZone.NIGHT);
				dynamicSceneContainer.alternativeLayer.SetActive(false);
				break;
			// The suburb reuses the Istanbul group but shows only its alternative layer, whatever
			// the time zone.
			case Level.ISTANBUL_SUBURB:
				istanbulLayerGroup.parentLayer.SetActive(true);
				egyptLayerGroup.parentLayer.SetActive(false);
				nilLayerGroup.parentLayer.SetActive(false);
				dynamicSceneContainer = istanbulLayerGroup;
				inactiveGroups = new List<DynamicLayerGroup>
				{
					egyptLayerGroup,
					nilLayerGroup
				};
				dynamicSceneContainer.nightLayer.SetActive(false);
				dynamicSceneContainer.dayLayer.SetActive(false);
				dynamicSceneContainer.alternativeLayer.SetActive(true);
				break;
			// The Egypt and Nil cases never touch alternativeLayer, so it keeps whatever state it
			// had.
			case Level.EGYPT:
				egyptLayerGroup.parentLayer.SetActive(true);
				istanbulLayerGroup.parentLayer.SetActive(false);
				nilLayerGroup.parentLayer.SetActive(false);
				dynamicSceneContainer = egyptLayerGroup;
				inactiveGroups = new List<DynamicLayerGroup>
				{
					istanbulLayerGroup,
					nilLayerGroup
				};
				dynamicSceneContainer.nightLayer.SetActive(timeZone == TimeZone.NIGHT);
				dynamicSceneContainer.dayLayer.SetActive(timeZone != TimeZone.NIGHT);
				break;
			case Level.NIL:
				nilLayerGroup.parentLayer.SetActive(true);
				egyptLayerGroup.parentLayer.SetActive(false);
				istanbulLayerGroup.parentLayer.SetActive(false);
				dynamicSceneContainer = nilLayerGroup;
				inactiveGroups = new List<DynamicLayerGroup>
				{
					egyptLayerGroup,
					istanbulLayerGroup
				};
				dynamicSceneContainer.nightLayer.SetActive(timeZone == TimeZone.NIGHT);
				dynamicSceneContainer.dayLayer.SetActive(timeZone != TimeZone.NIGHT);
				break;
			default:
				inactiveGroups = new List<DynamicLayerGroup>();
				break;
			}
			// Only the default case reaches this return.
			if (dynamicSceneContainer == null)
			{
				return;
			}
			// Rain toggles both the group's own rain layer and the shared one.
			if (isRaining)
			{
				dynamicSceneContainer.rainyLayer.SetActive(true);
				commonRainLayer.SetActive(true);
			}
			else
			{
				dynamicSceneContainer.rainyLayer.SetActive(false);
				commonRainLayer.SetActive(false);
			}
			// Passing false skips inactive children, so only the layers just shown receive the new
			// assets.
			foreach (BackgroundLayer activeLayer in dynamicSceneContainer.parentLayer.GetComponentsInChildren<BackgroundLayer>(false))
			{
				activeLayer.OnLevelChange(levelAssetContainer.currentLevelAssets);
			}
			foreach (DynamicLayerGroup inactiveGroup in inactiveGroups)
			{
				// Passing true includes inactive children, so every layer under a hidden group
				// releases its sprite.
				foreach (BackgroundLayer backgroundLayer in inactiveGroup.parentLayer.GetComponentsInChildren<BackgroundLayer>(true))
				{
					backgroundLayer.UnloadSprite();
				}
			}
		}
	}
}
