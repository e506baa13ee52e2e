/*
 * Names five levels, from EGYPT through BONUS, as plain enum values.
 */
namespace net.fendenor.mobile.evliya
{
	public enum Level
	{
		EGYPT,
		NIL,
		ISTANBUL,
		ISTANBUL_SUBURB,
		BONUS
	}
}
