/*
 * Tracks capture progress for several trigger zones at once, where each zone fills only while the
 * player stands inside it and stops updating once full. Every frame, each unfinished zone's fill
 * is advanced through the inherited Tick, drawn on that zone, and reported on the message bus as
 * overall progress. The arrays are rebuilt in OnEnable, so disabling and re-enabling the object
 * restarts all zones from empty.
 */
using UnityEngine;

using System.Linq;

namespace Missions.CriticalTasks
{
    public class CriticalTaskExtractionObjectiveZone : CriticalTaskObjectiveZone
    {
        [SerializeField]
        private CriticalTaskZone[] triggerZones;
        /// <summary>
        /// One fill value per trigger zone, in the range 0 to 1 and indexed like triggerZones.
        /// </summary>
        private float[] tickers;
        /// <summary>
        /// Set once a zone's fill reaches 1; a cleared zone is skipped from then on, so its display
        /// stays full.
        /// </summary>
        private bool[] zonesCleared;

        private int ZoneAmount => triggerZones.Length;

        private void OnEnable()
        {
            tickers = new float[ZoneAmount];
            zonesCleared = new bool[ZoneAmount];
        }

        private void Update()
        {
            for (int i = 0; i < ZoneAmount; i++)
            {
                if (zonesCleared[i] == false)
                {
                    tickers[i] = Tick(tickers[i], triggerZones[i].IsPlayerInsideZone);
                    triggerZones[i].DisplayZoneProgress(tickers[i]);
                    // Overall progress is the count of finished zones plus this zone's partial
                    // fill, over the zone count: with 3 zones, 1 cleared and this one at 0.5, (1 +
                    // 0.5) / 3 = 0.5.
                    CriticalTaskMessageBus.InvokeCriticalTaskTick((zonesCleared.Count(x => x == true) + tickers[i])/ZoneAmount);
                    // Exact comparison works because Mathf.Clamp01 returns exactly 1 once the sum
                    // passes 1.
                    if (tickers[i] == 1)
                    {
                        zonesCleared[i] = true;
                    }
                }
            }
        }
    }
}
