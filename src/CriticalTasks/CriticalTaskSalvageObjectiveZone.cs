/*
 * Drives a salvage objective as one shared fill that rises while the player is inside any of its
 * zones. Every zone shows the same progress, and the fill is reported directly as task progress.
 */
using UnityEngine;


namespace Missions.CriticalTasks
{
    public class CriticalTaskSalvageObjectiveZone : CriticalTaskObjectiveZone
    {
        [SerializeField]
        private CriticalTaskZone[] triggerZones;
        /// <summary>
        /// Unlike the extraction zone, this value is only initialised once and is not reset when
        /// the object is re-enabled.
        /// </summary>
        private float ticker = 0;

        private bool IsPlayerInsideAnyZone
        {
            get
            {
                foreach(var zone in triggerZones)
                {
                    if(zone.IsPlayerInsideZone) { return true; }
                }
                return false;
            }
        }

        private void Update()
        {
            ticker = Tick(ticker, IsPlayerInsideAnyZone);
            foreach (var zone in triggerZones)
            {
                zone.DisplayZoneProgress(ticker);
            }
            CriticalTaskMessageBus.InvokeCriticalTaskTick(ticker);
        }
    }
}
