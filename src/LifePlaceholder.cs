using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes a life from its pool.
    /// </summary>
    public class LifePlaceholder : Placeholder
    {
        protected override Transform getActualObject()
        {
            return injectionBinder.GetInstance<IObjectPool<Life>>().GetReusable().transform;
        }
    }
}
