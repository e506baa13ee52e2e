/*
 * Selectable that raises its OnFire event when the pointer goes down rather than on release, and
 * only while interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace net.fendenor.mobile.evliya
{
public class CustomButton : Selectable
{
    public delegate void OnFireHandler();

    public event OnFireHandler OnFire;

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            base.OnPointerDown(eventData);
            // Runs after the base press handling, so the Selectable's visual state updates first.
            OnFire();
        }
    }

}
}
