// The start: plays the engine's part (assets, game objects, frames) and the rest of the game's
// (menus, the map, bosses, the player walking) on the stand-in engine, and prints what the
// project's own classes give back.
using System.Collections.Generic;
using System.Linq;
using Core.Loading;
using Core.Messaging;
using GameState;
using Missions;
using Missions.CriticalTasks;
using Pawn.Effects.Abilities;
using Pawn.Effects.TargetFinders;
using Pawn.Enemies;
using Pawn.Player;
using Pawn.Spawning;
using Pawn.Spawning.Components;
using Pawn.Stats;
using UnityEngine;
using Console = System.Console;

// Seeds UnityEngine.Random so the rolls below that draw on it repeat from run to run.
Random.InitState(2);

// 1. Missions and side missions
PlayerPreferences.completedLevel = 2;
// The unlock pass runs only after all four missions are added and completedLevel is set; the print
// lists those left with isUnlocked true.
var missionHolder = ScriptableObject.CreateInstance<MissionHolder>();
for (int i = 1; i <= 4; i++)
{
    var mission = ScriptableObject.CreateInstance<Mission>();
    mission.name = "Mission " + i;
    missionHolder.missions.Add(mission);
}
missionHolder.LoadMissionUnlockStatus();
Console.WriteLine("Unlocked at completedLevel 2: " + string.Join(", ", missionHolder.missions.Where(x => x.isUnlocked).Select(x => x.name)));

var sideMissionHolder = ScriptableObject.CreateInstance<SideMissionHolder>();
sideMissionHolder.nightModeChance = 0.5f;
var containers = new List<SideMissionSetupContainer>();
// Set-up i gets id i, gameTime 30 + i and a first sub-wave of i, each growing by 2: tier 3 gives
// id 3, gameTime 33 and a first sub-wave of 3.
for (int i = 1; i <= 4; i++)
{
    var setup = ScriptableObject.CreateInstance<SideMissionSetup>();
    setup.name = "Side mission set-up " + i;
    setup.id = i;
    setup.gameTime = 30 + i;
    setup.subWaveStartAmount = i;
    setup.subWaveIncreaseAmount = 2;
    setup.openDraftOnStart = true;
    setup.spawnerConfig = ScriptableObject.CreateInstance<SpawnerConfig>();
    // The collection initializer calls Add on the list the new container already holds instead of
    // assigning one, so that list must exist when the object is built.
    containers.Add(new SideMissionSetupContainer { name = "Tier " + i, sideMissionSetups = { setup } });
}
// SetField finds the field by name on the type or a base type, private ones too, and throws
// MissingFieldException when none matches, so a renamed field fails here at once.
EngineLoop.SetField(sideMissionHolder, "sideMissionSetups", containers);
var location = ScriptableObject.CreateInstance<SideMissionLocation>();
location.minimumCompletedMissions = 1;
EngineLoop.SetField(location, "city", true);
EngineLoop.SetField(location, "jungle", true);
Console.WriteLine("Location available: " + location.IsAvailable);

SideMission sideMission = sideMissionHolder.GetRandomSideMissionForLocation(location);
MissionMessageBus.InvokeOnSelectSideMission(sideMission);
// The level number is 1000 plus the rolled set-up's id: set-up 3 plays as level 1003.
PlayerPreferences.currentLevel = 1000 + sideMission.setup.id;
Console.WriteLine($"Rolled: {sideMission.setup.name}, {sideMission.locationType}, night mode {sideMission.nightMode}; playing level {PlayerPreferences.currentLevel}");

// 2. Level set-up
var config = ScriptableObject.CreateInstance<GamemodeConfig>();
// A global 0.25 on damage scales the additive sum by 1.25 in StatContainer, so 10 damage becomes
// 12.5 while these modifiers are added.
EngineLoop.SetField(config, "nightModeModifiers", new ModifierDictionary { { StatName.EverythingDamage, new Modifier(0.25f, ModifierType.Global) } });
PlayerPreferences.currentAgent = 9;
GameplayMessageBus.LevelUp += x => Console.WriteLine("Level-up draft " + x);

