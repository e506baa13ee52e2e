/*
 * Base obstacle view that holds its injected binder and a Type, which the pooled level subclasses
 * use to pick the pool they return to.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class Obstacle : View
    {
        // ---------------------------------------------------------------------
        // Injections
        // ---------------------------------------------------------------------

        [Inject]
        public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

        // ---------------------------------------------------------------------
        // Public parameters
        // ---------------------------------------------------------------------

        public Obstacle.Type type;

        // ---------------------------------------------------------------------
        // Enums
        // ---------------------------------------------------------------------

        // Do not change these values
        public enum Type
        {
            /// <summary>
            /// The values are single bits (1, 2, 4), so they can be combined bitwise; for example,
            /// LONG | SLIDABLE is 6, which matches no named member.
            /// </summary>
            SHORT = 0x01,
            LONG = 0x02,
            SLIDABLE = 0x04
        }
    }
}
