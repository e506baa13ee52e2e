/*
 * Advances the game to its next level and swaps in the matching scene assets. Execute raises the
 * difficulty when leaving a bonus level, then records the platform level before and after
 * ProgressToNextLevel. It retains the command while LoadAssets loads the asset prefab
 * asynchronously, and LoadPrefabs runs as well only when that level changed. Whichever callback
 * ends the chain dispatches LevelChangedSignal with the new level and calls Release, so the
 * command stays alive across both loads.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	public class ChangeLevelCommand : strange.extensions.command.impl.Command {
		[Inject]
		public GameProgressData gameProgressData { get; set; }
		[Inject]
		public LevelChangedSignal levelChangedSignal { get; set; }
		[Inject]
		public LevelSliceManager levelSliceManager { get; set; }
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }

		/// <summary>
		/// These hold the level from before and after ProgressToNextLevel, so the load callback can
		/// tell whether new prefabs are needed.
		/// </summary>
		private Level _previousLevel;
		private Level _newLevel;

		public override void Execute () {

			// Leaving a bonus level stamps the time it ended and raises the slice difficulty by
			// one step.
			if (gameProgressData.currentLevel == Level.BONUS) {
				gameProgressData.lastBonusCreationTime = Time.time;
				levelSliceManager.TransitionToNextDifficulty();
			} 

			_previousLevel = gameProgressData.nextPlatformLevel;
			gameProgressData.ProgressToNextLevel ();
			_newLevel = gameProgressData.nextPlatformLevel;

			// Retain keeps the command alive until an asynchronous callback calls Release; without
			// it the command would finish at the end of Execute.
			Retain();
			LoadAssets();
		}

		private void LoadAssets () {

			// get time string
			string timeString = GetTimeZoneString(gameProgressData.timeZone);

			// get rainy string
			string rainyString = gameProgressData.timeZone == TimeZone.SUNSET || !gameProgressData.isRaining ? string.Empty : " Rainy";

			// get name of place from game progress data
			string placeName = GetPlaceStringFromLevel(gameProgressData.nextPlatformLevel);

			// can combine 'Day', 'Night' or 'Sunset' with the place names to create prefab name
			string levelAssetPath = "LevelAssets/" + placeName + "/" + timeString + rainyString + " Assets";

			// The path is built from time zone, rain and place, e.g. DAY, raining and EGYPT give
			// "LevelAssets/Egypt/Day Rainy Assets"; SUNSET never takes the Rainy suffix.
			AsyncResourceLoader.LoadAsync(levelAssetPath, delegate(object loadedObject) {
				GameObject tempLevelAssets = loadedObject as GameObject;
				GameObject levelAssetGameObject = GameObject.Instantiate (tempLevelAssets) as GameObject;
				LevelAssets levelAssets = levelAssetGameObject.GetComponent<LevelAssets> ();

				// The old assets object is read before the container is overwritten, so it can be
				// destroyed after the new assets are in place.
				GameObject currentLevelAssetGameObject = levelAssetContainer.currentLevelAssets.gameObject;
				levelAssetContainer.currentLevelAssets = levelAssets;
				GameObject.Destroy (currentLevelAssetGameObject);

				// load asset path is the LevelPrefabs folder +  place name
				if (_previousLevel != _newLevel) {
					LoadPrefabs ();	
				} else {
					// The platform level did not change, so no prefab reload is needed and this
					// callback ends the command.
					levelChangedSignal.Dispatch(gameProgressData.nextPlatformLevel);
					Release();
				}
			});
		}

		private void LoadPrefabs () {
			string placeName = GetPlaceStringFromLevel (gameProgressData.nextPlatformLevel);
			string loadAssetPath = "LevelPrefabs/" + placeName + " Prefabs";
			AsyncResourceLoader.LoadAsync (loadAssetPath, delegate(object loadedObject) {
				// The old pools and loader object are torn down before the new prefab set is
				// instantiated.
				levelPrefabContainer.currentLevelPrefabs.DestoryPools ();
				levelPrefabContainer.currentLevelPrefabs = null;

				GameObject.Destroy (levelPrefabContainer.currentPrefabLoaderGameObject);
				levelPrefabContainer.currentPrefabLoaderGameObject = null;

				GameObject prefabsObject = loadedObject as GameObject;
				GameObject.Instantiate (prefabsObject);
				levelChangedSignal.Dispatch (gameProgressData.nextPlatformLevel);
				Release ();
			});
		}

		/// <summary>
		/// Maps the time zone to the folder word; any unlisted value falls back to "Day".
		/// </summary>
		private string GetTimeZoneString (TimeZone timeZone) {
			switch (gameProgressData.timeZone) {
			case TimeZone.DAY:
				return "Day";
			case TimeZone.NIGHT:
				return "Night";
			case TimeZone.SUNSET:
				return "Sunset";
			default: 
				return "Day";
			}
		}

		/// <summary>
		/// ISTANBUL and ISTANBUL_SUBURB give the same folder name, but they are different enum
		/// values, so moving between them still triggers a prefab reload.
		/// </summary>
		private string GetPlaceStringFromLevel (Level level) {
			switch (level) {
			case Level.EGYPT:
				return "Egypt";
			case Level.ISTANBUL: 
				return "Istanbul";
			case Level.NIL: 
				return "Nil";
			case Level.ISTANBUL_SUBURB: 
				return "Istanbul";
			default :
				return string.Empty;
			}
		}
	}
}
