/*
 * Appends the next slice to the level strip, switching between the bonus slice and regular slices.
 * shouldCreateBonusLevel flips on every call, so each regular slice is followed by a bonus slice.
 * Regular slices come from LevelSliceManager pools, while the bonus prefab is loaded once into a
 * static cache.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class GenerateLevelSliceCommand : strange.extensions.command.impl.Command {
		
		[Inject]
		public LevelSlice lastLevelSlice	{ get; set; }

		[Inject]
		public GameProgressData gameProgressData { get; set; }

		[Inject]
		public LevelSliceManager levelSliceManager { get; set; }

		/// <summary>
		/// This is static, so it is loaded at most once and shared by all command instances.
		/// </summary>
		private static GameObject _bonusLevelPrefab;

		public override void Execute () {
			if (gameProgressData.shouldCreateBonusLevel) {
				if (_bonusLevelPrefab == null) {
					_bonusLevelPrefab = Resources.Load("LevelSlices/Bonus_Slice") as GameObject;
				}

				GameObject newSliceObject = GameObject.Instantiate( _bonusLevelPrefab, Vector3.zero, Quaternion.identity) as GameObject;

				GenerateLevel(newSliceObject, Level.BONUS);

				gameProgressData.shouldCreateBonusLevel = false;
			} else {
				GameObject newSliceObject = levelSliceManager.GetNextLevelSlice();

				GenerateLevel(newSliceObject, gameProgressData.nextPlatformLevel);

				gameProgressData.shouldCreateBonusLevel = true;
			}
		}

		/// <summary>
		/// Places the new slice so its collider's left edge meets the last slice's collider's right
		/// edge. Example: last slice at x 10 with box center 0 and width 20 (right edge 20); new
		/// box center 1, width 8 gives distance 0 + 10 + (-1 + 4) = 13, so the new slice sits at x
		/// 23 and its box spans 20 to 28.
		/// </summary>
		private void GenerateLevel(GameObject newSliceObject, Level level) {
			LevelSlice levelSlice = newSliceObject.GetComponent<LevelSlice>();
			levelSlice.level = level;

			newSliceObject.transform.parent = lastLevelSlice.transform.parent;

			float boxCenterX = lastLevelSlice.GetComponent<BoxCollider2D> ().center.x;
			float boxWidth = lastLevelSlice.GetComponent<BoxCollider2D> ().size.x;
			float nextSliceWidth = newSliceObject.GetComponent<BoxCollider2D> ().size.x;
			float nextSliceCenter = newSliceObject.GetComponent<BoxCollider2D> ().center.x;

			float levelSlizeDistance = boxCenterX + boxWidth / 2f + (-nextSliceCenter + nextSliceWidth / 2f);

			newSliceObject.transform.position = lastLevelSlice.transform.position + new Vector3 (levelSlizeDistance, 0f, 0f);
		}
	}
}
