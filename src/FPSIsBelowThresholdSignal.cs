namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal when a fps value is lower than desired fps value.
 */
public class FPSIsBelowThresholdSignal : strange.extensions.signal.impl.Signal<float>
{
}
}
