/*
 * Task asset whose spawned object is a raid group and whose reward is an effect wiping all
 * enemies.
 */
using Pawn.Effects.CommandPattern;
using Pawn.Effects.ConcreteEffects;
using UnityEngine;

namespace Missions.CriticalTasks
{
    [CreateAssetMenu(fileName = "CT_Raid", menuName = "Pellevia/Critical Tasks/Critical Task: Raid", order = 0)]
    public class CriticalTaskRaid : CriticalTask
    {
        [SerializeField] private CriticalTaskRaidGroup objectiveEnemy;
        public override GameObject Prefab => objectiveEnemy.gameObject;

        /// <summary>
        /// A new effect instance is created on every read.
        /// </summary>
        public override Effect RewardBuff => new WipeAllEnemiesInstantEffect();
    }
}
