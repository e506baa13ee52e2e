/*
 * On Awake, disables screen sleep, builds the menu context for this view, then reports an app open
 * through a new AdXService.
 */
using UnityEngine;


namespace net.fendenor.mobile.evliya {
    public class EvliyaMenuRoot : strange.extensions.context.impl.ContextView {
        private void Awake() {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            context = new EvliyaMenuContext(this);


            AdXService adXService = new AdXService();
            adXService.ReportAppOpen();
        }
    }
}
