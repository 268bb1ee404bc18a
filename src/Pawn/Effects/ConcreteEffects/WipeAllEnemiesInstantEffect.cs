/*
 * Kills each active attacking enemy by dealing its current health as damage: health drops to
 * exactly zero, and TakeDamage destroys a pawn at zero or below.
 */
using Pawn.Effects.CommandPattern;
using Pawn.Enemies;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Effects.ConcreteEffects
{
    /// <summary>
    /// Every live enemy dies at once.
    /// </summary>
    public class WipeAllEnemiesInstantEffect : Effect
    {
        public override void Execute(Pawn pawn)
        {
            foreach (AttackingEnemy enemy in Object.FindObjectsOfType<AttackingEnemy>())
            {
                enemy.TakeDamage(enemy.GetResourceValue(ResourceName.Health));
            }
        }
    }
}
