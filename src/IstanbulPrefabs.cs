/*
 * Holds the Istanbul pools built by IstanbulPrefabLoader: one per enemy and background-slice type,
 * and one per obstacle type keyed by that type. DestoryPools tears all of them down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class IstanbulPrefabs : LevelPrefabs
	{
		public IObjectPool<IstanbulFedai> fedaiPool;
		
		public IObjectPool<FedaiTrash> fedaiTrashPool;
		
		public IObjectPool<Professor> professorPool;
		
		public IObjectPool<MosqueSlice> mosquePool;
		
		public IObjectPool<SilhouetteSlice> silhouettePool;
		
		public IObjectPool<FrontHouseSlice> frontHousePool;
		
		public IObjectPool<BigHouseSlice> bigHousePool;
		
		public IObjectPool<HillSlice> hillPool;
		
		/// <summary>
		/// Filled by IstanbulPrefabLoader, keyed by each obstacle's type value.
		/// </summary>
		public Dictionary<object, IObjectPool<IstanbulObstacle>> obstaclePool = new Dictionary<object, IObjectPool<IstanbulObstacle>>();
		
		/// <summary>
		/// Each pool field must be assigned before this call, since every one is called without a
		/// null check.
		/// </summary>
		public override void DestoryPools()
		{
			fedaiPool.DestoryPool();
			fedaiTrashPool.DestoryPool();
			professorPool.DestoryPool();
			mosquePool.DestoryPool();
			silhouettePool.DestoryPool();
			frontHousePool.DestoryPool();
			bigHousePool.DestoryPool();
			hillPool.DestoryPool();
			foreach (IObjectPool<IstanbulObstacle> currentObstaclePool in obstaclePool.Values)
			{
				currentObstaclePool.DestoryPool();
			}
		}
	}
}
