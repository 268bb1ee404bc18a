using Pawn.Spawning;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Enemies
{
    /// <summary>
    /// An enemy run by a state machine: idle until it detects the player, then moving towards the
    /// player, and attacking once in reach and off cooldown.
    /// </summary>
    public class AttackingEnemy : Pawn
    {
        [SerializeField]
        private float detectRange = 10f;

        [SerializeField]
        private float attackRange = 2f;

        [SerializeField]
        private float attackCooldown = 1f;

        [SerializeField]
        private float moveSpeed = 3f;

        protected EnemyCombat enemyCombat;
        private PawnState state = PawnState.Idle;

        /// <summary>
        /// Whether an effect that blocks updates (such as a stun) stops this enemy.
        /// </summary>
        protected virtual bool IsAffectedByUpdateBlockingEffect => true;

        protected override void Awake()
        {
            base.Awake();
            enemyCombat = new EnemyCombat(this, detectRange, attackCooldown);
        }

        protected override void Update()
        {
            base.Update();
            if (IsAffectedByUpdateBlockingEffect && effectInvoker.BlocksUpdate) return;

            if (state == PawnState.Idle) UpdateIdleState();
            else if (state == PawnState.Moving) UpdateMovingState();
            else UpdateAttackingState();
        }

        /// <summary>
        /// The modifiers count in its stats from now on, and its health starts at the new maximum.
        /// </summary>
        public void InjectDependenciesForEnemy(ModifierDictionary localModifiers, ModifierDictionary globalModifiers, WaveExtraXpDropRates extraXpDropRates)
        {
            StatContainer.AddModifiers(localModifiers);
            StatContainer.AddModifiers(globalModifiers);
            health = MaxHealth;
        }

        protected void SetState(PawnState newState)
        {
            state = newState;
        }

        protected virtual void UpdateIdleState()
        {
            if (enemyCombat.CheckTargetDetectRange()) SetState(PawnState.Moving);
        }

        protected virtual void UpdateMovingState()
        {
            Vector3 toPlayer = Player.Player.playerTransform.position - transform.position;
            float distance = Vector3.Distance(Player.Player.playerTransform.position, transform.position);
            if (distance > attackRange) transform.position += toPlayer * (moveSpeed * Time.deltaTime / distance);
            else if (!enemyCombat.IsOnCooldown) SetState(PawnState.Attacking);
        }

        private void UpdateAttackingState()
        {
            enemyCombat.Attack();
            SetState(PawnState.Idle);
        }
    }
}
