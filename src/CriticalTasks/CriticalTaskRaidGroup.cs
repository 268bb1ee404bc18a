/*
 * Holds a group of objective enemies at fixed places around the group and reports how much of
 * their combined health has been removed. On enable, each enemy's starting local position is moved
 * to a nearby point supplied by the spawn point provider, stored as an offset from the group.
 * Every frame the enemies are pinned back to those offsets, and the damage ratio is published as
 * task progress.
 */
using Pawn.Effects;
using Pawn.Spawning.Components;
using Pawn.Stats;
using System.Linq;
using UnityEngine;

namespace Missions.CriticalTasks
{
    public class CriticalTaskRaidGroup : MonoBehaviour
    {
        [SerializeField] private CriticalTaskObjectiveEnemy[] enemies;
        private Vector3[] enemyOffsets;
        [SerializeField] private SpawnPointProvider spawnPointProvider;

        /// <summary>
        /// When nothing is assigned in the inspector, the enemies are collected from children on
        /// first access and kept.
        /// </summary>
        private CriticalTaskObjectiveEnemy[] Enemies
        {
            get
            {
                if(enemies.Length == 0)
                {
                    enemies = GetComponentsInChildren<CriticalTaskObjectiveEnemy>();
                }
                return enemies;
            }
        }
        private int EnemyAmount => Enemies.Length;        

        private void OnEnable()
        {
            // Reading EnemyAmount goes through Enemies, which fills the enemies field before the
            // loop indexes it directly.
            enemyOffsets = new Vector3[EnemyAmount];
            for(int i = 0; i < EnemyAmount; i++)
            {
                enemyOffsets[i] = enemies[i].transform.localPosition;
            }
            for(int i = 0; i < EnemyAmount; i++)
            {
                var currentEnemyPosition = transform.position + enemyOffsets[i];
                // The recorded start position is turned into world space so the provider can pick
                // a spawn point near it.
                Vector3 possibleSpawnPosition = spawnPointProvider.GetSpawnPointAroundPosition(currentEnemyPosition);
                enemyOffsets[i] = possibleSpawnPosition - transform.position;
            }
            KeepEnemiesInPlace();
        }

        private void Update()
        {
            float currentHealth = 0;
            float maxHealth = 0;
            for(int i = 0; i < EnemyAmount; i++)
            {
                // Negative health is counted as zero, so overkill does not push progress past 1.
                currentHealth += Mathf.Max(Enemies[i].GetResourceValue(ResourceName.Health), 0);
                maxHealth += Enemies[i].MaxHealth;
            }
            // Example: two enemies with 100 max health at 50 and -10 give 50 of 200, so progress
            // is 1 − 0.25 = 0.75.
            CriticalTaskMessageBus.InvokeCriticalTaskTick(1 - (currentHealth / maxHealth));
            KeepEnemiesInPlace();
        }

        public void ApplyModifiersToEnemies(ModifierDictionary modifiers)
        {
            foreach(var enemy in Enemies)
            {
                // Every enemy gets the same supplied modifiers, plus a fresh empty dictionary and
                // drop-rate object each.
                enemy.InjectDependenciesForEnemy(new ModifierDictionary(), modifiers, new Pawn.Spawning.WaveExtraXpDropRates());
            }
        }

        private void KeepEnemiesInPlace()
        {
            // Reapplying the stored offsets each frame cancels any displacement, keeping enemies
            // where they were placed.
            for(int i = 0; i < Enemies.Length; i++)
            {
                if(Enemies[i].transform.localPosition != enemyOffsets[i])
                {
                    Enemies[i].transform.localPosition = enemyOffsets[i];
                }
            }
        }
    }
}
