using Pawn.Effects.CommandPattern;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Effects.ConcreteEffects
{
    /// <summary>
    /// The modifiers count in the pawn's stats until the duration, in seconds of game time, has
    /// passed.
    /// </summary>
    public class DurationalModifierEffect : Effect
    {
        private readonly ModifierDictionary modifiers;
        private readonly float duration;
        private float endTime;

        public DurationalModifierEffect(ModifierDictionary modifiers, float duration)
        {
            this.modifiers = modifiers;
            this.duration = duration;
        }

        public override bool IsFinished => Time.time >= endTime;

        public override void Execute(Pawn pawn)
        {
            pawn.StatContainer.AddModifiers(modifiers);
            endTime = Time.time + duration;
        }

        public override void Undo(Pawn pawn)
        {
            pawn.StatContainer.RemoveModifiers(modifiers);
        }
    }
}
