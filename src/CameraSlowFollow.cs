/*
 * Moves the camera after a target each LateUpdate with a fixed offset, following vertical motion
 * only once the target climbs above a height worked out at Start, and copies the result to
 * PositionSyncronizer objects. Awake sizes the horizontal offset from the screen aspect and snaps
 * to the target; Start raycasts down to the ground platform to fix the resting camera height and
 * the climb threshold. PlayDeathAnimation runs a coroutine that pushes the camera forward and then
 * back, with the exit triggers disabled meanwhile.
 */
using UnityEngine;
using System.Collections;

namespace net.fendenor.mobile.evliya
{
    public class CameraSlowFollow : MonoBehaviour
    {

        [System.Serializable]
        public class DeathAnimInfo
        {
            public float forwardSpeed = 50f;
            public float backwardsSpeed = 50f;
        }

        public Transform target;
        public float xOffsetAsPercentage;
        public float yOffset = 1.3f;
        public float zOffset = -10f;

        private Vector3 _offset = Vector3.zero;

        public DeathAnimInfo deathAnimationSetting;
        public LayerMask groundLayer;

        public PositionSyncronizer[] syncPositions;

        public BoxCollider2D[] cameraExitTriggers;

        private float _trackingStartPlayerPosY;
        private Vector3 _previousTargetPosition;
        public bool trackingEnabled = true;
        private float _regularTrackingPosY;

        void Awake()
        {
            float aspect = (float)Screen.width / (float)Screen.height;
            // Width is aspect times 8, e.g. 16:9 gives about 14.2 units, so an xOffsetAsPercentage
            // of 25 shifts the camera about 3.56 units.
            float orthographicWidth = aspect * 8f;

            _offset = new Vector3(orthographicWidth * xOffsetAsPercentage / 100f, yOffset, zOffset);

            transform.position = target.position + _offset;

            // Seeds the previous position so the first frame's vertical delta is measured from the
            // real start rather than from the origin.
            _previousTargetPosition = target.position;
        }

        // Use this for initialization
        void Start()
        {
            CalculateTrackingPositions();
        }

        void LateUpdate()
        {
            if(!trackingEnabled)
            {
                return;
            }

            if(!target)
            {
                Debug.LogWarning("Target for camera is not set!");
                return;
            }

            Vector3 newPos = target.transform.position;
            newPos += _offset;

            // Above the threshold the camera moves by the target's per-frame rise or fall, keeping
            // whatever gap it had when crossing; below it, the height is pinned to the resting
            // value.
            if(target.position.y > _trackingStartPlayerPosY)
            {
                float currentPosY = transform.position.y;
                float diff = target.position.y - _previousTargetPosition.y;

                newPos.y = currentPosY + diff;
            }
            else
            {
                newPos.y = _regularTrackingPosY;
            }
            
            transform.position = newPos;

            _previousTargetPosition = target.position;

            // Synchronizers receive the final position, after the vertical handling above.
            foreach(PositionSyncronizer syncron in syncPositions)
            {
                syncron.SyncPosition(transform.position);
            }
        }

        public void PlayDeathAnimation(float startSpeed)
        {
            StartCoroutine(DeathAnim(startSpeed));
        }

        IEnumerator DeathAnim(float startSpeed)
        {
            float speed = startSpeed;

            // Exit triggers are switched off so they report no exits during the sweep, and are
            // switched back on at the end.
            foreach(BoxCollider2D collider in cameraExitTriggers)
            {
                collider.enabled = false;
            }

            // Speed falls by forwardSpeed per second, so a start speed of 25 with the default 50
            // lasts about half a second and covers about 6.25 units.
            while(speed > 0)
            {
                transform.position += new Vector3(speed, 0, 0) * Time.deltaTime;

                speed -= deathAnimationSetting.forwardSpeed * Time.deltaTime;

                yield return null;
            }

            // Speed then climbs back to startSpeed while moving left; LateUpdate sets position
            // from the target whenever trackingEnabled is true, so these moves only show while
            // tracking is off.
            while (speed < startSpeed)
            {
                transform.position -= new Vector3(speed, 0, 0) * Time.deltaTime;

                speed += deathAnimationSetting.backwardsSpeed * Time.deltaTime;

                yield return null;
            }

            foreach (BoxCollider2D collider in cameraExitTriggers)
            {
                collider.enabled = true;
            }
        }

        /// <summary>
        /// Uses the sprite's bounds height rather than a collider, and needs a Hero with a
        /// SpriteRenderer on the target.
        /// </summary>
        float HeroColliderHeight()
        {
            Hero hero = target.GetComponent<Hero>();
            SpriteRenderer heroSprite = hero.GetComponent<SpriteRenderer>();

            return heroSprite.sprite.bounds.size.y;
        }

        BoxCollider2D GetGroundPlatform()
        {
            // Casts 20 units straight down from the target against groundLayer only; a hit that is
            // not a BoxCollider2D comes back as null from the cast below.
            RaycastHit2D hit = Physics2D.Raycast(target.position, -Vector2.up, 20, groundLayer);

            if(hit.collider == null)
            {
                return null;
            }

            return hit.collider as BoxCollider2D;
        }

        void CalculateTrackingPositions()
        {
            BoxCollider2D groundPlatform = GetGroundPlatform();

            // If no ground is found both heights stay 0, so any target above y 0 switches to delta
            // tracking and otherwise the camera sits at y 0.
            if(groundPlatform != null)
            {
                float platformHeight = groundPlatform.size.y;
                float playerHeight = HeroColliderHeight();

                // Resting height is platform center plus half its height, plus half the hero, plus
                // yOffset; a platform at y 0 of size 1, a hero 2 tall and yOffset 1.3 give 0 + 0.5
                // + 1 + 1.3 = 2.8.
                _regularTrackingPosY = groundPlatform.transform.position.y + platformHeight / 2f + playerHeight / 2f + _offset.y;
                // Threshold adds orthographicSize and takes off half the hero; with
                // orthographicSize 5 that is 2.8 + 5 - 1 = 6.8.
                _trackingStartPlayerPosY = _regularTrackingPosY + GetComponent<Camera>().orthographicSize - playerHeight / 2f;
            }
        }
    }
}
