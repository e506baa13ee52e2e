/*
 * An enemy that fires rockets. ThrowRocket takes a rocket from the injected pool, moves it to the
 * exit point, and launches it with zero force along with this enemy's weapon collider. It also
 * plays a clip if UI sound may play. Recycling returns the enemy to the Istanbul prefab set's
 * professor pool.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class Professor : Enemy
    {
        [Inject] public IObjectPool<Rocket> rocketPool { get; set; }
        [Inject] public LevelPrefabContainer levelPrefabContainer { get; set; }

        public AudioClip rocketBlowClip;

        public Transform rocketExitPoint;
        private Collider2D _myWeaponCollider;

        protected override void Awake()
        {
            base.Awake();
            _myWeaponCollider = GetComponentInChildren<WeaponTarget>().collider2D as BoxCollider2D;
            // With zero delay, the attack is scheduled as soon as the enemy becomes visible.
            _attackDelay = 0.0f;
        }

        void ThrowRocket()
        {
            Rocket instance = rocketPool.GetReusable();
            instance.transform.position = rocketExitPoint.position;
            instance.OnThrow(_myWeaponCollider, 0.0f);
            if(UISoundManager.canPlayAudio)
                audio.PlayOneShot(rocketBlowClip);
        }

        public override void RecycleSelf()
        {
            levelPrefabContainer.istanbulPrefab.professorPool.PoolReusable(this);
        }
    }
}
