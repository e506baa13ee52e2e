/*
 * A marker component with no behaviour. ShootBehaviour finds it among its children and uses its
 * position as the axe spawn point.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class ShootPoint : MonoBehaviour
    {
    }
}
