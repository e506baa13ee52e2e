using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Lets pools be injected by type, and by slice ID as the binding name.
	/// </summary>
	public interface IObjectPool<T> where T : MonoBehaviour, IPoolable
	{
		int maxPoolSize { get; }
		T GetReusable();
		void PoolReusable(T reusable);
		void DestoryPool();
	}
}
