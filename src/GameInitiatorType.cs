/*
 * Names the two screens a game can start from: MainScreen and IntroScreen.
 */
namespace net.fendenor.mobile.evliya
{
	public enum GameInitiatorType
	{
		MainScreen,
		IntroScreen
	}
}
