/*
 * Relays a weapon hit to OnHit subscribers; with no subscribers, the hit is ignored.
 */
using UnityEngine;


namespace net.fendenor.mobile.evliya
{
    public class WeaponTarget : MonoBehaviour
    {

        public delegate void OnHitAction(Weapon weapon);

        public event OnHitAction OnHit;

        public void OnHitByWeapon(Weapon weapon)
        {
            if (OnHit != null)
            {
                OnHit(weapon);
            }
        }

    }
}
