/*
 * Builds object pools from the prefabs assigned to this view when it starts, and hands them to the
 * current level. Each character and scenery prefab is wrapped in its own ObjectPool with a count
 * of 3 or 2. Each obstacle prefab gets a pool keyed by its Obstacle component's type. The filled
 * EgyptPrefabs and this loader's GameObject are then stored on the injected LevelPrefabContainer,
 * where other code reads them.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya {
	public class EgyptPrefabLoader : View {
		public GameObject fedai;
		public GameObject yerli;
		public GameObject vezir;
		public GameObject decoration;
		public GameObject pyramid;
		public GameObject column;
		public GameObject grass;
		public GameObject sandHill;
		public GameObject statue;
		public GameObject forest;
		public GameObject fog;
		public GameObject[] obstacles;

		[Inject]
		public LevelPrefabContainer prefabContainer { get; set;}

		[Inject]
		public IInjectionBinder injectionBinder { get; set;}

		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
			CreatePools();
		}

		private void CreatePools() {
			EgyptPrefabs prefabs = new EgyptPrefabs();
			ObjectPool<EgyptFedai> fedaiPool = new ObjectPool<EgyptFedai>(fedai, 3);
			ObjectPool<Yerli> yerliPool = new ObjectPool<Yerli>(yerli, 3);
			ObjectPool<Vezir> vezirPool = new ObjectPool<Vezir>(vezir, 3);
			prefabs.fedaiPool = fedaiPool;
			prefabs.yerliPool = yerliPool;
			prefabs.vezirPool = vezirPool;

			ObjectPool<DecorationSlice> decorationPool = new ObjectPool<DecorationSlice>(decoration, 3);
			ObjectPool<PyramidSlice> pyramidPool = new ObjectPool<PyramidSlice>(pyramid, 2);
			ObjectPool<ColumnSlice> columnPool = new ObjectPool<ColumnSlice>(column, 2);
			ObjectPool<GrassSlice> grassPool = new ObjectPool<GrassSlice>(grass, 2);
			ObjectPool<SandHillSlice> sandHillPool = new ObjectPool<SandHillSlice>(sandHill, 2);
			ObjectPool<StatueSlice> statuePool = new ObjectPool<StatueSlice>(statue, 2);
			ObjectPool<ForestSlice> forestPool = new ObjectPool<ForestSlice>(forest, 2);
			ObjectPool<FogSlice> fogPool = new ObjectPool<FogSlice>(fog, 2);
			prefabs.decorationPool = decorationPool;
			prefabs.pyramidPool = pyramidPool;
			prefabs.columnPool = columnPool;
			prefabs.grassPool = grassPool;
			prefabs.sandHillPool = sandHillPool;
			prefabs.statuePool = statuePool;
			prefabs.forestPool = forestPool;
			prefabs.fogPool = fogPool;

			// Obstacle types must be distinct: a repeated type makes Dictionary.Add throw an
			// ArgumentException, and the container assignments below are then never reached.
			foreach (GameObject obstacleObject in obstacles) {
				// The pool is typed as EgyptObstacle, while its key is read from the prefab's
				// Obstacle component.
				var pool = new ObjectPool<EgyptObstacle>(obstacleObject, 3);
				prefabs.obstaclePool.Add(obstacleObject.GetComponent<Obstacle>().type, pool);
			}

			// These assignments come last, so the container receives the set only after every pool
			// in it has been created.
			prefabContainer.currentLevelPrefabs = prefabs;
			prefabContainer.currentPrefabLoaderGameObject = gameObject;
		}
	}
}
