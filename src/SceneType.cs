/*
 * Lists the menu, game and tutorial scenes, plus an unknown value.
 */
namespace net.fendenor.mobile.evliya
{
	public enum SceneType
	{
		MenuScene,
		GameScene,
		TutorialScene,
		UnknownScene
	}
}
