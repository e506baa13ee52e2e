/*
 * Lists the four directions a swipe can be classified into.
 */
namespace net.fendenor.mobile.evliya
{
	public enum SwipeDirection
	{
		Up,
		Down,
		Left,
		Right
	}
}
