/*
 * Shield attached to the player. Activate and Deactivate switch all of its direct child objects on
 * or off and record the result in isActive. It listens to StateChangedSignal from Awake until
 * OnDestroy. During SLIDE it sits 1.1187 units lower, and for any other state it returns to its
 * parent's origin.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class Shield : View
    {
        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        public bool isActive { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            isActive = false;
            stateChangedSignal.AddListener(OnStateChange);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            stateChangedSignal.RemoveListener(OnStateChange);
        }

        private void OnStateChange(State newState)
        {
            if (newState.type == State.StateType.SLIDE)
            {
                transform.localPosition = new Vector3(0.0f, -1.1187f, 0.0f);
            }
            else
            {
                transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// The shield's own object stays as it is; only its direct children are toggled.
        /// </summary>
        public void Activate()
        {
            foreach (Transform childTransform in transform)
            {
                childTransform.gameObject.SetActive(true);
            }
            isActive = true;
        }

        public void Deactivate()
        {
            foreach (Transform childTransform in transform)
            {
                childTransform.gameObject.SetActive(false);
            }
            isActive = false;
        }

    }
}
