/*
 * Senses the player's contacts with the world through a BoxCollider2D trigger. Based on the other
 * collider's tag, it raises the OnHitObstacle, OnHitEnemy or OnHitKarga event. The collider starts
 * disabled and is switched on through StartInteracting, which checks isEnabled. On every
 * StateChangedSignal, the box is reshaped: it is recentred for Fly, lowered and flattened for
 * Slide, and restored to its starting shape for every other state.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class WorldInteractor : View
    {
        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        /// <summary>
        /// Reflects whether the trigger collider is currently switched on.
        /// </summary>
        public bool isInteracting
        {
            get { return collider2D.enabled; }
        }

        /// <summary>
        /// Gates only StartInteracting. Setting it to false does not turn off a collider that is
        /// already enabled.
        /// </summary>
        public bool isEnabled = true;

        private BoxCollider2D _boxCollider;
        private Vector2 _initialBoxColliderCenter;
        private Vector2 _initialBoxColliderSize;

        public delegate void OnHitObstacleHandler(Obstacle obstacle);

        public event OnHitObstacleHandler OnHitObstacle;

        public delegate void OnHitEnemyHandler(Enemy enemy);

        public event OnHitEnemyHandler OnHitEnemy;

        public delegate void OnHitKargaHandler(Transform karga);

        public event OnHitKargaHandler OnHitKarga;

        protected override void Awake()
        {
            base.Awake();
            // Contacts are disabled from the start until StartInteracting is called.
            StopInteracting();
            stateChangedSignal.AddListener(OnStateChange);
            // The cast with `as` yields null if the attached collider is not a BoxCollider2D. The
            // following lines need a box.
            _boxCollider = collider2D as BoxCollider2D;
            // The starting centre and size are stored so that OnStateChange can restore them after
            // a slide or flight.
            _initialBoxColliderCenter = _boxCollider.center;
            _initialBoxColliderSize = _boxCollider.size;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            stateChangedSignal.RemoveListener(OnStateChange);
        }

        public void StartInteracting()
        {
            if (isEnabled)
                collider2D.enabled = true;
        }

        public void StopInteracting()
        {
            collider2D.enabled = false;
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Only the first matching tag fires, and at most one event is raised per contact. The
            // GetComponent result is passed on even when it is null.
            if (collider.CompareTag("Obstacle"))
            {
                Obstacle obstacle = collider.GetComponent<Obstacle>();

                if (OnHitObstacle != null)
                {
                    OnHitObstacle(obstacle);
                }
            }
            else if (collider.CompareTag("Enemy"))
            {
                Enemy enemy = collider.GetComponent<Enemy>();

                if (OnHitEnemy != null)
                {
                    OnHitEnemy(enemy);
                }
            }
            else if (collider.CompareTag("Karga"))
            {
                // Some Karga colliders sit on a child object without the component. In that case,
                // the parent transform is used as the Karga's transform.
                Karga karga = collider.GetComponent<Karga>();
                Transform kargaTransform = null;
                if (karga == null)
                {
                    kargaTransform = collider.transform.parent;
                }
                else
                {
                    kargaTransform = karga.transform;
                }

                if (OnHitKarga != null)
                {
                    OnHitKarga(kargaTransform);
                }
            }
        }

        private void OnStateChange(State newState)
        {
            if (newState.type == State.StateType.FLY)
            {
                // Only the vertical centre moves, to 0. The size is left as it is.
                _boxCollider.center = new Vector2(_boxCollider.center.x, 0);
            }
            else if (newState.type == State.StateType.SLIDE)
            {
                // Moves the box down and shortens it to 0.87 high to match the sliding pose.
                _boxCollider.center = new Vector2(_boxCollider.center.x, -0.66f);
                _boxCollider.size = new Vector2(_boxCollider.size.x, 0.87f);
            }
            else
            {
                // Every other state, such as Run, Jump or Die, gets back the shape captured in
                // Awake.
                _boxCollider.center = _initialBoxColliderCenter;
                _boxCollider.size = _initialBoxColliderSize;
            }
        }
    }
}
