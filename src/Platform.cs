/*
 * Stretchable three-part platform. UpdateSprite sizes the middle section to the requested width,
 * places the two caps beside it, widens the collider, and skins all three parts with textures for
 * the level of the next platform. Texture packs for four levels are loaded from Resources once, by
 * the first platform to wake, into a static map shared by every instance. Ground and floating
 * platforms are told apart by local height and get different texture sets and collider offsets.
 * Instances come from an injected pool and return to it.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.context.impl;
using UnityEngine;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    public class Platform : View, IPoolable
    {
        public static int count = 0;

        public Transform leftSection;
        public Transform midSection;
        public Transform rightSection;

        private BoxCollider2D _boxCollider;
        private SpriteRenderer _spriteRenderer;

        /// <summary>
        /// Shared by all instances and never cleared; LoadTextures fills it only while it is empty.
        /// </summary>
        private static Dictionary<Level, PlatformTextures> _texturesForLevel = new Dictionary<Level, PlatformTextures>();

        // Injections

        [Inject]
        public IObjectPool<Platform> objectPool { get; set; }

        /// <summary>
        /// Looked up from the first context on each access, which throws if that context is not an
        /// MVCSContext.
        /// </summary>
        public IInjectionBinder injectionBinder { get { return (Context.firstContext as MVCSContext).injectionBinder; }}


        // ---------------------------------------------------------------------
        // Unity Lifecycle methods
        // ---------------------------------------------------------------------

        protected override void Awake()
        {
            base.Awake();

            _boxCollider = GetComponent<BoxCollider2D>();

            // The empty check keeps loading to once per run; a second LoadTextures would throw on
            // the duplicate keys passed to Add.
            if (_texturesForLevel.Count == 0)
                LoadTextures();
        }


        public void UpdateSprite(Vector2 scale)
        {
            float leftWidth = leftSection.localScale.x;
            float rightWidth = rightSection.localScale.x;
            // Fixed world width of one tile of the middle texture, used to set its tiling so the
            // texture repeats over the stretched width.
            float midWidth = 2.56f;

            // Cap widths come from their x scales, and only scale.x is used. Example: scale.x 6
            // with 0.5-wide caps gives a middle of 5, tiled 5 / 2.56 ≈ 1.95 times, caps centred at
            // ∓2.74 and a collider 6.6 wide.
            float midSectionScaledWidth = scale.x - (leftWidth + rightWidth);
            float textureScaleX = midSectionScaledWidth / midWidth;

            midSection.renderer.material.mainTextureScale = new Vector2(textureScaleX, 0.99f);
            midSection.localScale = new Vector3(midSectionScaledWidth, midSection.localScale.y, 1.0f);

            // The caps overlap the middle by 0.01 to hide seams. Each cap is offset by its own
            // width.
            leftSection.localPosition = new Vector3(-(midSectionScaledWidth / 2) - (leftWidth / 2) + 0.01f, 0.0f, 0.0f);
            midSection.localPosition = Vector3.zero;
            rightSection.localPosition = new Vector3((midSectionScaledWidth / 2) + (rightWidth / 2) - 0.01f, 0.0f, 0.0f);

            _boxCollider.size = new Vector2(scale.x + 0.6f, _boxCollider.size.y);

            // Any level outside the four loaded ones falls back to Egypt, because indexing a
            // missing key would throw KeyNotFoundException.
            Level nextPlatformLevel = injectionBinder.GetInstance <GameProgressData>().nextPlatformLevel;
            if (nextPlatformLevel != Level.EGYPT && 
                nextPlatformLevel != Level.ISTANBUL && 
                nextPlatformLevel != Level.NIL &&
                nextPlatformLevel != Level.ISTANBUL_SUBURB)
            {
                nextPlatformLevel = Level.EGYPT;
            }
            PlatformTextures platformTextures = _texturesForLevel[nextPlatformLevel];

            // The check runs before the shift below, so the 0.6 threshold applies to the height
            // the platform had on entry; the 0.27 drop is applied again on every call.
            if (isGroundPlatform)
            {
                SetPlatformTexturesWithArray(platformTextures.groundPlatformTextures);

                //move the base of the grounds a little above floor 
                transform.position -= new Vector3(0, 0.27f, 0f);

                //add a little spacing between the platform texture and collider
                _boxCollider.center = new Vector2(0f, -0.28f);
            }
            else
            {
                SetPlatformTexturesWithArray(platformTextures.floatingPlatformTextures);
                // Floating platforms get a deeper collider offset than ground ones (-0.55 against
                // -0.28).
                _boxCollider.center = new Vector2(0f, -0.55f);
            }
        }

        private void SetPlatformTexturesWithArray(Texture[] texturesArray)
        {
            // Index order 0, 1, 2 matches the order in LoadPlatformPack; an array shorter than 3
            // throws.
            leftSection.renderer.material.mainTexture = texturesArray[0];
            midSection.renderer.material.mainTexture = texturesArray[1];
            rightSection.renderer.material.mainTexture = texturesArray[2];
        }

        private void LoadTextures()
        {
            // The constructor takes floating textures first, so the pack without a suffix becomes
            // the floating set and the _alt pack becomes the ground set.
            _texturesForLevel.Add(Level.ISTANBUL, new PlatformTextures(LoadPlatformPack("Istanbul", string.Empty), LoadPlatformPack("Istanbul", "_alt")));
            _texturesForLevel.Add(Level.EGYPT, new PlatformTextures(LoadPlatformPack("Egypt", string.Empty), LoadPlatformPack("Egypt", "_alt")));
            _texturesForLevel.Add(Level.NIL, new PlatformTextures(LoadPlatformPack("Nil", string.Empty), LoadPlatformPack("Nil", "_alt")));
            _texturesForLevel.Add(Level.ISTANBUL_SUBURB, new PlatformTextures(LoadPlatformPack("IstanbulSuburb", string.Empty), LoadPlatformPack("IstanbulSuburb", "_alt")));
        }

        private Texture[] LoadPlatformPack(string cityPathString, string positionString)
        {
            Texture [] returnValue = new Texture[3];

            // Resources.Load returns null for a missing path, and as gives null for a non-texture,
            // so either leaves a null slot instead of failing here.
            returnValue [0] = Resources.Load("Platforms/" + cityPathString + "/p_sol" + positionString) as Texture;
            returnValue [1] = Resources.Load("Platforms/" + cityPathString + "/p_orta" + positionString) as Texture;
            returnValue [2] = Resources.Load("Platforms/" + cityPathString + "/p_sag" + positionString) as Texture;

            return returnValue;
        }

        /// <summary>
        /// Uses the same level fallback as UpdateSprite and returns the middle texture of the
        /// ground or floating set.
        /// </summary>
        public Texture TextureForStitching()
        {
            Level nextPlatformLevel = injectionBinder.GetInstance <GameProgressData>().nextPlatformLevel;
            if (nextPlatformLevel != Level.EGYPT && 
                nextPlatformLevel != Level.ISTANBUL && 
                nextPlatformLevel != Level.NIL &&
                nextPlatformLevel != Level.ISTANBUL_SUBURB)
            {
                nextPlatformLevel = Level.EGYPT;
            }
            PlatformTextures platformTextures = _texturesForLevel[nextPlatformLevel];

            return isGroundPlatform ? platformTextures.groundPlatformTextures[1] : platformTextures.floatingPlatformTextures[1];
        }

        public bool isGroundPlatform
        {
            // A local y under 0.6 counts as ground; for example, 0.5 is ground and 0.6 is
            // floating.
            get { return transform.localPosition.y < 0.6f; }
        }

        private enum PlatformPosition
        {
            GROUND = 0, FLOATING = 1
        }

        private class PlatformTextures
        {
            public Texture[] floatingPlatformTextures;
            public Texture[] groundPlatformTextures;

            public PlatformTextures(Texture[] floatingTextures, Texture[] groundTextures)
            {
                floatingPlatformTextures = floatingTextures;
                groundPlatformTextures = groundTextures;
            }
        }


        #region IPoolable implementation

        public bool isPooled { get; set; }

        public void PrepareForPool()
        {
        }

        public void PrepareForReuse()
        {
            // Resets state a previous use may have changed, so a reused platform starts as a
            // trigger with both caps visible.
            collider2D.isTrigger = true;
            leftSection.renderer.enabled = true;
            rightSection.renderer.enabled = true;
        }

        public void RecycleSelf()
        {
            objectPool.PoolReusable(this);
        }

        #endregion
    }
}
