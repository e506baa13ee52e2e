/*
 * An enemy that fires arrows. ThrowArrow takes an arrow from the injected pool, places it at the
 * exit point, and launches it with zero force along with this enemy's weapon collider. It also
 * plays a clip when UI sound may play. Recycling returns the enemy to the vezir pool of whichever
 * level prefab set exists.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class Vezir : Enemy
    {
        [Inject] public IObjectPool<Arrow> arrowPool { get; set; }
        [Inject] public LevelPrefabContainer levelPrefabContainer { get; set; }

        public AudioClip arrowBlowClip;

        public Transform arrowExitPoint;
        private Collider2D _myWeaponCollider;

        protected override void Awake()
        {
            base.Awake();
            _myWeaponCollider = GetComponentInChildren<WeaponTarget>().collider2D as BoxCollider2D;
            // With zero delay, Enemy starts the attack the moment it becomes visible.
            _attackDelay = 0.0f;
        }

        void ThrowArrow()
        {
            Arrow instance = arrowPool.GetReusable();
            instance.transform.position = arrowExitPoint.position;
            instance.OnThrow(_myWeaponCollider, 0.0f);
            if(UISoundManager.canPlayAudio)
                audio.PlayOneShot(arrowBlowClip);
        }

        public override void RecycleSelf()
        {
            // Egypt prefabs take priority. With neither set present, the enemy is left unpooled.
            if (levelPrefabContainer.egyptPrefabs != null)
                levelPrefabContainer.egyptPrefabs.vezirPool.PoolReusable(this);
            else if (levelPrefabContainer.nilPrefabs != null)
                levelPrefabContainer.nilPrefabs.vezirPool.PoolReusable(this);
        }
    }


}
