/*
 * A serializable type with no fields, passed to enemies on injection.
 */
namespace Pawn.Spawning
{
    [System.Serializable]
    public class WaveExtraXpDropRates
    {
    }
}
