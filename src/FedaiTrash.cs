/*
 * An enemy that throws trash cans. ThrowTrashCan takes a can from the injected pool, places it at
 * the exit point, and launches it with the configured force, passing this enemy's own weapon
 * collider. Recycling returns the enemy to the Istanbul prefab set's trash pool.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class FedaiTrash : Enemy
    {
        [Inject] public IObjectPool<TrashCan> trashCanPool {get;set;}
        [Inject] public LevelPrefabContainer levelPrefabContainer { get; set; }

        public Transform trashCanExitPoint;
        private Collider2D _myWeaponCollider;

        public float trashCanThrowForce = 400.0f;

        protected override void Awake()
        {
            base.Awake();
            _myWeaponCollider = GetComponentInChildren<WeaponTarget>().collider2D as BoxCollider2D;
            // This short delay replaces the base 1.05 seconds, so the attack comes almost as soon
            // as the enemy appears, and higher player speed shortens it further.
            _attackDelay = 0.1f;
        }

        void ThrowTrashCan()
        {
            TrashCan instance = trashCanPool.GetReusable();
            instance.transform.position = trashCanExitPoint.position;
            // Passing its own weapon collider alongside the force gives the can the thrower's
            // collider.
            instance.OnThrow(_myWeaponCollider, trashCanThrowForce);
        }

        public override void RecycleSelf()
        {
            levelPrefabContainer.istanbulPrefab.fedaiTrashPool.PoolReusable(this);
        }


    }
}
