/*
 * Shared fill logic for zone objectives, advancing a 0 to 1 value per frame.
 */
using UnityEngine;

namespace Missions.CriticalTasks
{
    public abstract class CriticalTaskObjectiveZone : MonoBehaviour
    {
        [SerializeField] protected float fillRate = 0.2f;
        [SerializeField] protected float depletionRate = -1;


        protected float Tick(float currentValue, bool filling)
        {
            // Filling adds deltaTime × fillRate, so 0.2 fills in 5 seconds; otherwise a
            // depletionRate of -1 resets to 0 at once.
            return Mathf.Clamp01(filling ? currentValue + Time.deltaTime * fillRate : depletionRate == -1f ? 0f : currentValue - Time.deltaTime * depletionRate);
        }
    }
}