var level = new GameObject("Level");
// The level stays inactive while its components are added and wired, so their Awake and OnEnable
// wait for SetActive(true), after the config, spawners and lights are in place.
level.SetActive(false);
var controller = level.AddComponent<GamemodeController>();
var timeController = level.AddComponent<GameTimeController>();
var enemySpawner = level.AddComponent<EnemySpawner>();
var bossSpawner = level.AddComponent<BossSpawner>();
EngineLoop.SetField(controller, "config", config);
EngineLoop.SetField(controller, "gameTimeController", timeController);
EngineLoop.SetField(controller, "enemySpawner", enemySpawner);
EngineLoop.SetField(controller, "bossSpawner", bossSpawner);
var lights = new Dictionary<string, GameObject>();
// The controller's light and volume fields get separate objects under the same names; the print
// lists those still active after the first frame.
foreach (string field in new[] { "normalLight", "nightModeLight", "normalVolume", "nightModeVolume", "playerLight" })
{
    lights[field] = new GameObject(field);
    EngineLoop.SetField(controller, field, lights[field]);
}
level.SetActive(true);
// One 0.1 s Step runs Start and then Update on each enabled behaviour of the active level, so the
// lines below show the state after the first frame.
EngineLoop.Step(0.1f);
Console.WriteLine($"Win time {timeController.gameTime}; next wave every {timeController.nextWaveInterval}s, boss every {timeController.timeBetweenBossSpawns}s");
Console.WriteLine($"Enemy spawner: {enemySpawner.subWaveStartAmount} + {enemySpawner.subWaveIncreaseAmount} a sub-wave, spawn rate x{enemySpawner.spawnRateModifier}, night modifiers {enemySpawner.gamemodeModifiers.Count}, horde {enemySpawner.hordeMode}, elite {enemySpawner.eliteMode}");
Console.WriteLine($"Boss spawner: side mission pools {bossSpawner.setup == sideMission.setup.bossSetup}, night modifiers {bossSpawner.gamemodeModifiers.Count}, horde {bossSpawner.hordeMode}, elite {bossSpawner.eliteMode}");
Console.WriteLine("Lights on: " + string.Join(", ", lights.Where(x => x.Value.activeSelf).Select(x => x.Key)));
Console.WriteLine($"Clear reward for {sideMission.setup.currencyReward}: {config.GetClearReward(sideMission.setup.currencyReward)}");

// 3. Critical tasks
var playerObject = new GameObject("Player");
// Inactive until baseStats is written, because Pawn.Awake builds the StatContainer from it and
// sets health to the max, here 1000.
playerObject.SetActive(false);
Player player = playerObject.AddComponent<Player>();
EngineLoop.SetField(player, "baseStats", new ModifierDictionary
{
    { StatName.EverythingMaxHealth, new Modifier(1000f, ModifierType.Additive) },
    { StatName.EverythingDamage, new Modifier(10f, ModifierType.Additive) },
});
playerObject.SetActive(true);

var spawnPoints = new GameObject("Spawn points").AddComponent<SpawnPointProvider>();
// Two active enemies at x = -60, far beyond AttackingEnemy's default detect range of 10 from the
// origin; they are the live enemies counted around the raid.
var levelEnemies = new[] { new GameObject("Level enemy 1"), new GameObject("Level enemy 2") };
foreach (GameObject enemy in levelEnemies)
{
    enemy.AddComponent<AttackingEnemy>();
    enemy.transform.position = new Vector3(-60, 0, 0);
}
var zones = new[] { new GameObject("Zone near").transform, new GameObject("Zone far").transform };
zones[1].position = new Vector3(80, 0, 20);

