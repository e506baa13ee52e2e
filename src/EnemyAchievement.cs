/*
 * Counts kills of one enemy type within a set of levels. PopulateWithJSON reads the unit, the list
 * of level names under posts, and the action. While active, each kill signal adds one when three
 * things hold: the action is KILL, the enemy type matches, and the kill's level is one of the
 * posts.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    public class EnemyAchievement : Achievement
    {
        [Inject] public PlayerDidKillEnemySignal playerDidKillEnemySignal { get; set; }
        public Enemy.Type type { get; protected set; }
        public List<Level> posts { get; protected set; }

        public override void PopulateWithJSON(SimpleJSON.JSONNode achNode)
        {
            base.PopulateWithJSON(achNode);

            if (achNode["unit"].Value.Equals("punching"))
                type = Enemy.Type.PUNCHING;
            else if (achNode["unit"].Value.Equals("throwing"))
                type = Enemy.Type.THROWING;
            else if (achNode["unit"].Value.Equals("shooting"))
                type = Enemy.Type.SHOOTING;
            else if (achNode["unit"].Value.Equals("karga"))
                type = Enemy.Type.KARGA;

            posts = new List<Level>();
            // Each posts entry is turned into a Level. An empty posts list means no kill ever
            // counts.
            foreach (SimpleJSON.JSONNode node in achNode["posts"].Childs)
            {
                posts.Add(GetLevelFromString(node.Value));
            }

            // Only kill is recognised. Any other action string leaves action at its earlier value.
            if (achNode["action"].Value.Equals("kill"))
                action = Achievement.Action.KILL;
        }

        public Action action { get; protected set; }

        public override void SetActive(bool isActive)
        {
            base.SetActive(isActive);
            if (isActive)
            {
                playerDidKillEnemySignal.AddListener(OnKillEnemy);
            }
            else
            {
                playerDidKillEnemySignal.RemoveListener(OnKillEnemy);
            }
        }

        ~EnemyAchievement()
        {
            playerDidKillEnemySignal.RemoveListener(OnKillEnemy);
        }

        void OnKillEnemy(Enemy.Type enemyType, Level level)
        {
            // Example: with unit karga and posts egypt and nil, a karga killed in NIL counts and
            // one killed in ISTANBUL does not.
            if (action == Action.KILL && type == enemyType && posts.Contains(level))
            {
                IncreaseCount(1);
            }
        }

        /// <summary>
        /// Maps a level name to a Level. Any name not listed falls back to EGYPT, so a misspelt
        /// post silently counts as EGYPT.
        /// </summary>
        Level GetLevelFromString(string value)
        {
            if (value.Equals("egypt"))
                return Level.EGYPT;
            if (value.Equals("istanbul"))
                return Level.ISTANBUL;
            if (value.Equals("nil"))
                return Level.NIL;
            if (value.Equals("istanbul_suburb"))
                return Level.ISTANBUL_SUBURB;

            return Level.EGYPT;
        }
    }
}
