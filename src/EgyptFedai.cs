/*
 * An enemy that plays a sword clip when UI sound may play. On recycling, it returns itself to the
 * fedai pool of whichever level prefab set is present.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class EgyptFedai : Enemy
    {
        [Inject] public LevelPrefabContainer levelPrefabContainer { get; set; }

        public AudioClip swordClip;

        public void PlaySwordClip()
        {
            if (UISoundManager.canPlayAudio)
                audio.PlayOneShot(swordClip);
        }

        public override void RecycleSelf()
        {
            // Egypt prefabs are checked first. If neither set exists, the enemy is not pooled.
            if (levelPrefabContainer.egyptPrefabs != null)
                levelPrefabContainer.egyptPrefabs.fedaiPool.PoolReusable(this);
            else if (levelPrefabContainer.nilPrefabs != null)
                levelPrefabContainer.nilPrefabs.fedaiPool.PoolReusable(this);
        }
    }
}
