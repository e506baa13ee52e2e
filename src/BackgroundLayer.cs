/*
 * Base class for scrolling background pieces. Each subclass carries a layer tag, picks up the
 * SpriteRenderer on its own object in Awake, and must restyle itself when the level's assets
 * change. Services are looked up from the first MVCS context's injection binder on every access
 * rather than injected, which is how gameProgressData is reached. UnloadSprite clears the sprite
 * but keeps the renderer.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.impl;

namespace net.fendenor.mobile.evliya
{
    public abstract class BackgroundLayer : View
    {
        /// <summary>
        /// Tag that the generators compare against to decide whether this layer's entry into the
        /// camera should spawn something.
        /// </summary>
        public LayerType layerType;

        protected SpriteRenderer _spriteRenderer;

        // ---------------------------------------------------------------------
        // Var
        // ---------------------------------------------------------------------

        public GameProgressData gameProgressData { get { return injectionBinder.GetInstance <GameProgressData>(); }}
        protected strange.extensions.injector.api.IInjectionBinder injectionBinder {
            get {
                // The first context is cast with as, so if it is not an MVCSContext this yields
                // null and reading injectionBinder throws NullReferenceException.
                return (Context.firstContext as MVCSContext).injectionBinder;
            }
        }
        protected override void Awake()
        {
            base.Awake();

            // Null when the object has no SpriteRenderer; UnloadSprite checks for that, but
            // subclasses that write _spriteRenderer.sprite assume it exists.
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void UnloadSprite()
        {
            if (_spriteRenderer != null)
            {
                _spriteRenderer.sprite = null;
            }
        }

        /// <summary>
        /// Each subclass reads its own sprites from newAssets; the Egypt slices do nothing when it
        /// is not an EgyptAssets.
        /// </summary>
        public abstract void OnLevelChange(LevelAssets newAssets);

        // ---------------------------------------------------------------------
        // Enums
        // ---------------------------------------------------------------------

        public enum LayerType
        {
            // Istanbul
            ISTANBUL_HOUSE = 0,
            /// <summary>
            /// Members after ISTANBUL_HOUSE take consecutive values (MOSQUE is 1, HILL is 2 and so
            /// on), so inserting a member renumbers every later one, down to ISTANBUL_BIG_HOUSE at
            /// the end.
            /// </summary>
            ISTANBUL_MOSQUE,
            ISTANBUL_HILL,
            ISTANBUL_SILHOUETTE,
            ISTANBUL_CLOUD,

            // Egypt
            EGYPT_PYRMAID ,
            EGYPT_SANDHILL,
            EGYPT_GRASS,
            EGYPT_COLUMN,
            EGYPT_STATUE,
            EGYPT_FOREST,
            EGYPT_TREE,
            EGYPT_FOG,

            SUN,
            SKY,
            SHIP,

            // Nil
            NIL_MOUNTAIN,
            NIL_FOREST_FRONT,
            NIL_FOREST_BACK,
            NIL_TREES,
            NIL_SEA,

            // Istanbul - suburb
            ISTANBUL_BIG_HOUSE,
        }

    }
}
