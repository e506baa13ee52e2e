/*
 * Selects and pools the level slices that make up a run. After injection it loads slice prefabs
 * per difficulty folder, binds one pool per slice ID in the injection binder and records which IDs
 * belong to each difficulty. _difficultyRules maps each difficulty step to the slice difficulties
 * it draws from. GetNextLevelSlice picks a random ID from those, avoiding IDs already used until
 * none remain, and takes an instance from that ID's pool.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;
	using System.Collections.Generic;
	using strange.extensions.injector.api;
	
	public class LevelSliceManager  {
		/// <summary>
		/// Slice IDs grouped by slice difficulty folder, filled by PreloadLevelSlices; a difficulty
		/// with no entry here makes the lookup in GetNextLevelSlice throw.
		/// </summary>
		private Dictionary<int, List<int>> _availableLevelSliceIDsByDifficulty;
		private List<IObjectPool<LevelSlice>> _activeLevelSlicePools;
		private int _maxDifficulty;
		private List<int> _previousLevelSliceIDs;
		/// <summary>
		/// Every slice in these difficulties' folders is pooled; other difficulties get only as
		/// many random slices as the rules reference them.
		/// </summary>
		private List<int> _fullyLoadedLevels;

		[Inject]
		public IInjectionBinder injectionBinder		{ get; set; }

		/// <summary>
		/// Index into _difficultyRules; TransitionToDifficulty clamps it to _maxDifficulty - 1.
		/// </summary>
		public int currentDifficulty { get; private set; }

		/// <summary>
		/// Key is the difficulty step, value is the slice difficulties whose IDs are drawn from
		/// together; step 24 draws from both 3 and 4.
		/// </summary>
		private Dictionary<int,int[]> _difficultyRules;

		public LevelSliceManager() {
			_availableLevelSliceIDsByDifficulty = new Dictionary<int, List<int>>();
			_activeLevelSlicePools = new List<IObjectPool<LevelSlice>>();
			_previousLevelSliceIDs = new List<int>();
			_fullyLoadedLevels = new List<int>() { 3, 4 }; 

			_difficultyRules = new Dictionary<int,int[]>() { 
				{0,new int[] {0}},
				{1,new int[] {1}},
				{2,new int[] {0}},
				{3,new int[] {1}},
				{4,new int[] {2}},
				{5,new int[] {3}},
				{6,new int[] {2}},
				{7,new int[] {3}},
				{8,new int[] {2}},
				{9,new int[] {3}},
				{10,new int[] {2}},
				{11,new int[] {4}},
				{12,new int[] {3}},
				{13,new int[] {4}},
				{14,new int[] {3}},
				{15,new int[] {2}},
				{16,new int[] {4}},
				{17,new int[] {4}},
				{18,new int[] {3}},
				{19,new int[] {4}},
				{20,new int[] {3}},
				{21,new int[] {3}},
				{22,new int[] {4}},
				{23,new int[] {3}},
				{24,new int[] {3, 4}}
			};

			currentDifficulty = 0;
		}

		/// <summary>
		/// This runs after injection because PreloadLevelSlices needs injectionBinder.
		/// </summary>
		[PostConstruct]
		public void PostConstruct () {
			PreloadLevelSlices();
		}

		public void TransitionToNextDifficulty () {
			TransitionToDifficulty(currentDifficulty + 1);
		}

		/// <summary>
		/// The value changes only when different, and values above the last rule are clamped: 25
		/// rule entries give _maxDifficulty 25, so a request for 30 becomes 24.
		/// </summary>
		public void TransitionToDifficulty (int difficulty) {
			if (difficulty != currentDifficulty) {
				currentDifficulty = difficulty;
				if (currentDifficulty > _maxDifficulty - 1) {
					currentDifficulty = _maxDifficulty - 1;
				}
			}
		}

		public GameObject GetNextLevelSlice () {
			HashSet<int> possibleNextLevelSlideIDs = new HashSet<int>();
			List<int> availableLevelSliceIDs = GetAvailableLevelSlideIDForDifficulties(_difficultyRules[currentDifficulty]);
			possibleNextLevelSlideIDs.UnionWith(availableLevelSliceIDs);
			// IDs handed out since the last reset are removed, so each ID is used at most once per
			// cycle.
			possibleNextLevelSlideIDs.ExceptWith(_previousLevelSliceIDs);

			// Prevent case when player constantly backtracks and game will always use only 3 unique levelslices.
			if (possibleNextLevelSlideIDs.Count == 0) { // this usually happens when there is only 1 level slice in this difficulty level
				_previousLevelSliceIDs.Clear();
				possibleNextLevelSlideIDs.UnionWith(availableLevelSliceIDs);
			}

			// I presume there would be 20-30 level slide prefabs in total, converting HashSet to an array each time I want to retrieve a level slice wouldn't affect performance that much. 
			int[] possibleNextLevelSlideIDsArray = new int[possibleNextLevelSlideIDs.Count];
			possibleNextLevelSlideIDs.CopyTo(possibleNextLevelSlideIDsArray);

			int nextLevelSliceID;
			if(possibleNextLevelSlideIDsArray.Length == 1) {
				// only one ID is available, pick it
				nextLevelSliceID = possibleNextLevelSlideIDsArray[0];
			} else {
				// Integer Random.Range excludes its upper bound, so the index stays inside the
				// array.
				int selectedIndex = Random.Range(0, possibleNextLevelSlideIDsArray.Length);
				nextLevelSliceID = possibleNextLevelSlideIDsArray[selectedIndex];
			}

			// The slice ID is the pool's binding name.
			LevelSlice nextLevelSlice = injectionBinder.GetInstance<IObjectPool<LevelSlice>>(nextLevelSliceID).GetReusable();
			// The returned slice's ID is recorded for exclusion in later calls.
			_previousLevelSliceIDs.Add(nextLevelSlice.ID);

			return nextLevelSlice.gameObject;
		}

		/// <summary>
		/// Joins the ID lists of each listed difficulty; duplicates collapse once added to the
		/// HashSet.
		/// </summary>
		private List<int> GetAvailableLevelSlideIDForDifficulties (int[] difficulties) {
			List<int> availableLevelSliceIDs = new List<int>();
			foreach(int difficulty in difficulties) {
				availableLevelSliceIDs.AddRange(_availableLevelSliceIDsByDifficulty[difficulty]);	
			}
			return availableLevelSliceIDs;
		}

		/// <summary>
		/// The first pass counts how many rule steps reference each partly loaded difficulty; that
		/// count is how many distinct slices are pooled for it. Example: difficulty 0 appears in
		/// steps 0 and 2, so two random prefabs from "LevelSlices/0" are pooled, and difficulty 2
		/// appears in steps 4, 6, 8, 10 and 15, giving five.
		/// </summary>
		public void PreloadLevelSlices () {
			_maxDifficulty = _difficultyRules.Count;
			Dictionary<int, int> maxLevelSliceCountByDifficulty = new Dictionary<int, int>();
			foreach (int[] difficulties in _difficultyRules.Values) {
				foreach(int difficulty in difficulties) {
					if (_fullyLoadedLevels.Contains(difficulty)) {
						continue;
					}
					if (!maxLevelSliceCountByDifficulty.ContainsKey(difficulty)) {
						maxLevelSliceCountByDifficulty.Add(difficulty, 0);
					}
					maxLevelSliceCountByDifficulty[difficulty]++;
				}
			}

			foreach (int levelDifficulty in maxLevelSliceCountByDifficulty.Keys) {
				List<LevelSlice> levelSlicePrefabs = new List<LevelSlice>(PreloadLevelSlicePrefabsForDifficulty (levelDifficulty));
				int maxLevelSliceCount = maxLevelSliceCountByDifficulty[levelDifficulty];
				// Each chosen prefab is removed so no slice is pooled twice; the folder must hold
				// at least as many prefabs as the count, or indexing the emptied list throws.
				for (int i = 0; i < maxLevelSliceCount; i++) {
					LevelSlice levelSlicePrefab = levelSlicePrefabs[Random.Range(0, levelSlicePrefabs.Count)];

					PoolLevelSlice(levelSlicePrefab);

					if (!_availableLevelSliceIDsByDifficulty.ContainsKey(levelDifficulty)) {
						_availableLevelSliceIDsByDifficulty.Add(levelDifficulty, new List<int>());
					}
					_availableLevelSliceIDsByDifficulty[levelDifficulty].Add(levelSlicePrefab.ID);
					
					levelSlicePrefabs.Remove(levelSlicePrefab);
				}
			}

			// These difficulties pool every prefab in their folder; the first pass skips them, so
			// the Add below finds no existing key.
			foreach (int difficulty in _fullyLoadedLevels) {
				LevelSlice[] levelSlicePrefabs = PreloadLevelSlicePrefabsForDifficulty (difficulty);
				List<int> availableLevelSliceIDs = new List<int>();
				foreach(LevelSlice levelSlice in levelSlicePrefabs) {
					PoolLevelSlice(levelSlice);
					availableLevelSliceIDs.Add(levelSlice.ID);
				}
				_availableLevelSliceIDsByDifficulty.Add(difficulty, availableLevelSliceIDs);
			}

			// Releases assets loaded by LoadAll that are no longer referenced.
			Resources.UnloadUnusedAssets();
		}

		private LevelSlice[] PreloadLevelSlicePrefabsForDifficulty (int difficulty) {
			// Loads every GameObject in the folder named by the difficulty number, e.g.
			// "LevelSlices/3"; a prefab without a LevelSlice component leaves a null entry.
			GameObject[] levelSlices = Resources.LoadAll<GameObject>("LevelSlices/" + difficulty.ToString()); 

			LevelSlice[] levelSlicePrefabs = new LevelSlice[levelSlices.Length];
			for(int index = 0; index < levelSlices.Length; index++) {
				LevelSlice levelSlicePrefab = levelSlices[index].GetComponent<LevelSlice>();
				levelSlicePrefabs[index] = levelSlicePrefab;
			}

			return levelSlicePrefabs;
		}

		/// <summary>
		/// Each slice gets its own pool built from its GameObject, bound as a named singleton under
		/// its ID so GetNextLevelSlice can find it by ID.
		/// </summary>
		private void PoolLevelSlice (LevelSlice levelSlice) {
			ObjectPool<LevelSlice> levelSlicePool = new ObjectPool<LevelSlice>(levelSlice.gameObject, 1);
			injectionBinder.Bind<IObjectPool<LevelSlice>>().To(levelSlicePool).ToName(levelSlice.ID).ToSingleton();
			_activeLevelSlicePools.Add(levelSlicePool);
		}
	}
}
