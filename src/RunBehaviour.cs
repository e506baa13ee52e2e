/*
 * Drives the player's horizontal motion through the Rigidbody2D while running is switched on.
 * StartRunning and StopRunning toggle the flag. FixedUpdate applies runSpeed each physics step.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    [RequireComponentNicely(typeof (Rigidbody2D))]
    public class RunBehaviour : EvliyaBaseView
    {
        private bool _isRunning;

        public float runSpeed = 10;

        public bool isRunning
        {
            get { return _isRunning; }
        }

        void FixedUpdate()
        {
            if (_isRunning)
            {
                // Only x is overwritten. Keeping the current y leaves gravity and jump impulses
                // working while the run speed is held steady.
                rigidbody2D.velocity = new Vector2(runSpeed, rigidbody2D.velocity.y);
            }
        }

        public void StartRunning()
        {
            _isRunning = true;
        }

        public void StopRunning()
        {
            _isRunning = false;
            // Stopping also clears vertical motion, so the body halts at once instead of coasting.
            rigidbody2D.velocity = Vector2.zero;
        }
    }
}
