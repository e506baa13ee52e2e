/*
 * An enemy that plays a punch clip when UI sound may play. On recycling it returns to the Istanbul
 * prefab set's fedai pool.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class IstanbulFedai : Enemy
    {
        [Inject] public LevelPrefabContainer levelPrefabContainer { get; set; }
      
        public AudioClip punchClip;

        public void PlayPunchClip()
        {
            if (UISoundManager.canPlayAudio)
                audio.PlayOneShot(punchClip);
        }

        public override void RecycleSelf()
        {
            levelPrefabContainer.istanbulPrefab.fedaiPool.PoolReusable(this);
        }
    }
}
