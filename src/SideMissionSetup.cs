/*
 * Authoring asset for one side mission variant. It holds rewards and texts, the timings and wave
 * sizes injected into the game time controller and enemy spawner, and the enemy and boss spawner
 * setups. The legacy fields hold older per-asset spawner configs and boss pools. An Inspector
 * context menu command copies them into enemySetup and bossSetup.
 */
using System.Collections.Generic;
using Pawn.Enemies;
using Pawn.Spawning;
using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    [CreateAssetMenu(menuName = "Pellevia/SideMissions/SideMissionSetup", fileName = "SideMissionSetup_", order = 0)]
    public class SideMissionSetup : ScriptableObject
    {
        [SerializeField]
        public int id;

        [SerializeField] 
        public LocalizedString target;

        [SerializeField]
        public LocalizedString description;

        [SerializeField]
        public Sprite icon;

        [SerializeField]
        public int currencyReward = 2000;

        [Header("Game Time Controller")]
        [SerializeField]
        [Range(0.0f, 60f)]
        public int gameTime;

        [SerializeField]
        [Range(15f, 180f)]
        public float nextWaveInterval = 60f;

        [SerializeField]
        [Range(1f, 300f)]
        public float timeBetweenBossSpawns = 150f;

        [SerializeField]
        [Range(1f, 300f)]
        public float increaseSubwaveInterval = 300f;

        /// <summary>
        /// Passed to the enemy spawner together with subWaveIncreaseAmount when a side mission
        /// level loads.
        /// </summary>
        [SerializeField]
        [Min(1)]
        public int subWaveStartAmount;

        [SerializeField]
        public int subWaveIncreaseAmount;

        [Space(5)]
        [SerializeField]
        public bool spawnMinibossOnStart;

        /// <summary>
        /// When set, GamemodeController adds one draft to those it opens at start.
        /// </summary>
        [SerializeField]
        public bool openDraftOnStart;

        [Header("Enemy Spawner")]
        [SerializeField]
        public EnemySpawnerSetup enemySetup = new EnemySpawnerSetup();

        [Header("Boss Spawner")]
        [Space(10)]
        [SerializeField]
        public BossSpawnerMainSetup bossSetup = new BossSpawnerMainSetup();

        [SerializeField]
        public List<AttackingEnemy> minibossPrefabPool = new List<AttackingEnemy>();

        [SerializeField]
        public List<AttackingEnemy> endbossPrefabPool = new List<AttackingEnemy>();

        [Space(10)]
        [SerializeField]
        public List<AttackingEnemy> minibossPrefabPoolEliteMode = new List<AttackingEnemy>();

        [SerializeField]
        public List<AttackingEnemy> endbossPrefabPoolEliteMode = new List<AttackingEnemy>();

        [Space(20)]
        [Header("Legacy")]
        [SerializeField]
        public SpawnerConfig spawnerConfig;

        [SerializeField]
        public SpawnerConfig spawnerConfigBossWave;

        [Space(5)]
        [SerializeField]
        public SpawnerConfig spawnerConfigEliteMode;

        [SerializeField]
        public SpawnerConfig spawnerConfigBossWaveEliteMode;



        [ContextMenu("Fetch Old Values")]
        private void FetchOldValues()
        {
            enemySetup.spawnerConfig = spawnerConfig;
            enemySetup.spawnerConfigBossWave = spawnerConfigBossWave;
            enemySetup.spawnerConfigEliteMode = spawnerConfigEliteMode;
            enemySetup.spawnerConfigBossWaveEliteMode = spawnerConfigBossWaveEliteMode;

            bossSetup.minibossPrefabPool = new List<AttackingEnemy>(minibossPrefabPool);
            bossSetup.minibossPrefabPoolEliteMode = new List<AttackingEnemy>(minibossPrefabPoolEliteMode);
            bossSetup.endbossPrefabPool = new List<AttackingEnemy>(endbossPrefabPool);
            bossSetup.endbossPrefabPoolEliteMode = new List<AttackingEnemy>(endbossPrefabPoolEliteMode);
        }
    }
}
