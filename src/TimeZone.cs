/*
 * Lists three times of day: day, sunset and night.
 */
namespace net.fendenor.mobile.evliya
{
	public enum TimeZone
	{
		DAY,
		SUNSET,
		NIGHT
	}
}
