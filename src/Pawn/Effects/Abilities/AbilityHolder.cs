using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pawn.Effects.Abilities
{
    public class AbilityHolder : ScriptableObject
    {
        [SerializeField]
        public List<Ability> abilities = new List<Ability>();

        /// <summary>
        /// Draws that many different abilities at random, or all of them when it holds fewer.
        /// </summary>
        public IEnumerable<Ability> GetRandomAbilitiesForLootbox(int amount)
        {
            return abilities.OrderBy(x => Random.value).Take(amount);
        }
    }
}
