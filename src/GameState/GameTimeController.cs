/*
 * Holds a level's timing values in public fields, filled by two InjectData overloads: one sets the
 * wave interval, subwave increase, boss spacing and start-miniboss flag, the other only gameTime.
 */
using UnityEngine;

namespace GameState
{
    /// <summary>
    /// Keeps the level's timings: its win time and the wave timings a side mission gives.
    /// </summary>
    public class GameTimeController : MonoBehaviour
    {
        public float gameTime;
        public float nextWaveInterval;
        public float increaseSubwaveInterval;
        public float timeBetweenBossSpawns;
        public bool spawnMinibossOnStart;

        public void InjectData(float nextWaveInterval, float increaseSubwaveInterval, float timeBetweenBossSpawns, bool spawnMinibossOnStart)
        {
            this.nextWaveInterval = nextWaveInterval;
            this.increaseSubwaveInterval = increaseSubwaveInterval;
            this.timeBetweenBossSpawns = timeBetweenBossSpawns;
            this.spawnMinibossOnStart = spawnMinibossOnStart;
        }

        /// <summary>
        /// Touches no wave field, so either overload may be called first.
        /// </summary>
        public void InjectData(float gameTime)
        {
            this.gameTime = gameTime;
        }
    }
}
