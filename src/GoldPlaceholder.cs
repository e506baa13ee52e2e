using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes a gold coin from its pool.
    /// </summary>
    public class GoldPlaceholder : Placeholder
    {
        protected override Transform getActualObject()
        {
            return injectionBinder.GetInstance<IObjectPool<Gold>>().GetReusable().transform;
        }
    }
}
