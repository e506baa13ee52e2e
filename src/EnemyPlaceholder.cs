/*
 * Turns the enemyType flags into an array of candidate kinds once, in Awake. Each time an object
 * is needed, it picks one candidate at random. It then takes an instance from the pools of the
 * level that the LevelPrefabContainer currently holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes an enemy of one of the chosen kinds from the current level's pools.
    /// </summary>
    public class EnemyPlaceholder : Placeholder
    {
        /// <summary>
        /// Several enemy kinds can be combined here as bit flags.
        /// </summary>
        [BitMask(typeof(Enemy.Type))]
        public Enemy.Type enemyType = Enemy.Type.PUNCHING;

        private Enemy.Type[] _selectableTypes;

        protected override void Awake()
        {
            base.Awake();
            List<Enemy.Type> types = new List<Enemy.Type>();
            foreach (Enemy.Type type in Enum.GetValues(typeof(Enemy.Type)))
            {
                // An enum member is kept only if its bit is set in enemyType. KARGA is always left
                // out, and a member whose value is zero can never pass the test.
                if ((enemyType & type) != 0 && type != Enemy.Type.KARGA)
                {
                    types.Add(type);
                }
            }
            _selectableTypes = types.ToArray();
        }

        protected override Transform getActualObject()
        {
            // The integer Random.Range excludes its upper bound. With PUNCHING and THROWING
            // selected, the index is 0 or 1, each equally likely.
            Enemy.Type type = _selectableTypes[UnityEngine.Random.Range(0, _selectableTypes.Length)];
            LevelPrefabContainer container = injectionBinder.GetInstance<LevelPrefabContainer>();
            // Egypt prefabs win over Nil, and Istanbul is used only when both of those are null.
            if (container.egyptPrefabs != null)
            {
                EgyptPrefabs prefabs = container.egyptPrefabs;
                // PUNCHING maps to fedaiPool and THROWING maps to yerliPool. Any other selected
                // kind falls through to vezirPool.
                return type == Enemy.Type.PUNCHING ? prefabs.fedaiPool.GetReusable().transform
                    : type == Enemy.Type.THROWING ? prefabs.yerliPool.GetReusable().transform
                    : prefabs.vezirPool.GetReusable().transform;
            }
            if (container.nilPrefabs != null)
            {
                NilPrefabs prefabs = container.nilPrefabs;
                return type == Enemy.Type.PUNCHING ? prefabs.fedaiPool.GetReusable().transform
                    : type == Enemy.Type.THROWING ? prefabs.yerliPool.GetReusable().transform
                    : prefabs.vezirPool.GetReusable().transform;
            }
            IstanbulPrefabs istanbul = container.istanbulPrefab;
            // Istanbul has its own mapping: THROWING takes fedaiTrashPool, and any kind other than
            // PUNCHING or THROWING takes professorPool.
            return type == Enemy.Type.PUNCHING ? istanbul.fedaiPool.GetReusable().transform
                : type == Enemy.Type.THROWING ? istanbul.fedaiTrashPool.GetReusable().transform
                : istanbul.professorPool.GetReusable().transform;
        }
    }
}
