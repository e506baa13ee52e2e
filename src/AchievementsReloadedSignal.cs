/*
 * Declares a StrangeIoC signal type with no payload, bound by its type.
 */
namespace net.fendenor.mobile.evliya
{
public class AchievementsReloadedSignal : strange.extensions.signal.impl.Signal
{
}
}
