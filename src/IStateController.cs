/*
 * Exposes the current and previous hero State. EvliyaContext binds EvliyaStateController to this
 * interface.
 */
namespace net.fendenor.mobile.evliya
{
	public interface IStateController
	{
		State currentState { get; }
		State previousState { get; }
	}
}