// Builds an inactive template: the objective and two child trigger zones, each with a target
// finder and two sprite renderers wired by name; while inactive, none of its behaviours wakes or
// updates.
GameObject ObjectiveArea<T>(string name) where T : CriticalTaskObjectiveZone
{
    var area = new GameObject(name);
    area.SetActive(false);
    T objective = area.AddComponent<T>();
    var triggerZones = new CriticalTaskZone[2];
    for (int i = 0; i < 2; i++)
    {
        var zoneObject = new GameObject("Trigger zone " + (i + 1));
        zoneObject.transform.parent = area.transform;
        // Zones sit 10 apart, more than the finder's default range of 5, so a pawn standing on one
        // zone is outside the other's range.
        zoneObject.transform.localPosition = new Vector3(i * 10, 0, 0);
        triggerZones[i] = zoneObject.AddComponent<CriticalTaskZone>();
        EngineLoop.SetField(triggerZones[i], "targetFinder", zoneObject.AddComponent<CircleAreaTargetFinder>());
        foreach (string sprite in new[] { "sprite", "spriteFill" })
        {
            var spriteObject = new GameObject(sprite);
            spriteObject.transform.parent = zoneObject.transform;
            EngineLoop.SetField(triggerZones[i], sprite, spriteObject.AddComponent<SpriteRenderer>());
        }
    }
    EngineLoop.SetField(objective, "triggerZones", triggerZones);
    return area;
}

var raidArea = new GameObject("Raid group");
raidArea.SetActive(false);
EngineLoop.SetField(raidArea.AddComponent<CriticalTaskRaidGroup>(), "spawnPointProvider", spawnPoints);
for (int i = 0; i < 3; i++)
{
    var enemyObject = new GameObject("Raid enemy " + (i + 1));
    enemyObject.transform.parent = raidArea.transform;
    // Local x is -4, 0 and 4 for i = 0, 1 and 2, all at z 6, so the three raid enemies stand in a
    // row.
    enemyObject.transform.localPosition = new Vector3(4 * i - 4, 0, 6);
    enemyObject.AddComponent<CriticalTaskObjectiveEnemy>();
}

// Writes a 30 s limit and puts the prefab into the field named for that task type.
CriticalTask Task<T>(CriticalTaskType type, string prefabField, Object prefab) where T : CriticalTask
{
    T task = ScriptableObject.CreateInstance<T>();
    EngineLoop.SetField(task, "type", type);
    EngineLoop.SetField(task, "timeLimitInSeconds", 30f);
    EngineLoop.SetField(task, prefabField, prefab);
    return task;
}

var tasks = new[]
{
    Task<CriticalTaskSalvage>(CriticalTaskType.Salvage, "zonePrefab", ObjectiveArea<CriticalTaskSalvageObjectiveZone>("Salvage area").GetComponent<CriticalTaskSalvageObjectiveZone>()),
    Task<CriticalTaskExtraction>(CriticalTaskType.Extraction, "zonePrefab", ObjectiveArea<CriticalTaskExtractionObjectiveZone>("Extraction area").GetComponent<CriticalTaskExtractionObjectiveZone>()),
    Task<CriticalTaskRaid>(CriticalTaskType.Raid, "objectiveEnemy", raidArea.GetComponent<CriticalTaskRaidGroup>()),
};
var taskHolder = ScriptableObject.CreateInstance<CriticalTaskHolder>();
var taskControllerObject = new GameObject("Critical task controller");
// Inactive until the holder, spawn zones and raid modifiers are written, so its Awake and OnEnable
// see them.
taskControllerObject.SetActive(false);
var taskController = taskControllerObject.AddComponent<CriticalTaskController>();
EngineLoop.SetField(taskController, "criticalTaskHolder", taskHolder);
EngineLoop.SetField(taskController, "possibleSpawnZones", zones);
// A global 0.5 on max health multiplies the additive sum by 1.5 in StatContainer: a base of 100
// becomes 150.
EngineLoop.SetField(taskController, "raidEnemyModifiers", new[] { new ModifierDictionary { { StatName.EverythingMaxHealth, new Modifier(0.5f, ModifierType.Global) } } });
taskControllerObject.SetActive(true);

