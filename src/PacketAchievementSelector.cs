/*
 * Picks random achievements for one level and one timed flag. It filters the full list, removes
 * excluded entries, groups the rest by group identifier, and then draws one achievement from each
 * of several distinct groups. It returns null when there are too few candidates or too few groups.
 * Otherwise the result holds exactly the requested count.
 */
using System.Collections.Generic;
using System.Linq;

namespace net.fendenor.mobile.evliya
{
    public class PacketAchievementSelector
    {
        private List<Achievement> _allAvailableAchievements;

        /// <summary>
        /// Achievements listed here are never chosen. Fill the list before calling
        /// SelectUniqueRandomAchievements.
        /// </summary>
        public List<Achievement> exludedAchievements = new List<Achievement>();

        public PacketAchievementSelector(List<Achievement> availableAchievements)
        {
            _allAvailableAchievements = availableAchievements;
        }

        public List<Achievement> SelectUniqueRandomAchievements(int level, bool isTimed, int achievementCount)
        {
            List<Achievement> filtered = FilterForLevel(_allAvailableAchievements, level);
            filtered = FilterForTimeLimitation(filtered, isTimed);

            // Building a set also drops repeated entries of the same achievement before the count
            // check.
            HashSet<Achievement> candidates = new HashSet<Achievement>(filtered);
            candidates.ExceptWith(exludedAchievements);
            if (candidates.Count < achievementCount)
                return null;

            // Only one achievement may be picked from each group
            Dictionary<string, List<Achievement>> groups = GroupAchievements(candidates);
            // Example: five candidates spread over two groups cannot give three picks, so null is
            // returned.
            if (groups.Keys.Count < achievementCount)
                return null;

            List<string> remainingGroupKeys = groups.Keys.ToList();
            List<Achievement> selected = new List<Achievement>();
            System.Random random = new System.Random();
            for (int i = 0; i < achievementCount; i++)
            {
                string groupKey = remainingGroupKeys[random.Next(0, remainingGroupKeys.Count)];
                List<Achievement> group = groups[groupKey];
                selected.Add(group[random.Next(0, group.Count)]);
                // Removing the used key means no two picks share a group. Within a group, each
                // member is equally likely.
                remainingGroupKeys.Remove(groupKey);
            }
            return selected;
        }

        List<Achievement> FilterForLevel(List<Achievement> achievements, int level)
        {
            return achievements.FindAll(x => x.level == level);
        }

        List<Achievement> FilterForTimeLimitation(List<Achievement> achievements, bool isLimited)
        {
            return achievements.FindAll(x => x.isTimed == isLimited);
        }

        Dictionary<string, List<Achievement>> GroupAchievements(IEnumerable<Achievement> achievements)
        {
            Dictionary<string, List<Achievement>> groups = new Dictionary<string, List<Achievement>>();
            foreach (Achievement achievement in achievements)
            {
                // A group's list is created the first time its identifier appears.
                if (!groups.ContainsKey(achievement.groupIdentifier))
                    groups.Add(achievement.groupIdentifier, new List<Achievement>());

                groups[achievement.groupIdentifier].Add(achievement);
            }
            return groups;
        }
    }
}
