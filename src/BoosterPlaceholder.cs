/*
 * Spawns, with a set chance, a booster picked at random from the types enabled in an inspector bit
 * mask, and takes it from the injected object pool for that type. Awake turns the mask into an
 * array of single-flag values. getActualObject then rolls the chance, picks from that array and
 * passes the pick to GetPooledObjectForType.
 */
using UnityEngine;
using System;

namespace net.fendenor.mobile.evliya
{
    using System.Collections.Generic;
    using System.Linq;

    [ExecuteInEditMode]
    public class BoosterPlaceholder : Placeholder
    {

        /// <summary>
        /// Percent chance from 0 to 100 that a booster is produced; at 100 every roll passes, since
        /// the float roll never exceeds 100.
        /// </summary>
        [Range(0, 100)]
        public float probability = 100;
        private BoosterType _previousType;

        [BitMask (typeof(BoosterType))]
        public BoosterType boosterType = BoosterType.MAGNET;
        //added mask in order to limit the selection of props

        public enum BoosterType
        {
            /// <summary>
            /// Each value is one bit, starting at 1 &lt;&lt; 0 with none skipped, which
            /// UpdateSelectableTypes relies on when it tests bits 0 to count-1.
            /// </summary>
            MAGNET = 1 << 0,
            DOUBLE_SCORE = 1 << 1,
            SHIELD = 1 << 2,
            GOLDEN_AXE = 1 << 3,
            WINGO = 1 << 4
        }

        private BoosterType[] _selectableTypes;

        protected override void Awake()
        {
            base.Awake();
            UpdateSelectableTypes();
        }

        protected override Transform getActualObject()
        {
            float random_value = UnityEngine.Random.Range(0F, 100F);
            if (random_value <= probability) {
                // The int overload of Random.Range excludes its upper bound, so the index stays
                // inside the array.
                BoosterType selectedBoosterType = _selectableTypes[UnityEngine.Random.Range(0, _selectableTypes.Length)];
                return GetPooledObjectForType (selectedBoosterType);
            }
            else {
                return null;
            }
        }

        Transform GetPooledObjectForType (BoosterType type)
        {
            switch (type)
            {
                case BoosterType.MAGNET:
                    return injectionBinder.GetInstance<IObjectPool<MagnetBooster>>().GetReusable().transform;
                case BoosterType.DOUBLE_SCORE:
                    return injectionBinder.GetInstance<IObjectPool<DoubleScoreBooster>>().GetReusable().transform;
                case BoosterType.SHIELD:
                    return injectionBinder.GetInstance<IObjectPool<ShieldBooster>>().GetReusable().transform;
                case BoosterType.GOLDEN_AXE:
                    return injectionBinder.GetInstance<IObjectPool<GoldenAxeBooster>>().GetReusable().transform;
                case BoosterType.WINGO:
                    return injectionBinder.GetInstance<IObjectPool<Wingo>>().GetReusable().transform;
            }
            // Reached for a value that matches no single case, such as a combined mask.
            return null;
        }

        void UpdateSelectableTypes() {
            List<BoosterType> tempTypes = new List<BoosterType>();
            // Runs once per enum name, five times, testing bit i; a mask of MAGNET | SHIELD (1 | 4
            // = 5) yields [MAGNET, SHIELD].
            for(int i = 0; i < Enum.GetNames(typeof(BoosterType)).Length; i++)
            {
                if((boosterType & (BoosterType)(1 << i)) != 0)
                {
                    tempTypes.Add((BoosterType)(1 << i));
                }
            }
            _selectableTypes = tempTypes.ToArray();
        }
    }
}
