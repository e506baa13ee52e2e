using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes a platform from its pool, as wide as this placeholder's box.
    /// </summary>
    public class PlatformPlaceholder : Placeholder
    {
        protected override Transform getActualObject()
        {
            Platform platform = injectionBinder.GetInstance<IObjectPool<Platform>>().GetReusable();
            // The platform's look depends on its height in the slice, so it is placed first.
            platform.transform.SetParent(transform.parent);
            platform.transform.position = transform.position;
            platform.UpdateSprite(GetComponent<BoxCollider2D>().size);
            return platform.transform;
        }
    }
}
