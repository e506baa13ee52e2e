/*
 * Lists the two social services, Facebook and Google Plus, by name.
 */
namespace net.fendenor.mobile.evliya
{
	public enum SocialServiceType
	{
		FACEBOOK,
		GOOGLEPLUS
	}
}
