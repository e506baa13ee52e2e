/*
 * TUTORIAL makes EvliyaContext bind tutorial slice pools and TutorialLevelSliceCommand.
 */
namespace net.fendenor.mobile.evliya
{
	public enum GameType
	{
		GAME,
		TUTORIAL
	}
}
