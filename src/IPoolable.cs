namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// A MonoBehaviour that an ObjectPool can hand out and take back.
	/// </summary>
	public interface IPoolable
	{
		bool isPooled { get; set; }
		void PrepareForPool();
		void PrepareForReuse();
		void RecycleSelf();
	}
}
