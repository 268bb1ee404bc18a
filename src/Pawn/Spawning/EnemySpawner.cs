/*
 * Stores the wave data the level passes in: one call sets the side mission's spawner set-up and
 * sub-wave sizes, another the mode modifiers, spawn-rate factor and horde and elite flags. Each
 * call overwrites only its own fields, so they can come in either order.
 */
using System;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Spawning
{
    /// <summary>
    /// Keeps the enemy waves' set-up that the level and its modes give.
    /// </summary>
    public class EnemySpawner : MonoBehaviour
    {
        public EnemySpawnerSetup setup;
        public int subWaveStartAmount;
        public int subWaveIncreaseAmount;

        public ModifierDictionary gamemodeModifiers;
        /// <summary>
        /// Stays at 1 until the mode data is injected, so a spawner that never gets it keeps a
        /// factor of 1.
        /// </summary>
        public float spawnRateModifier = 1f;
        public bool hordeMode;
        public bool eliteMode;

        public void InjectDataForSideMission(EnemySpawnerSetup setup, int subWaveStartAmount, int subWaveIncreaseAmount)
        {
            this.setup = setup;
            this.subWaveStartAmount = subWaveStartAmount;
            this.subWaveIncreaseAmount = subWaveIncreaseAmount;
        }

        public void InjectDataForGamemodes(ModifierDictionary modifiers, float spawnRateModifier, bool hordeMode, bool eliteMode)
        {
            gamemodeModifiers = modifiers;
            this.spawnRateModifier = spawnRateModifier;
            this.hordeMode = hordeMode;
            this.eliteMode = eliteMode;
        }
    }

    /// <summary>
    /// Four configs: normal waves and boss waves, each with an elite-mode variant.
    /// </summary>
    [Serializable]
    public class EnemySpawnerSetup
    {
        public SpawnerConfig spawnerConfig;
        public SpawnerConfig spawnerConfigBossWave;
        public SpawnerConfig spawnerConfigEliteMode;
        public SpawnerConfig spawnerConfigBossWaveEliteMode;
    }
}
