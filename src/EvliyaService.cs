namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Base of the long-lived services that every context binds; the flag keeps PostConstruct from
	/// running again when another context injects the same instance.
	/// </summary>
	public abstract class EvliyaService
	{
		protected bool didPostConstructed;
	}
}
