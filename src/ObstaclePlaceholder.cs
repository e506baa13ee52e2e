/*
 * Takes an obstacle of obstacleType from the current level's pools. It checks the containers in
 * the same order as the enemy placeholder: Egypt, then Nil, then Istanbul.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Takes an obstacle of its type from the current level's pools.
    /// </summary>
    public class ObstaclePlaceholder : Placeholder
    {
        public Obstacle.Type obstacleType = Obstacle.Type.SHORT;

        protected override Transform getActualObject()
        {
            LevelPrefabContainer container = injectionBinder.GetInstance<LevelPrefabContainer>();
            if (container.egyptPrefabs != null)
            {
                // Each level's obstaclePool is indexed by the obstacle type, so each type draws
                // from its own pool.
                return container.egyptPrefabs.obstaclePool[obstacleType].GetReusable().transform;
            }
            if (container.nilPrefabs != null)
            {
                return container.nilPrefabs.obstaclePool[obstacleType].GetReusable().transform;
            }
            // Istanbul is used only when both the Egypt and Nil prefabs are null.
            return container.istanbulPrefab.obstaclePool[obstacleType].GetReusable().transform;
        }
    }
}
