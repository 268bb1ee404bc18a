/*
 * Makes a stationary raid enemy that never walks and attacks whenever a target is in detection
 * range and its attack is off cooldown.
 */
using Pawn.Enemies;
using Pawn;

namespace Missions.CriticalTasks
{
    public class CriticalTaskObjectiveEnemy : AttackingEnemy
    {
        protected override bool IsAffectedByUpdateBlockingEffect => false;

        protected override void UpdateIdleState()
        {
            if(enemyCombat.CheckTargetDetectRange() && !enemyCombat.IsOnCooldown)
            {
                SetState(PawnState.Attacking);
            }
        }

        protected override void UpdateMovingState()
        {
            // Any move immediately falls back to idle, so the enemy holds its spot.
            SetState(PawnState.Idle);
        }
    }
}
