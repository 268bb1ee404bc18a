/*
 * Tests run critical tasks end to end, from a miniboss death through warning, start, progress and
 * success or failure, by listening on the static message buses. The constructor calls Reset and
 * then subscribes recorders to the task, gameplay and VFX buses. Dispose removes the same
 * handlers, because static events would otherwise keep feeding an old test object. Each test
 * builds a player, zones and a controller, advances time with Step and checks the recorded events,
 * progress values, lootbox positions and the player's stats. StartTask checks the timing from
 * miniboss death to start, which each task test relies on.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Core.Messaging;
using Missions.CriticalTasks;
using Pawn.Effects.Abilities;
using Pawn.Effects.TargetFinders;
using Pawn.Enemies;
using Pawn.Player;
using Pawn.Spawning.Components;
using Pawn.Stats;
using UnityEngine;
using Xunit;
using static Missions.Tests.Scene;

namespace Missions.Tests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test and calls Dispose after it, so the recorders
    /// below begin empty in every test.
    /// </summary>
    public class CriticalTaskTests : System.IDisposable
    {
        /// <summary>
        /// Names of the warning, start, success and failure events in the order they fired; tests
        /// check the last entry or the whole sequence.
        /// </summary>
        private readonly List<string> events = new List<string>();
        /// <summary>
        /// Every value passed on CriticalTaskTick, in order, so progress.Last() is the most recent
        /// report.
        /// </summary>
        private readonly List<float> progress = new List<float>();
        private readonly List<Vector3> lootboxes = new List<Vector3>();
        private Transform startZone;
        private int countdownTicks;
        /// <summary>
        /// The player's luck at the moment the currency/XP boost effect is requested, so the
        /// extraction test can see a buff that is already gone by the time it asserts.
        /// </summary>
        private float luckAtBoost;

        public CriticalTaskTests()
        {
            Reset();
            CriticalTaskMessageBus.CriticalTaskWarning += OnWarning;
            CriticalTaskMessageBus.CriticalTaskStart += OnStart;
            CriticalTaskMessageBus.CriticalTaskSuccess += OnSuccess;
            CriticalTaskMessageBus.CriticalTaskFailure += OnFailure;
            CriticalTaskMessageBus.CriticalTaskCountdownTick += OnCountdown;
            CriticalTaskMessageBus.CriticalTaskTick += progress.Add;
            GameplayMessageBus.SpawnCriticalTaskLootboxPickup += lootboxes.Add;
            VfxMessageBus.SpawnCurrencyXpBoost += OnBoost;
        }

        public void Dispose()
        {
            CriticalTaskMessageBus.CriticalTaskWarning -= OnWarning;
            CriticalTaskMessageBus.CriticalTaskStart -= OnStart;
            CriticalTaskMessageBus.CriticalTaskSuccess -= OnSuccess;
            CriticalTaskMessageBus.CriticalTaskFailure -= OnFailure;
            CriticalTaskMessageBus.CriticalTaskCountdownTick -= OnCountdown;
            CriticalTaskMessageBus.CriticalTaskTick -= progress.Add;
            GameplayMessageBus.SpawnCriticalTaskLootboxPickup -= lootboxes.Add;
            VfxMessageBus.SpawnCurrencyXpBoost -= OnBoost;
        }

        private void OnWarning(CriticalTask task) => events.Add("warning");
        private void OnStart(CriticalTask task, Transform zone)
        {
            startZone = zone;
            events.Add("start");
        }

        private void OnSuccess() => events.Add("success");
        private void OnFailure() => events.Add("failure");
        private void OnCountdown(float remaining) => countdownTicks++;
        /// <summary>
        /// Luck is read inside the handler because the extraction buff is only present while the
        /// boost fires: 42.5 here, then 0 once 0.3 more seconds have passed.
        /// </summary>
        private void OnBoost(Vector3 position, Quaternion rotation) => luckAtBoost = Player.player.StatContainer.GetStatValue(StatName.Luck);

        /// <summary>
        /// Builds a task asset by chaining With calls, which set the named fields: the objective
        /// prefab, a time limit that defaults to 90 seconds, and the type, which defaults to
        /// Salvage.
        /// </summary>
        private static T Task<T>(string prefabField, Component prefab, float timeLimit = 90f, CriticalTaskType type = CriticalTaskType.Salvage) where T : CriticalTask
        {
            return Asset<T>().With(prefabField, prefab).With("timeLimitInSeconds", timeLimit).With("type", type);
        }

        /// <summary>
        /// The start falls between 6.8 and 7.3 seconds after the death: at 6.8 s only the warning
        /// has fired and no countdown tick has arrived; 0.5 s later the start has fired. The tick
        /// count is cleared first so only ticks from this wait are counted.
        /// </summary>
        private void StartTask(int minibossIndex = 0)
        {
            GameplayMessageBus.InvokeMinibossDeath(minibossIndex);
            countdownTicks = 0;
            Step(6.8f);
            Assert.Equal(0, countdownTicks);
            Assert.Equal("warning", events.Last());
            Step(0.5f);
            Assert.Equal("start", events.Last());
        }

        [Fact]
        public void SalvageTaskRunsFromMinibossDeathToTheReward()
        {
            Player player = NewPlayer();
            Transform near = NewZone(10), far = NewZone(100);
            // The near zone is 10 and the far zone 100, so the check below shows that the salvage
            // task starts in the farther zone.
            NewController(new CriticalTask[] { Task<CriticalTaskSalvage>("zonePrefab", ObjectivePrefab<CriticalTaskSalvageObjectiveZone>(2)) }, new[] { near, far });

            StartTask();
            Assert.Same(far, startZone);
            CriticalTaskZone[] zones = far.GetComponentsInChildren<CriticalTaskZone>();
            SpriteRenderer[] sprites = zones[1].GetComponentsInChildren<SpriteRenderer>();
            Assert.Equal(Color.yellow, sprites[0].color);

            // Standing in the first zone for one second grows its fill sprite to a scale of 0.2.
            player.transform.position = zones[0].transform.position;
            Step(1);
            Assert.Equal(0.2f, sprites[1].transform.localScale.x, 3);
            player.transform.position = zones[1].transform.position;
            Step(1);
            Assert.Equal(Color.green, sprites[0].color);
            // After one second in each zone the reported progress is 0.4. A tenth of a second
            // outside drops it to 0, and 5.2 more seconds inside finish the task.
            Assert.Equal(0.4f, progress.Last(), 3);
            player.transform.position = Vector3.zero;
            Step(0.1f);
            Assert.Equal(0f, progress.Last());
            player.transform.position = zones[1].transform.position;
            Step(5.2f);

            Assert.Equal("success", events.Last());
            Assert.False(sprites[0].enabled || sprites[1].enabled);
            // The implicit bool turns false once the zone object is destroyed, even though the
            // array still holds the reference.
            Assert.False(zones[0]);
            Assert.InRange(Vector3.Distance(lootboxes.Single(), far.position), 0f, 1f);
            // Success raises damage from 10 to 14 and max health from 100 to 140; after 60 more
            // seconds both are back at 10 and 100, so the reward is timed.
            Assert.Equal((14f, 140f), (player.StatContainer.GetStatValue(StatName.EverythingDamage), player.MaxHealth));
            Step(60);
            Assert.Equal((10f, 100f), (player.StatContainer.GetStatValue(StatName.EverythingDamage), player.MaxHealth));

            // Validated in the editor with the finder unassigned, the field holds the engine's dead placeholder.
            var placeholder = new GameObject().AddComponent<CircleAreaTargetFinder>();
            // After Destroy the field holds a reference that is not null yet converts to false,
            // which is how the engine shows an unassigned object.
            Object.Destroy(placeholder);
            var zoneObject = new GameObject("Validated zone");
            // The object is made inactive first so that AddComponent does not wake or enable the
            // zone before its fields are set.
            zoneObject.SetActive(false);
            var outline = new GameObject().AddComponent<SpriteRenderer>();
            var validated = zoneObject.AddComponent<CriticalTaskZone>().With("targetFinder", placeholder).With("sprite", outline);
            zoneObject.AddComponent<CircleAreaTargetFinder>().With("range", 10f);
            // OnValidate is non-public and is reached by reflection. With the placeholder dead,
            // the outline scale of 8 comes from the finder on the zone's own object, whose range
            // is 10.
            typeof(CriticalTaskZone).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(validated, null);
            Assert.Equal(8f, outline.transform.localScale.x);
        }

        [Fact]
        public void ZoneChoiceRunsOneTaskAtATimeAndNeedsZones()
        {
            NewPlayer();
            var tasks = new CriticalTask[] { Task<CriticalTaskSalvage>("zonePrefab", ObjectivePrefab<CriticalTaskSalvageObjectiveZone>(1)) };
            Transform[] nearZones = { NewZone(10), NewZone(20) };
            NewController(tasks, nearZones);
            // A second death while a task is pending adds no second warning or start, as the exact
            // two-entry sequence shows.
            GameplayMessageBus.InvokeMinibossDeath(0);
            GameplayMessageBus.InvokeMinibossDeath(0);
            Step(7.3f);
            Assert.Equal(new[] { "warning", "start" }, events);
            Assert.Contains(startZone, nearZones);

            Reset();
            NewPlayer();
            // The second controller gets an empty zone array. The events list is not cleared here,
            // so its count staying at 2 shows that no new warning or start fires.
            NewController(tasks, new Transform[0]);
            var log = new StringWriter();
            // The console is captured only around the death itself, so the "no spawn zones"
            // message must be written during InvokeMinibossDeath and not during the later Step.
            System.Console.SetOut(log);
            GameplayMessageBus.InvokeMinibossDeath(0);
            System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
            Step(8);
            Assert.Contains("no spawn zones", log.ToString());
            Assert.Equal(2, events.Count);

            var holder = Asset<CriticalTaskHolder>().With("criticalTasks", new[] { tasks[0], Task<CriticalTaskRaid>("objectiveEnemy", null) });
            // Over 20 draws both tasks in the holder turn up at least once.
            Assert.Equal(2, Enumerable.Range(0, 20).Select(x => holder.GetRandomCriticalTask()).Distinct().Count());
        }

        [Fact]
        public void TaskFailsWhenItsTimeIsUpAndTheNextCountdownWaitsForItsArea()
        {
            NewPlayer();
            Transform zone = NewZone(100);
            // The time limit is 3 seconds, so 3.2 seconds after the start is past it.
            NewController(new CriticalTask[] { Task<CriticalTaskSalvage>("zonePrefab", ObjectivePrefab<CriticalTaskSalvageObjectiveZone>(1), 3f) }, new[] { zone });
            StartTask();
            Step(3.2f);
            Assert.Equal("failure", events.Last());
            // A failed task leaves no objective zones under its area.
            Assert.Empty(zone.GetComponentsInChildren<CriticalTaskZone>());

            // Clearing the events means the exact sequence check below covers only the second run,
            // which again goes warning then start with no early countdown ticks.
            events.Clear();
            StartTask();
            Assert.Equal(new[] { "warning", "start" }, events);
            Step(3.2f);
            Assert.Equal("failure", events.Last());
        }

        [Fact]
        public void ExtractionZonesFillOneByOneStayDoneAndGiveTheLuckBuff()
        {
            Player player = NewPlayer();
            Transform zone = NewZone(100);
            // Two extraction zones; each appears to need five seconds and counts for half the
            // progress.
            var extraction = Task<CriticalTaskExtraction>("zonePrefab", ObjectivePrefab<CriticalTaskExtractionObjectiveZone>(2), 90f, CriticalTaskType.Extraction);
            NewController(new CriticalTask[] { extraction }, new[] { zone });
            StartTask();
            CriticalTaskZone[] zones = zone.GetComponentsInChildren<CriticalTaskZone>();

            player.transform.position = zones[0].transform.position;
            Step(5.2f);
            player.transform.position = Vector3.zero;
            Step(1);
            // Leaving the first zone after 5.2 seconds keeps progress at 0.5, so a finished zone
            // stays done. The second zone then adds 2.5 of its 5 seconds for 0.5 + 0.25 = 0.75,
            // and 2.7 more seconds finish it.
            Assert.Equal(0.5f, progress.Last());
            player.transform.position = zones[1].transform.position;
            Step(2.5f);
            Assert.Equal(0.75f, progress.Last(), 3);
            Step(2.7f);

            Assert.Equal("success", events.Last());
            Assert.Equal(42.5f, luckAtBoost);
            Step(0.3f);
            Assert.Equal(0f, player.StatContainer.GetStatValue(StatName.Luck));
        }

        [Fact]
        public void RaidGroupHoldsItsEnemiesReportsLostHealthAndWipesEnemiesOut()
        {
            Player player = NewPlayer();
            Transform zone = NewZone(100);
            var provider = new GameObject().AddComponent<SpawnPointProvider>().With("levelAreaMax", new Vector3(1000, 1, 1000));
            var group = new GameObject("Raid group");
            // The group is inactive so that its children are not woken while the prefab is
            // assembled.
            group.SetActive(false);
            group.AddComponent<CriticalTaskRaidGroup>().With("spawnPointProvider", provider);
            // The second layout has a height of 5, yet the spawned enemy is checked at a height of
            // 1.
            foreach (Vector3 layout in new[] { new Vector3(0, 0, 5), new Vector3(0, 5, -15) })
            {
                var enemyObject = new GameObject("Raid enemy");
                enemyObject.transform.parent = group.transform;
                enemyObject.transform.localPosition = layout;
                enemyObject.AddComponent<CriticalTaskObjectiveEnemy>();
            }
            // An ordinary level enemy far from the zone; after the raid succeeds it must be
            // destroyed and none of its type may remain.
            var levelEnemy = new GameObject("Level enemy").AddComponent<AttackingEnemy>();
            levelEnemy.transform.position = new Vector3(-500, 0, 0);
            var raidModifiers = new ModifierDictionary { { StatName.EverythingMaxHealth, new Modifier(1f, ModifierType.Global) } };
            var raid = Task<CriticalTaskRaid>("objectiveEnemy", group.GetComponent<CriticalTaskRaidGroup>(), 90f, CriticalTaskType.Raid);
            NewController(new CriticalTask[] { raid }, new[] { zone }, new ModifierDictionary(), raidModifiers);

            // Miniboss index 1 here, where the other tests use 0.
            StartTask(1);
            CriticalTaskObjectiveEnemy[] enemies = zone.GetComponentsInChildren<CriticalTaskObjectiveEnemy>();
            Assert.Equal(new Vector3(100, 1, -15), enemies[1].transform.position);
            // Both enemies have 200 max health under the raid modifiers.
            Assert.Equal(new[] { 200f, 200f }, enemies.Select(x => x.MaxHealth));
            enemies[0].TakeDamage(100);
            Step(0.1f);
            // 100 of the group's 400 total health lost gives a progress of 100 / 400 = 0.25.
            Assert.Equal(0.25f, progress.Last());

            // Standing near the first enemy costs 10 health within half a second and 10 more in
            // the next second. That enemy stays at its spawn point (100, 0, 5).
            player.transform.position = new Vector3(100, 0, 2);
            Step(0.5f);
            Assert.Equal(90f, player.GetResourceValue(ResourceName.Health));
            Step(1);
            Assert.Equal(80f, player.GetResourceValue(ResourceName.Health));
            Assert.Equal(new Vector3(100, 0, 5), enemies[0].transform.position);

            enemies[0].TakeDamage(100);
            enemies[1].TakeDamage(200);
            Step(0.1f);
            Assert.Equal("success", events.Last());
            Assert.False(levelEnemy);
            Assert.Empty(Object.FindObjectsOfType<AttackingEnemy>());
        }

        [Fact]
        public void RewardLootTableHoldsTheCountToOneToFiveAndPaysItsWholeCurrencyRange()
        {
            // Luck is set to 1 for the reward counts checked below.
            NewPlayer(luck: 1);
            var abilityHolder = Asset<AbilityHolder>();
            abilityHolder.abilities.AddRange(Enumerable.Range(0, 6).Select(x => Asset<Ability>()));
            var lootTable = Asset<CriticalTaskRewardLootTable>().With("abilityHolder", abilityHolder)
                .With("probability_1", 0).With("probability_2", 0).With("probability_3", 0).With("probability_4", 0).With("probability_5", 100)
                .With("minCurrencyAmount", 1).With("maxCurrencyAmount", 2);
            // With all weight on probability_5 and six abilities, a roll gives five distinct
            // abilities.
            Assert.Equal(5, lootTable.GetRandomAbilityRewards().Distinct().Count());

            lootTable.With("probability_1", 100).With("probability_5", 0);
            // With all weight on probability_1 the roll still gives two abilities. Once only one
            // ability is left, it gives a single one, so the count is capped by what the holder
            // has.
            Assert.Equal(2, lootTable.GetRandomAbilityRewards().Count);
            abilityHolder.abilities.RemoveRange(1, 5);
            Assert.Single(lootTable.GetRandomAbilityRewards());

            // Forty draws between the minimum of 1 and the maximum of 2 hit both ends, so both
            // bounds are inclusive.
            Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, 40).Select(x => lootTable.GetRandomCurrencyReward()).Distinct().OrderBy(x => x));
        }
    }
}
