/*
 * Holds the current level's prefab set and its loader's GameObject. The typed getters cast with
 * as, so each returns null unless the current set is that level's type; for example,
 * istanbulPrefab is null while Egypt prefabs are loaded.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class LevelPrefabContainer
	{
		public LevelPrefabs currentLevelPrefabs;
		
		public GameObject currentPrefabLoaderGameObject;
		
		public EgyptPrefabs egyptPrefabs
		{
			get
			{
				return currentLevelPrefabs as EgyptPrefabs;
			}
		}
		
		public NilPrefabs nilPrefabs
		{
			get
			{
				return currentLevelPrefabs as NilPrefabs;
			}
		}
		
		public IstanbulPrefabs istanbulPrefab
		{
			get
			{
				return currentLevelPrefabs as IstanbulPrefabs;
			}
		}
	}
}
