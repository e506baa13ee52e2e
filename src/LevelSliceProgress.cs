/*
 * Collects counts for one LevelSlice while the player is inside it: lives lost with positions,
 * potion uses, booster pickups with positions, and whether an ad was requested. GameProgressData
 * creates one on each slice entry and feeds it from signals. toJSONDictionary turns it into a map,
 * converting each Vector2 with its toJSONDictionary extension.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// describes the information that will be sent 
    /// to the back-end/analytics services on LevelSlice state. 
    /// </summary>
    public class LevelSliceProgress
    {
        public LevelSlice levelSlice
        {
            get;
            private set;
        }

        public int levelSliceID
        {
            // Needs a non-null levelSlice, or reading this throws.
            get { return this.levelSlice.ID; }
        }

        public int livesLost
        {
            get;
            private set;
        }

        public List<Vector2> livesLostCoordinates
        {
            get;
            private set;
        }

        public int immortalityPotionUseCount
        {
            get;
            private set;
        }

        public int boosterCollectCount
        {
            get;
            private set;
        }

        public List<Vector2> boostersCollected
        {
            get;
            private set;
        }

        public int adRequestStatus
        {
            get;
            private set;
        }

        public LevelSliceProgress(LevelSlice levelSlice)
        {
            this.levelSlice = levelSlice;

            this.livesLostCoordinates = new List<Vector2>();
            this.boostersCollected = new List<Vector2>();
        }

        /// <summary>
        /// Adds count but stores one position per call, so a call with 2 gives two lives lost and
        /// one coordinate.
        /// </summary>
        public void LivesLost(int count, Vector2 localPosition)
        {
            this.livesLost += count;
            this.livesLostCoordinates.Add(localPosition);
        }

        public void ImmortailityPotionUsed()
        {
            this.immortalityPotionUseCount ++;
        }

        public void BoosterCollected(Vector2 localPosition)
        {
            this.boosterCollectCount ++;
            this.boostersCollected.Add(localPosition);
        }

        /// <summary>
        /// Stays 0 until an ad is requested. Repeated requests leave it at 1.
        /// </summary>
        public void AdRequested()
        {
            this.adRequestStatus = 1;
        }

        public Dictionary<string, object> toJSONDictionary()
        {
            List<System.Collections.IDictionary> liveLostCoordinates = new List<System.Collections.IDictionary>();

            foreach (Vector2 position in this.livesLostCoordinates) {
                liveLostCoordinates.Add(position.toJSONDictionary());
            }

            List<System.Collections.IDictionary> boosterCoodinates = new List<System.Collections.IDictionary>();

            foreach (Vector2 position in this.boostersCollected) {
                boosterCoodinates.Add(position.toJSONDictionary());
            }

            // The position lists go under life_lost_reason_id and booster_id_get. The ad flag is
            // reported as 0 or 1.
            Dictionary<string, object> json = new Dictionary<string, object> {
                { "pattern_id", this.levelSliceID },
                { "number_of_life_lost", this.livesLost },
                { "life_lost_reason_id", liveLostCoordinates },
                { "number_of_immortality_used", this.immortalityPotionUseCount },
                { "number_of_booster_get", this.boosterCollectCount },
				{ "adrequest", this.adRequestStatus },
                { "booster_id_get", boosterCoodinates }
            };

            return json;
        }
    }
}
