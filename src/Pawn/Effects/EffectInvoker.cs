using System.Collections.Generic;
using System.Linq;
using Pawn.Effects.CommandPattern;

namespace Pawn.Effects
{
    /// <summary>
    /// Runs effects on its pawn and keeps the timed ones until their time is up.
    /// </summary>
    public class EffectInvoker
    {
        private readonly Pawn pawn;
        private readonly List<Effect> runningEffects = new List<Effect>();

        public EffectInvoker(Pawn pawn)
        {
            this.pawn = pawn;
        }

        public bool BlocksUpdate => runningEffects.Any(x => x.BlocksUpdate);

        public void AddEffect(Effect effect)
        {
            effect.Execute(pawn);
            if (!effect.IsFinished) runningEffects.Add(effect);
        }

        /// <summary>
        /// Called by its pawn each frame: undoes and drops the effects whose time is up.
        /// </summary>
        public void Update()
        {
            foreach (Effect effect in runningEffects.Where(x => x.IsFinished).ToList())
            {
                effect.Undo(pawn);
                runningEffects.Remove(effect);
            }
        }
    }
}
