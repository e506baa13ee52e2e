/*
 * Declares two configuration types, ADHOC and PRODUCTION, as plain enum values.
 */
namespace net.fendenor.mobile.evliya
{
	public enum ConfigurationType
	{
		ADHOC,
		PRODUCTION
	}
}
