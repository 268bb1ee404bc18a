/*
 * Test helpers that put static game state back to a fixed start, build players, zones, objective
 * prefabs and the critical task controller by writing their fields by name, and advance time in
 * 0.1-second engine frames. Most builders create objects inactive, set fields, then activate them,
 * so the fields are in place before the object is switched on. Tests are run one at a time because
 * the state they touch is static.
 */
using System.Collections.Generic;
using Core.Loading;
using Missions.CriticalTasks;
using Pawn.Effects.TargetFinders;
using Pawn.Player;
using Pawn.Stats;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Missions.Tests
{
    /// <summary>
    /// Builds what the engine's scene and asset files would hold, and plays the engine's frames.
    /// </summary>
    public static class Scene
    {
        public static void Reset()
        {
            EngineLoop.Clear();
            PlayerPreferences.currentLevel = PlayerPreferences.completedLevel = PlayerPreferences.currentAgent = 0;
            PlayerPreferences.hordeMode = PlayerPreferences.nightMode = PlayerPreferences.eliteMode = false;
            MissionMessageBus.selectedMission = null;
            MissionMessageBus.selectedSideMission = null;
            // A fixed seed makes random choices repeat from run to run.
            Random.InitState(1);
        }

        /// <summary>
        /// The field is given as a string, so it must match the target's field name; returning the
        /// target lets calls chain.
        /// </summary>
        public static T With<T>(this T target, string field, object value)
        {
            EngineLoop.SetField(target, field, value);
            return target;
        }

        public static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

        public static void Step(float seconds)
        {
            // Time is rounded to whole 0.1 s frames using round-half-to-even, e.g. Step(1.25)
            // gives Round(12.5) = 12 frames, or 1.2 s.
            for (int i = 0; i < System.Math.Round(seconds * 10); i++) EngineLoop.Step(0.1f);
        }

        public static Player NewPlayer(float luck = 0)
        {
            var playerObject = new GameObject("Player");
            // Kept inactive until baseStats is set at the end of the chain below.
            playerObject.SetActive(false);
            Player player = playerObject.AddComponent<Player>().With("baseStats", new ModifierDictionary
            {
                { StatName.EverythingMaxHealth, new Modifier(100f, ModifierType.Additive) },
                { StatName.EverythingDamage, new Modifier(10f, ModifierType.Additive) },
                { StatName.PlayerLuck, new Modifier(luck, ModifierType.Additive) },
            });
            playerObject.SetActive(true);
            return player;
        }

        public static Transform NewZone(float x)
        {
            var zone = new GameObject("Zone " + x).transform;
            zone.position = new Vector3(x, 0, 0);
            return zone;
        }

        /// <summary>
        /// An inactive prefab: the objective with trigger zones 10 apart, each with its sprites.
        /// </summary>
        public static T ObjectivePrefab<T>(int zoneAmount) where T : CriticalTaskObjectiveZone
        {
            var area = new GameObject("Area");
            area.SetActive(false);
            var zones = new List<CriticalTaskZone>();
            for (int i = 0; i < zoneAmount; i++)
            {
                var zoneObject = new GameObject("Trigger zone");
                zoneObject.transform.parent = area.transform;
                // Zones sit 10 units apart along local x, e.g. three zones at 0, 10 and 20.
                zoneObject.transform.localPosition = new Vector3(10 * i, 0, 0);
                var zone = zoneObject.AddComponent<CriticalTaskZone>().With("targetFinder", zoneObject.AddComponent<CircleAreaTargetFinder>());
                // Each string is both the child's name and the zone field that receives its
                // renderer.
                foreach (string sprite in new[] { "sprite", "spriteFill" })
                {
                    var spriteObject = new GameObject(sprite);
                    spriteObject.transform.parent = zoneObject.transform;
                    zone.With(sprite, spriteObject.AddComponent<SpriteRenderer>());
                }
                zones.Add(zone);
            }
            // The area is never activated, so it serves as an inactive template.
            return area.AddComponent<T>().With("triggerZones", zones.ToArray());
        }

        /// <summary>
        /// With no modifiers passed, raidEnemyModifiers is an empty array.
        /// </summary>
        public static CriticalTaskController NewController(CriticalTask[] tasks, Transform[] zones, params ModifierDictionary[] raidEnemyModifiers)
        {
            var controllerObject = new GameObject("Critical tasks");
            controllerObject.SetActive(false);
            var controller = controllerObject.AddComponent<CriticalTaskController>()
                .With("criticalTaskHolder", Asset<CriticalTaskHolder>().With("criticalTasks", tasks))
                .With("possibleSpawnZones", zones)
                .With("raidEnemyModifiers", raidEnemyModifiers);
            controllerObject.SetActive(true);
            return controller;
        }
    }
}
