/*
 * Holds the pool of critical task assets and draws one at random.
 */
using UnityEngine;
using System.Linq;

namespace Missions.CriticalTasks
{
    [CreateAssetMenu(fileName = "CriticalTaskHolder", menuName = "Pellevia/Critical Tasks/Critical Task Holder", order = 1)]
    public class CriticalTaskHolder : ScriptableObject
    {
        [SerializeField] public CriticalTask[] criticalTasks;
        public CriticalTask GetRandomCriticalTask()
        {
            // Sorting by a fresh random key per element shuffles the array; an empty array yields
            // null.
            return criticalTasks.OrderBy(x => Random.value).FirstOrDefault();
        }
    }
}
