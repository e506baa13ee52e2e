using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes a platform from its pool, as wide as this placeholder's box.
    /// </summary>
    public class PlatformPlaceholder : Placeholder
    {
        /// <summary>
        /// The platform is placed here, not by the base: its look depends on its height in the slice,
        /// and the look may lower it, which a later placement would undo.
        /// </summary>
        protected override Transform getActualObject()
        {
            Platform platform = injectionBinder.GetInstance<IObjectPool<Platform>>().GetReusable();
            platform.transform.SetParent(transform.parent);
            platform.transform.position = transform.position;
            platform.UpdateSprite(GetComponent<BoxCollider2D>().size);
            return null;
        }
    }
}
