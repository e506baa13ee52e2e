/*
 * Builds, once at construction, a map from achievement group names to sprites made from textures
 * in Resources, and hands them out by group with a fallback sprite. Each entry repeats the same
 * steps: load a Texture2D by path, wrap the whole texture in a sprite with a bottom-left pivot at
 * 100 pixels per unit, and store it under the enum value's ToString name. GetAchievementIcon turns
 * the group into the same string key, so lookups match only while the enum names and these keys
 * agree.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class ObjectiveIconLoader
    {
        /// <summary>
        /// Keyed by Achievement.Group names rather than the enum itself; fifteen groups are
        /// registered in the constructor.
        /// </summary>
        private Dictionary<string, Sprite> iconDictionary;
        /// <summary>
        /// Returned for any group without a usable entry; built from the same texture path as
        /// COLLECT_GOLD but as a separate Sprite object.
        /// </summary>
        private Sprite unknownSprite;

        public ObjectiveIconLoader()
        {
            iconDictionary = new Dictionary<string, Sprite>();

            // Resources.Load returns null for a missing path, and the as cast yields null for an
            // asset that is not a texture; either way the width access on the next line throws, so
            // every path here must exist as a texture.
            Texture2D objectiveTexture = Resources.Load("Objectives/iconGorev-GuclendiriciKullanma") as Texture2D;
            // The rect covers the full texture, Vector2.zero puts the pivot at the bottom-left
            // corner and 100 is pixels per unit, so a 200x100 texture becomes a 2x1 unit sprite.
            Sprite objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0,0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            // Dictionary.Add throws on a duplicate key, so each group can be registered only once.
            iconDictionary.Add(Achievement.Group.USE_BOOSTER.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-Kosma") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.RUN.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-EngeldenKayma") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.SLIDE_BELOW_OBSTACLE.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-EngeldenAtlama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.JUMP_OVER_OBSTACLE.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-Kayma") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.SLIDE.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-Ziplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.JUMP.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-DusmanUzerindenZiplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.JUMP_OVER_ENEMY.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-EngeldenCiftZiplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.DOUBLE_JUMP_OVER_OBSTACLE.ToString(), objectiveSprite);

            // DOUBLE_JUMP gets its own texture path, separate from the one JUMP uses.
            objectiveTexture = Resources.Load("Objectives/iconGorev-Ziplama2") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.DOUBLE_JUMP.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-OlumsuzlukIksiri") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.USE_POTION.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-GuclendiriciToplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.COLLECT_BOOSTER.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-AltinToplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.COLLECT_GOLD.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-PuanToplama") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.SCORE_POINTS.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-KargadanKacma") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.ESCAPE_CROW.ToString(), objectiveSprite);

            objectiveTexture = Resources.Load("Objectives/iconGorev-DusmanEtkisizlestirme") as Texture2D;
            objectiveSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);

            iconDictionary.Add(Achievement.Group.NEUTRALIZE_ENEMY.ToString(), objectiveSprite);

            // Reloads the COLLECT_GOLD texture path to build the fallback sprite.
            objectiveTexture = Resources.Load("Objectives/iconGorev-AltinToplama") as Texture2D;

            unknownSprite = Sprite.Create(objectiveTexture, new Rect(0, 0, objectiveTexture.width, objectiveTexture.height), Vector2.zero, 100);
        }

        /// <summary>
        /// Returns the icon for a group, falling back to the shared sprite when the group has no
        /// entry or the stored entry is null.
        /// </summary>
        public Sprite GetAchievementIcon(Achievement.Group achievementGroup)
        {
            string groupKey = achievementGroup.ToString();
            Sprite achievemntIcon;
            // TryGetValue leaves the out value null when the key is absent, which routes to the
            // fallback below.
            iconDictionary.TryGetValue(groupKey, out achievemntIcon);

            if(achievemntIcon != null)
            {
                return achievemntIcon;
            }

            return unknownSprite;
        }
    }
}
