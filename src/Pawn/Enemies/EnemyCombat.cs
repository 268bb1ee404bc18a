using Pawn.Stats;
using UnityEngine;

namespace Pawn.Enemies
{
    /// <summary>
    /// An enemy's attack on the player: its detect range and its cooldown.
    /// </summary>
    public class EnemyCombat
    {
        private readonly AttackingEnemy enemy;
        private readonly float detectRange;
        private readonly float attackCooldown;
        private float lastAttackTime = float.NegativeInfinity;

        public EnemyCombat(AttackingEnemy enemy, float detectRange, float attackCooldown)
        {
            this.enemy = enemy;
            this.detectRange = detectRange;
            this.attackCooldown = attackCooldown;
        }

        public bool IsOnCooldown => Time.time - lastAttackTime < attackCooldown;

        public bool CheckTargetDetectRange()
        {
            return Vector3.Distance(enemy.transform.position, Player.Player.playerTransform.position) <= detectRange;
        }

        /// <summary>
        /// Hits the player for the enemy's damage and starts the cooldown.
        /// </summary>
        public void Attack()
        {
            Player.Player.player.TakeDamage(enemy.StatContainer.GetStatValue(StatName.EverythingDamage));
            lastAttackTime = Time.time;
        }
    }
}
