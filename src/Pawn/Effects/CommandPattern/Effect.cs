namespace Pawn.Effects.CommandPattern
{
    /// <summary>
    /// A command that an EffectInvoker runs on its pawn. An instant effect is finished once run; a
    /// timed one stays until it is finished, and is then undone.
    /// </summary>
    public abstract class Effect
    {
        public virtual bool IsFinished => true;
        public virtual bool BlocksUpdate => false;

        public abstract void Execute(Pawn pawn);

        public virtual void Undo(Pawn pawn)
        {
        }
    }
}
