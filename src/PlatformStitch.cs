/*
 * Pooled view with no state of its own. Its reuse hooks do nothing, and recycling returns it to
 * the injected PlatformStitch pool.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class PlatformStitch : View, IPoolable
	{
		#region IPoolable implementation
		
		[Inject]
		public IObjectPool<PlatformStitch> objectPool {get;set;}
		
		public bool isPooled { get; set; }
		
		public void PrepareForPool(){
		}
		
		public void PrepareForReuse(){
		}
		
		public void RecycleSelf(){
			objectPool.PoolReusable(this);
		}
		
		#endregion
	}
}
