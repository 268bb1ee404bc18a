// Stand-in for the outside TeppichsTools library: a small working replacement of its Ticker,
// written from its one caller.
namespace TeppichsTools.Time
{
    /// <summary>
    /// Counts time towards a fixed duration.
    /// </summary>
    public class Ticker
    {
        private readonly float duration;
        private float elapsed;

        public Ticker(float duration)
        {
            this.duration = duration;
        }

        public float Remaining => System.Math.Max(duration - elapsed, 0f);

        /// <summary>
        /// Adds the time passed and returns true once the duration is up.
        /// </summary>
        public bool Tick(float deltaTime)
        {
            elapsed += deltaTime;
            return elapsed >= duration;
        }
    }
}
