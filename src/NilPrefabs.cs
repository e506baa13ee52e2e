/*
 * Holds the Nil level's pools: six single pools, forest pools keyed by background layer and
 * obstacle pools keyed by obstacle type. DestoryPools tears all of them down.
 */
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
	public class NilPrefabs : LevelPrefabs
	{
		public IObjectPool<EgyptFedai> fedaiPool;
		public IObjectPool<Yerli> yerliPool;
		public IObjectPool<Vezir> vezirPool;

		public IObjectPool<TreeSlice> treePool;
		public IObjectPool<MountainSlice> mountainPool;
		public IObjectPool<SeaSlice> seaPool;

		public Dictionary<object, IObjectPool<NilForestSlice>> forestPool = new Dictionary<object, IObjectPool<NilForestSlice>>();

		public Dictionary<object, IObjectPool<NilObstacle>> obstaclePool = new Dictionary<object, IObjectPool<NilObstacle>>();

		public override void DestoryPools ()
		{
			// All six single pools must be assigned before this runs, since each one is called
			// without a null check.
			fedaiPool.DestoryPool();
			yerliPool.DestoryPool();
			vezirPool.DestoryPool();
			treePool.DestoryPool();
			mountainPool.DestoryPool();
			seaPool.DestoryPool();

			foreach (IObjectPool<NilForestSlice> currentForestPool in forestPool.Values) {
				currentForestPool.DestoryPool();	
			}

			foreach (IObjectPool<NilObstacle> currentObstaclePool in obstaclePool.Values) {
				currentObstaclePool.DestoryPool();
			}
        }
	}
}
