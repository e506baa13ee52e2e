/*
 * Base physics view for a 2D character. Each FixedUpdate refreshes the grounded flag with an
 * overlap circle at groundCheck against the ground layers. It also adds the custom gravity vector
 * as a force scaled by the body's mass.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    [RequireComponentNicely(typeof (Rigidbody2D))]
    public class Character : EvliyaBaseView
    {
        public Transform groundCheck;

        [SerializeField] protected LayerMask _groundLayer;
        private bool _isGrounded = true;

        public float groundedRadius = 0.2f;

        protected bool isGravityEnabled = true;

        [HideInInspector] public Vector3 gravity = Vector3.zero;

        public bool isGrounded
        {
            get
            {
                return _isGrounded;
            }
        }

        protected virtual void FixedUpdate()
        {
            // Without a groundCheck, isGrounded keeps its last value, which starts out true.
            if (groundCheck)
            {
                _isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, _groundLayer);
            }

            if (isGravityEnabled)
            {
                // Multiplying by mass makes gravity act as the same acceleration whatever the
                // body's mass.
                rigidbody2D.AddForce(gravity*rigidbody2D.mass);
            }
        }
    }
}
