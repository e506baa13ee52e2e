/*
 * An Enemy that throws pooled Testi objects from testiExitPoint and hands itself back to the yerli
 * pool of whichever level prefab set is loaded. Awake caches its weapon collider, which is passed
 * to each thrown Testi, and sets the inherited attack delay to zero.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class Yerli : Enemy
    {
        public Transform testiExitPoint;

        private Collider2D _myWeaponCollider;

        public float testiThrowForce = 400f;

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

        [Inject]
        public IObjectPool<Testi> testiPool { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // The as-cast gives null if the WeaponTarget child's collider is not a BoxCollider2D.
            _myWeaponCollider = GetComponentInChildren<WeaponTarget>().collider2D as BoxCollider2D;
            _attackDelay = 0;
        }
        
        private void ThrowTesti()
        {
            Testi testi = testiPool.GetReusable();
            testi.transform.position = testiExitPoint.position;
            // Each Testi gets this enemy's weapon collider along with the throw force.
            testi.OnThrow(_myWeaponCollider, testiThrowForce);
        }

        public override void RecycleSelf()
        {
            // The egypt set is checked first. If neither set is loaded, nothing takes the enemy
            // back.
            if (levelPrefabContainer.egyptPrefabs != null)
            {
                levelPrefabContainer.egyptPrefabs.yerliPool.PoolReusable(this);
            }
            else if (levelPrefabContainer.nilPrefabs != null)
            {
                levelPrefabContainer.nilPrefabs.yerliPool.PoolReusable(this);
            }
        }
    }
}
