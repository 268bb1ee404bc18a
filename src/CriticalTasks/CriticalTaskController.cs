/*
 * Runs at most one critical task at a time. A miniboss death picks a random task and spawn zone
 * and announces a warning; after a 7 second delay it spawns the task area and starts a countdown.
 * Update advances that countdown each frame and broadcasts the remaining time, and running out
 * fails the task. A tick event with progress 1 succeeds it instead, dropping a loot box and
 * applying the reward buff. Both outcomes end in ResetTask, which clears the shared fields so the
 * next miniboss death can start a new task.
 */
using Pawn.Player;
using UnityEngine;
using System.Linq;
using System.Collections;
using Core.Messaging;
using Pawn;
using Pawn.Effects.CommandPattern;
using Pawn.Stats;
using TeppichsTools.Time;

namespace Missions.CriticalTasks
{
    public class CriticalTaskController : MonoBehaviour
    {
        [SerializeField]
        private CriticalTaskHolder criticalTaskHolder;

        [SerializeField]
        private Transform[] possibleSpawnZones;

        [SerializeField]
        [Min(0.1f)]
        private float minSpawnDistance = 50f;

        [SerializeField]
        private ModifierDictionary[] raidEnemyModifiers;

        // Synchronization
        private Ticker taskTicker;

        // references
        private CriticalTask currentTask;
        private Transform currentZone;
        private GameObject currentTaskAreaObject;


        private void Awake()
        {
            GameplayMessageBus.MinibossDeath += ReactToMinibossDeath;
            CriticalTaskMessageBus.CriticalTaskTick += ReactToCriticalTaskTick;
        }

        private void Update()
        {
            // No ticker exists during the 7 second delay between warning and spawn, so timing only
            // begins once the area has been placed.
            if (currentTask == null || taskTicker == null) return;

            // A true result from Tick leads to failure; while it returns false, the remaining time
            // is sent out every frame.
            if (!taskTicker.Tick(Time.deltaTime))
            {
                CriticalTaskMessageBus.InvokeCriticalTaskCountdownTick(taskTicker.Remaining);
                return;
            }

            TaskFailure();
        }

        private void OnDestroy()
        {
            GameplayMessageBus.MinibossDeath -= ReactToMinibossDeath;
            CriticalTaskMessageBus.CriticalTaskTick -= ReactToCriticalTaskTick;
        }



        private void ReactToMinibossDeath(int minibossIndex)
        {
            // A miniboss death while a task is pending or running is ignored, so tasks never
            // overlap.
            if (currentTask != null) return;

            if (possibleSpawnZones.Length == 0)
            {
                Debug.LogWarning("This level has no spawn zones for critical tasks defined, proceeding without...");
                return;
            }

            currentTask = criticalTaskHolder.GetRandomCriticalTask();
            // Prefers a zone farther than minSpawnDistance from the player; ordering by
            // Random.value shuffles the candidates, so any qualifying zone can be picked.
            currentZone = possibleSpawnZones.Where(x => Vector3.Distance(x.position, Player.playerTransform.position) > minSpawnDistance)
                                            .OrderBy(x => Random.value)
                                            .FirstOrDefault();

            // When every zone is too close, falls back to any random zone so a task still spawns.
            if (currentZone == null) currentZone = possibleSpawnZones.OrderBy(x => Random.value).FirstOrDefault();
            
            CriticalTaskMessageBus.InvokeCriticalTaskWarning(currentTask);
            StartCoroutine(SpawnCriticalTask(minibossIndex));
        }

        private void ReactToCriticalTaskTick(float progress)
        {
            // Only an exact progress of 1 counts as success; lower values are ignored.
            if (progress == 1) TaskSuccess();
        }

        private void TaskSuccess()
        {
            CriticalTaskMessageBus.InvokeCriticalTaskSuccess();
            
            // reward
            float spawnRadius = 1f;
            // Offsets the loot box up to 1 unit from the zone centre on the ground plane, mapping
            // the circle's y onto world z.
            Vector2 spawnPosition = Random.insideUnitCircle * spawnRadius;
            GameplayMessageBus.InvokeSpawnCriticalTaskLootboxPickup(currentZone.position + new Vector3(spawnPosition.x, 0, spawnPosition.y));
            Player.player.effectInvoker.AddEffect(currentTask.RewardBuff);
            
            if(currentTask.Type == CriticalTaskType.Extraction) VfxMessageBus.InvokeSpawnCurrencyXpBoost(Player.playerTransform.position, Player.playerTransform.rotation);

            ResetTask();
        }

        private void TaskFailure()
        {
            CriticalTaskMessageBus.InvokeCriticalTaskFailure();
            ResetTask();
        }

        private void ResetTask()
        {
            // The ticker is dropped, so no countdown runs until the next task's area exists.
            taskTicker = null;
            Destroy(currentTaskAreaObject);
            
            currentTask = null;
            currentZone = null;
            currentTaskAreaObject = null;
        }

        private IEnumerator SpawnCriticalTask(int minibossIndex)
        {
            yield return new WaitForSeconds(7f);
            
            // The area is parented to the zone and gets a random rotation about the vertical axis.
            currentTaskAreaObject = Instantiate(currentTask.Prefab, currentZone.position, Quaternion.Euler(Vector3.up * Random.value * 360), currentZone);

            // Specific implementations
            if (currentTask.Type == CriticalTaskType.Raid)
            {
                CriticalTaskRaidGroup taskHandler = currentTaskAreaObject.GetComponent<CriticalTaskRaidGroup>();
                // The miniboss index selects the modifier set, so raidEnemyModifiers needs an
                // entry for every index that MinibossDeath can pass.
                taskHandler?.ApplyModifiersToEnemies(raidEnemyModifiers[minibossIndex]);
            }
            
            // Created only after the area exists, so Update starts counting from this point with
            // the task's full time limit.
            taskTicker = new Ticker(currentTask.TimeLimitInSeconds);
            
            CriticalTaskMessageBus.InvokeCriticalTaskStart(currentTask, currentZone);
        }
    }
}
