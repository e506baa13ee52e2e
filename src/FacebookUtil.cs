namespace net.fendenor.mobile.evliya
{
	public static class FacebookUtil
	{
		/// <summary>
		/// Opens the app request dialog that invites the player's friends.
		/// </summary>
		public static void InviteFacebookFrineds(string title, string message) {
			Facebook.FB.AppRequest(message, title);
		}
	}
}
