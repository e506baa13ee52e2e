/*
 * Holds the Egypt level's object pools: one field per character and scenery kind, plus a map of
 * obstacle pools keyed by obstacle type. DestoryPools tears all of them down.
 */
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya {
	public class EgyptPrefabs : LevelPrefabs {
		public IObjectPool<EgyptFedai> fedaiPool;
		public IObjectPool<Yerli> yerliPool;
		public IObjectPool<Vezir> vezirPool;

		public IObjectPool<DecorationSlice> decorationPool;
		public IObjectPool<PyramidSlice> pyramidPool;
		public IObjectPool<ColumnSlice> columnPool;
		public IObjectPool<GrassSlice> grassPool;
		public IObjectPool<SandHillSlice> sandHillPool;
		public IObjectPool<StatueSlice> statuePool;
		public IObjectPool<ForestSlice> forestPool;
		public IObjectPool<FogSlice> fogPool;

		/// <summary>
		/// It is keyed by object so any type value can serve as key. It starts empty and
		/// EgyptPrefabLoader fills it with one pool per obstacle prefab.
		/// </summary>
		public Dictionary<object, IObjectPool<EgyptObstacle>> obstaclePool = new Dictionary<object, IObjectPool<EgyptObstacle>>();
		
		/// <summary>
		/// Every single pool field must be assigned before this runs. A null field throws and
		/// leaves the later pools, including all obstacle pools, undestroyed.
		/// </summary>
		public override void DestoryPools() {
			fedaiPool.DestoryPool();
			yerliPool.DestoryPool();
			vezirPool.DestoryPool();
			decorationPool.DestoryPool();
			pyramidPool.DestoryPool();
			columnPool.DestoryPool();
			grassPool.DestoryPool();
			sandHillPool.DestoryPool();
			statuePool.DestoryPool();
			forestPool.DestoryPool();
			fogPool.DestoryPool();
			
			foreach (var pool in obstaclePool.Values) {
				pool.DestoryPool();
			}
		}
	}
}
