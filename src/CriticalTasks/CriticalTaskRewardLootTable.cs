/*
 * Rolls rewards for a finished critical task: how many abilities to grant, which abilities, and a
 * currency amount. The ability count comes from a weighted table of the values 1 to 5, plus a luck
 * bonus, and the abilities themselves are chosen by the ability holder.
 */
using Pawn.Effects.Abilities;
using Pawn.Player;
using Pawn.Stats;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Missions.CriticalTasks
{
    [CreateAssetMenu(fileName = "CriticalTaskRewardLootTable", menuName = "Pellevia/Critical Tasks/Reward Loot Table", order = 1)]
    public class CriticalTaskRewardLootTable : ScriptableObject
    {
        /// <summary>
        /// Relative weight for rolling one ability; the five weights need not sum to 100, since
        /// each simply adds that many entries to the table.
        /// </summary>
        [Range(0, 100)]
        [SerializeField] private int probability_1 = 50;
        [Range(0, 100)]
        [SerializeField] private int probability_2 = 33;
        [Range(0, 100)]
        [SerializeField] private int probability_3 = 12;
        [Range(0, 100)]
        [SerializeField] private int probability_4 = 4;
        [Range(0, 100)]
        [SerializeField] private int probability_5 = 1;

        [SerializeField, Min(1)] private int minCurrencyAmount = 100;
        [SerializeField, Min(1)] private int maxCurrencyAmount = 1000;

        [SerializeField] private AbilityHolder abilityHolder;

        private int GetRandomRewardAmount()
        {
            // Each weight becomes that many copies of its amount, so a uniform pick follows the
            // weights; the defaults total 100, giving one ability 50% of the time. At least one
            // weight must be above zero, since an empty table has no entry to index.
            var probabilityTable = new List<int>();
            probabilityTable.AddRange(Enumerable.Repeat(1, probability_1));
            probabilityTable.AddRange(Enumerable.Repeat(2, probability_2));
            probabilityTable.AddRange(Enumerable.Repeat(3, probability_3));
            probabilityTable.AddRange(Enumerable.Repeat(4, probability_4));
            probabilityTable.AddRange(Enumerable.Repeat(5, probability_5));
            var rolledAmount = probabilityTable[Random.Range(0, probabilityTable.Count)];
            // The bonus applies when the player's luck stat is at least a uniform roll in 0 to 1,
            // so a luck of 0.25 succeeds about a quarter of the time.
            var luckBonus = Player.player.StatContainer.GetStatValue(StatName.PlayerLuck) >= Random.value ? 1 : 0;
            // The clamp keeps a roll of 5 plus a bonus at 5.
            return Mathf.Clamp(rolledAmount + luckBonus, 1, 5);
        }

        public List<Ability> GetRandomAbilityRewards()
        {
            return abilityHolder.GetRandomAbilitiesForLootbox(GetRandomRewardAmount()).ToList();
        }

        public int GetRandomCurrencyReward()
        {
            // The int overload of Random.Range excludes its maximum, so max + 1 pays from min to
            // max inclusive.
            return Random.Range(minCurrencyAmount, maxCurrencyAmount + 1);
        }
    }
}
