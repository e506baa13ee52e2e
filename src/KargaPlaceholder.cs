using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Marks where a crow crosses the slice: it sends the crow's height, and the crow comes from its
    /// pool after the warning.
    /// </summary>
    public class KargaPlaceholder : Placeholder
    {
        protected override Transform getActualObject()
        {
            injectionBinder.GetInstance<SpawnKargaSignal>().Dispatch(transform.position.y);
            return null;
        }
    }
}
