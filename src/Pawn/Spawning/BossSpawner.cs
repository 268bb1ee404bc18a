/*
 * Stores what the level hands to the boss spawner: the side mission's four prefab pools,
 * minibosses and end bosses each with an elite-mode variant, through one call, and the mode
 * modifiers and horde and elite flags through another. The two calls are independent, and each
 * overwrites only its own fields.
 */
using System;
using System.Collections.Generic;
using Pawn.Enemies;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Spawning
{
    /// <summary>
    /// Keeps the boss pools and the mode data that the level gives.
    /// </summary>
    public class BossSpawner : MonoBehaviour
    {
        public BossSpawnerMainSetup setup;

        public ModifierDictionary gamemodeModifiers;
        public bool hordeMode;
        public bool eliteMode;

        /// <summary>
        /// Keeps the reference to the set-up object, so later changes to its pools show here too.
        /// </summary>
        public void InjectDataForSideMission(BossSpawnerMainSetup setup)
        {
            this.setup = setup;
        }

        public void InjectDataForGamemodes(ModifierDictionary modifiers, bool hordeMode, bool eliteMode)
        {
            gamemodeModifiers = modifiers;
            this.hordeMode = hordeMode;
            this.eliteMode = eliteMode;
        }
    }

    [Serializable]
    public class BossSpawnerMainSetup
    {
        public List<AttackingEnemy> minibossPrefabPool = new List<AttackingEnemy>();
        public List<AttackingEnemy> minibossPrefabPoolEliteMode = new List<AttackingEnemy>();
        public List<AttackingEnemy> endbossPrefabPool = new List<AttackingEnemy>();
        public List<AttackingEnemy> endbossPrefabPoolEliteMode = new List<AttackingEnemy>();
    }
}
