/*
 * Pooled level segment identified by ID. Recycling returns it to the pool bound under that ID in
 * the injection binder, while slices with an ID of 0 or below are destroyed instead.
 * ExecuteInEditMode makes its Unity callbacks run in the editor too.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya 
{
	[ExecuteInEditMode]
	public class LevelSlice : View, IPoolable
	{
		public int ID;
		public Level level;

		[Range(0,5)]
		public int difficulty;

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		#region IPoolable implementation

		public bool isPooled { get; set; }

		public virtual void PrepareForPool()
		{
		}

		public virtual void PrepareForReuse()
		{
		}

		public virtual void RecycleSelf()
		{	
			// The ID doubles as the binding name, so each positive ID needs a matching named pool
			// binding, otherwise the lookup fails.
			if (ID > 0) {
				IObjectPool<LevelSlice> pool = injectionBinder.GetInstance <IObjectPool<LevelSlice>> (ID);
				pool.PoolReusable (this);
			} else {
				Destroy(gameObject);
			}
		}

		#endregion
	}
}
