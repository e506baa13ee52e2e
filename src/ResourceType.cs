/*
 * Lists two resource kinds, gold and potion, in mixed-case names.
 */
namespace net.fendenor.mobile.evliya
{
	public enum ResourceType
	{
		Gold,
		Potion
	}
}
