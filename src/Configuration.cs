/*
 * Declares three configuration levels, LOW, MEDIUM and HIGH, as plain enum values.
 */
namespace net.fendenor.mobile.evliya
{
	public enum Configuration
	{
		LOW,
		MEDIUM,
		HIGH
	}
}
