/*
 * Attaches a System.Type to a serialized field through Unity's PropertyAttribute.
 */
using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class BitMaskAttribute : PropertyAttribute
{
    public System.Type propType;

    public BitMaskAttribute(System.Type aType) {
        propType = aType;
    }
}
}
