/*
 * Lists the two resources, gold and potion, that a payment names.
 */
namespace net.fendenor.mobile.evliya
{
	public enum PaymentResource
	{
		GOLD,
		POTION
	}
}