// The start handler sets taskZone and both end handlers set ended; the task loop polls the two.
Transform taskZone = null;
bool ended = false;
CriticalTaskMessageBus.CriticalTaskWarning += x => Console.WriteLine($"Warning: {x.Type} task coming at {Time.time:F1}s");
CriticalTaskMessageBus.CriticalTaskStart += (x, zone) =>
{
    taskZone = zone;
    Console.WriteLine($"Start at {Time.time:F1}s in {zone.name} {zone.position}, {x.TimeLimitInSeconds}s to go");
};
CriticalTaskMessageBus.CriticalTaskSuccess += () => Console.WriteLine($"Success at {Time.time:F1}s");
CriticalTaskMessageBus.CriticalTaskFailure += () => Console.WriteLine($"Failure at {Time.time:F1}s");
// Added after the printing handlers, so the message prints before ended turns true; these static
// events keep the handlers for every task.
CriticalTaskMessageBus.CriticalTaskSuccess += () => ended = true;
CriticalTaskMessageBus.CriticalTaskFailure += () => ended = true;
GameplayMessageBus.SpawnCriticalTaskLootboxPickup += x => Console.WriteLine("Lootbox pickup at " + x);
VfxMessageBus.SpawnCurrencyXpBoost += (x, _) => Console.WriteLine("Currency and XP boost at " + x);

foreach (CriticalTask task in tasks)
{
    taskHolder.criticalTasks = new[] { task };
    // Reset per task; otherwise the previous zone would end the wait at once and a leftover true
    // ended would skip the frame loop.
    taskZone = null;
    ended = false;
    // The wait below then steps 0.1 s frames until the start handler sets taskZone.
    GameplayMessageBus.InvokeMinibossDeath(0);
    while (taskZone == null) EngineLoop.Step(0.1f);

    var triggerZones = taskZone.GetComponentsInChildren<CriticalTaskZone>();
    var raidEnemies = taskZone.GetComponentsInChildren<CriticalTaskObjectiveEnemy>();
    if (raidEnemies.Length > 0)
    {
        Console.WriteLine("Raid enemies' health: " + string.Join(", ", raidEnemies.Select(x => x.MaxHealth)));
        Console.WriteLine("Live enemies before: " + Object.FindObjectsOfType<AttackingEnemy>().Length);
    }
    // 400 frames of 0.1 s allow 40 s, past the 30 s limit; frame / 60 gives zone 0 for frames 0 to
    // 59 and 1 from 60 on, and Mathf.Min holds it at the last zone.
    for (int frame = 0; !ended && frame < 400; frame++)
    {
        // The player walks to the first zone, then the next after 6 s, and hits the raid enemies.
        if (triggerZones.Length > 0) player.transform.position = triggerZones[Mathf.Min(frame / 60, triggerZones.Length - 1)].transform.position;
        else player.transform.position = taskZone.position;
        // The lambda's bool test skips enemies already destroyed, and ?. skips the hit once none
        // is left; at 10 a frame, a 150-health enemy falls on the 15th frame.
        raidEnemies.FirstOrDefault(x => x)?.TakeDamage(10f);
        EngineLoop.Step(0.1f);
    }
    // GetResourceValue returns the pawn's health whatever resource is named.
    Console.WriteLine($"Player: damage {player.StatContainer.GetStatValue(StatName.EverythingDamage)}, max health {player.MaxHealth}, luck {player.StatContainer.GetStatValue(StatName.Luck)}, health {player.GetResourceValue(ResourceName.Health)}");
    if (raidEnemies.Length > 0) Console.WriteLine("Live enemies after: " + Object.FindObjectsOfType<AttackingEnemy>().Length);
}

var abilityHolder = ScriptableObject.CreateInstance<AbilityHolder>();
foreach (string ability in new[] { "Chain Lightning", "Frost Nova", "Rocket Barrage", "Shield Drone", "Toxic Cloud", "Overclock" })
{
    var asset = ScriptableObject.CreateInstance<Ability>();
    asset.name = ability;
    abilityHolder.abilities.Add(asset);
}
var lootTable = ScriptableObject.CreateInstance<CriticalTaskRewardLootTable>();
EngineLoop.SetField(lootTable, "abilityHolder", abilityHolder);
Console.WriteLine("Loot: " + string.Join(", ", lootTable.GetRandomAbilityRewards().Select(x => x.name)) + "; currency " + lootTable.GetRandomCurrencyReward());
