/*
 * Builds the object pools for the Nil level when the view starts, then hands them and this
 * loader's GameObject to the injected LevelPrefabContainer. Each prefab field gets its own pool.
 * The two forest layers share one slice type and are told apart by their layer key. Obstacles get
 * one pool per prefab, keyed by that prefab's Obstacle type.
 */
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;


namespace net.fendenor.mobile.evliya
{
	public class NilPrefabLoader : View
	{
		[Inject]
		public LevelPrefabContainer prefabContainer{ get; set;}

		[Inject]
		public IInjectionBinder injectionBinder{ get; set;}

		public GameObject fedai;
		public GameObject yerli;
		public GameObject vezir;
		public GameObject tree;
		public GameObject forestBack;
		public GameObject forestFront;

		public GameObject mountain;
		public GameObject sea;
		public GameObject[] obstacles;
		
		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
			CreatePools();
		} 

		private void CreatePools() {
			NilPrefabs nilPrefabs = new NilPrefabs();
			// Every ObjectPool fills itself when it is constructed, so this method instantiates 29
			// objects at once (3 each for seven prefabs and 8 for sea), plus 3 for each obstacle
			// prefab.
			ObjectPool<EgyptFedai> fedaiPool = new ObjectPool<EgyptFedai>(fedai, 3);
			ObjectPool<Yerli> yerliPool = new ObjectPool<Yerli>(yerli, 3);
			ObjectPool<Vezir> vezirPool = new ObjectPool<Vezir>(vezir, 3);

			nilPrefabs.fedaiPool = fedaiPool;
			nilPrefabs.yerliPool = yerliPool;
			nilPrefabs.vezirPool = vezirPool;

			ObjectPool<TreeSlice> treePool = new ObjectPool<TreeSlice>(tree, 3);
			ObjectPool<MountainSlice> mountainPool = new ObjectPool<MountainSlice>(mountain, 3);
			ObjectPool<SeaSlice> seaPool = new ObjectPool<SeaSlice>(sea, 8);

			nilPrefabs.treePool = treePool;
			nilPrefabs.mountainPool = mountainPool;
			nilPrefabs.seaPool = seaPool;

			ObjectPool<NilForestSlice> forestBackPool = new ObjectPool<NilForestSlice>(forestBack, 3);
			ObjectPool<NilForestSlice> forestFrontPool = new ObjectPool<NilForestSlice>(forestFront, 3);

			nilPrefabs.forestPool.Add(BackgroundLayer.LayerType.NIL_FOREST_BACK, forestBackPool);
			nilPrefabs.forestPool.Add(BackgroundLayer.LayerType.NIL_FOREST_FRONT, forestFrontPool);

			foreach (GameObject currentObstacle in obstacles) {
				ObjectPool<NilObstacle> nilObstaclePool = new ObjectPool<NilObstacle>(currentObstacle, 3);
				// Each obstacle prefab needs an Obstacle component, and two prefabs with the same
				// type make Dictionary.Add throw.
				nilPrefabs.obstaclePool.Add(currentObstacle.GetComponent<Obstacle>().type, nilObstaclePool);
			}

			prefabContainer.currentLevelPrefabs= nilPrefabs;
			prefabContainer.currentPrefabLoaderGameObject = this.gameObject;
		}
	}
}
