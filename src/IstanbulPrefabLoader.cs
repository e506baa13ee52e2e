/*
 * On Start, builds object pools from the Istanbul enemy, background-slice and obstacle prefabs set
 * on this view, passing 3 to each pool. It bundles them into an IstanbulPrefabs and publishes it,
 * with this GameObject, through the injected LevelPrefabContainer, where other code finds the
 * current level's prefabs.
 */
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.framework.impl;

namespace net.fendenor.mobile.evliya
{
	public class IstanbulPrefabLoader : View
	{
		public GameObject fedai;
		
		public GameObject fedaiTrash;
		
		public GameObject professor;
		
		public GameObject mosque;
		
		public GameObject silhouette;
		
		public GameObject frontHouse;
		
		public GameObject hill;
		
		public GameObject bigHouse;
		
		public GameObject[] obstacles;
		
		[Inject]
		public LevelPrefabContainer prefabContainer
		{
			get;
			set;
		}
		
		[Inject]
		public IInjectionBinder injectionBinder
		{
			get;
			set;
		}
		
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void Start()
		{
			base.Start();
			CreatePools();
		}
		
		/// <summary>
		/// One pool per enemy and background prefab, plus one pool per entry in obstacles.
		/// </summary>
		private void CreatePools()
		{
			IstanbulPrefabs istanbulPrefabs = new IstanbulPrefabs();
			ObjectPool<IstanbulFedai> fedaiPool = new ObjectPool<IstanbulFedai>(fedai, 3);
			ObjectPool<FedaiTrash> fedaiTrashPool = new ObjectPool<FedaiTrash>(fedaiTrash, 3);
			ObjectPool<Professor> professorPool = new ObjectPool<Professor>(professor, 3);
			istanbulPrefabs.fedaiPool = fedaiPool;
			istanbulPrefabs.fedaiTrashPool = fedaiTrashPool;
			istanbulPrefabs.professorPool = professorPool;
			ObjectPool<MosqueSlice> mosquePool = new ObjectPool<MosqueSlice>(mosque, 3);
			ObjectPool<SilhouetteSlice> silhouettePool = new ObjectPool<SilhouetteSlice>(silhouette, 3);
			ObjectPool<FrontHouseSlice> frontHousePool = new ObjectPool<FrontHouseSlice>(frontHouse, 3);
			ObjectPool<BigHouseSlice> bigHousePool = new ObjectPool<BigHouseSlice>(bigHouse, 3);
			ObjectPool<HillSlice> hillPool = new ObjectPool<HillSlice>(hill, 3);
			istanbulPrefabs.mosquePool = mosquePool;
			istanbulPrefabs.silhouettePool = silhouettePool;
			istanbulPrefabs.frontHousePool = frontHousePool;
			istanbulPrefabs.bigHousePool = bigHousePool;
			istanbulPrefabs.hillPool = hillPool;
			// Each obstacle prefab needs an Obstacle component, because its type becomes the
			// dictionary key. Two prefabs with the same type make Add throw.
			foreach (GameObject obstacleObject in obstacles)
			{
				Obstacle obstacle = obstacleObject.GetComponent<Obstacle>();
				ObjectPool<IstanbulObstacle> istanbulObstaclePool = new ObjectPool<IstanbulObstacle>(obstacleObject, 3);
				istanbulPrefabs.obstaclePool.Add(obstacle.type, istanbulObstaclePool);
			}
			// Replaces whatever level's prefab set was current before.
			prefabContainer.currentLevelPrefabs = istanbulPrefabs;
			prefabContainer.currentPrefabLoaderGameObject = gameObject;
		}
	}
}
