/*
 * Tests how the level and mode rules read shared state: PlayerPreferences values and the missions
 * selected on MissionMessageBus. One test wires a GamemodeController and checks what it hands to
 * the time controller, spawners and lights. The others check that mode flags follow the current
 * level range, that toggles store preferences only on main levels, and the config's win time,
 * modifiers and clear reward. The last ones cover mission unlocks, side-mission rolls per location
 * and the editor command that copies older fields. Each test starts from Reset because this state
 * is static.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Loading;
using Core.Messaging;
using GameState;
using Pawn.Enemies;
using Pawn.Spawning;
using Pawn.Stats;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;
using static Missions.Tests.Scene;

namespace Missions.Tests
{
    public class LevelTests
    {
        public LevelTests() => Reset();

        /// <summary>
        /// The game time of 40 is set before the side mission is announced, and currentLevel is set
        /// only afterwards.
        /// </summary>
        private static SideMission SelectSideMission(int level, bool nightMode, bool eliteMode = false)
        {
            var sideMission = new SideMission
            {
                setup = Asset<SideMissionSetup>(),
                nightMode = nightMode,
                eliteMode = eliteMode,
            };
            sideMission.setup.gameTime = 40;
            MissionMessageBus.InvokeOnSelectSideMission(sideMission);
            PlayerPreferences.currentLevel = level;
            return sideMission;
        }

        [Fact]
        public void LevelSetUpGivesSideMissionDataAndNightModeToTheLevel()
        {
            // Level 1005 with night mode, so the controller should take the side mission's data
            // and night settings.
            SideMissionSetup setup = SelectSideMission(1005, true).setup;
            setup.subWaveStartAmount = 4;
            setup.nextWaveInterval = 30;
            setup.openDraftOnStart = true;
            PlayerPreferences.currentAgent = 9;
            var levelUps = new List<int>();
            GameplayMessageBus.LevelUp += levelUps.Add;
            var nightModifiers = new ModifierDictionary { { StatName.EverythingDamage, new Modifier(1, ModifierType.Global) } };

            var level = new GameObject("Level");
            // The level is inactive while components are added and fields filled, so
            // GamemodeController wakes only at SetActive(true) below.
            level.SetActive(false);
            var timeController = level.AddComponent<GameTimeController>();
            var enemySpawner = level.AddComponent<EnemySpawner>();
            var bossSpawner = level.AddComponent<BossSpawner>();
            var controller = level.AddComponent<GamemodeController>()
                .With("config", Asset<GamemodeConfig>().With("nightModeModifiers", nightModifiers))
                .With("gameTimeController", timeController)
                .With("enemySpawner", enemySpawner)
                .With("bossSpawner", bossSpawner);
            var lights = new[] { "normalLight", "normalVolume", "nightModeLight", "nightModeVolume", "playerLight" }
                .Select(x => new GameObject(x))
                .ToArray();
            foreach (GameObject light in lights) controller.With(light.name, light);
            level.SetActive(true);
            // Activation alone gives no level-ups; the two of them arrive only once time has
            // advanced.
            Assert.Empty(levelUps);
            Step(0.1f);

            Assert.Equal(new[] { 1, 2 }, levelUps);
            Assert.Equal((40f, 30f), (timeController.gameTime, timeController.nextWaveInterval));
            Assert.Same(setup.enemySetup, enemySpawner.setup);
            Assert.Equal(4, enemySpawner.subWaveStartAmount);
            Assert.Same(setup.bossSetup, bossSpawner.setup);
            Assert.Same(nightModifiers, enemySpawner.gamemodeModifiers);
            Assert.Same(nightModifiers, bossSpawner.gamemodeModifiers);
            // Night mode gives a spawn-rate factor of 1.2 and passes the very modifier dictionary
            // from the config to both spawners.
            Assert.Equal(1.2f, enemySpawner.spawnRateModifier);
            // The two normal lighting objects are switched off while both night objects and the
            // player light are on.
            Assert.Equal(new[] { false, false, true, true, true }, lights.Select(x => x.activeSelf));
            GameplayMessageBus.LevelUp -= levelUps.Add;
        }

        [Fact]
        public void ModeFlagsFollowTheLevelRange()
        {
            PlayerPreferences.hordeMode = PlayerPreferences.nightMode = PlayerPreferences.eliteMode = true;
            PlayerPreferences.currentLevel = 999;
            // Level 999 still counts as a main level, where each flag follows its stored
            // preference.
            Assert.True(GamemodeMessageBus.HordeMode && GamemodeMessageBus.NightMode && GamemodeMessageBus.EliteMode);

            PlayerPreferences.nightMode = PlayerPreferences.eliteMode = false;
            SelectSideMission(1000, true, true);
            Assert.False(GamemodeMessageBus.HordeMode);
            // At level 1000 horde mode is off while night and elite come from the selected side
            // mission, even though both preferences are false.
            Assert.True(GamemodeMessageBus.NightMode, "a side mission's own night flag, with no main mission selected");
            Assert.True(GamemodeMessageBus.EliteMode);

            PlayerPreferences.hordeMode = PlayerPreferences.nightMode = PlayerPreferences.eliteMode = true;
            PlayerPreferences.currentLevel = 10000;
            // At level 10000 every flag is false whatever the preferences hold.
            Assert.False(GamemodeMessageBus.HordeMode || GamemodeMessageBus.NightMode || GamemodeMessageBus.EliteMode);
        }

        [Fact]
        public void TogglesStoreThePreferenceOnMainLevelsOnlyAndTellListenersAlways()
        {
            var told = new List<bool>();
            GamemodeMessageBus.OnSetHordeMode += told.Add;
            PlayerPreferences.currentLevel = 999;
            GamemodeMessageBus.InvokeOnSetHordeMode(true);
            Assert.True(PlayerPreferences.hordeMode);

            PlayerPreferences.currentLevel = 1000;
            GamemodeMessageBus.InvokeOnSetHordeMode(false);
            // At level 1000 the false value is not stored, so the preference keeps its earlier
            // true, yet listeners heard both calls.
            Assert.True(PlayerPreferences.hordeMode);
            Assert.Equal(new[] { true, false }, told);
            GamemodeMessageBus.OnSetHordeMode -= told.Add;
        }

        [Fact]
        public void ModeRulesGiveWinTimeModifiersAndClearReward()
        {
            var config = Asset<GamemodeConfig>().With("normalTime", 11f).With("hordeModeTime", 22f);
            PlayerPreferences.currentLevel = 3;
            // With no mode on, the win time is normalTime, there are no night modifiers, the spawn
            // factor is 1 and the clear reward is unchanged.
            Assert.Equal(11f, config.GetWinTime());
            Assert.Empty(config.GetNightModeModifiers());
            Assert.Equal(1f, config.GetNightModeSpawnRateModifer());
            Assert.Equal(101, config.GetClearReward(101));

            PlayerPreferences.hordeMode = true;
            Assert.Equal(22f, config.GetWinTime());
            // Horde mode turns a reward of 101 into 151, and horde, night and elite together turn
            // 100 into 300.
            Assert.Equal(151, config.GetClearReward(101));

            PlayerPreferences.nightMode = PlayerPreferences.eliteMode = true;
            Assert.Equal(300, config.GetClearReward(100));

            SelectSideMission(2000, false);
            // On side-mission level 2000 the win time is the setup's gameTime of 40, not either
            // config field.
            Assert.Equal(40f, config.GetWinTime());
        }

        [Fact]
        public void MissionsUnlockByListIndexAndSelectionsAreStoredBeforeListenersRun()
        {
            var holder = Asset<MissionHolder>();
            holder.missions.AddRange(Enumerable.Range(0, 4).Select(x => Asset<Mission>()));
            PlayerPreferences.completedLevel = 1;
            holder.LoadMissionUnlockStatus();
            // With completedLevel 1 the missions at indices 0 and 1 are unlocked and the rest stay
            // locked.
            Assert.Equal(new[] { true, true, false, false }, holder.missions.Select(x => x.isUnlocked));

            Mission seen = null;
            // The listener reads selectedMission inside the event, so seeing the new mission
            // proves it was stored before listeners ran.
            void Listener(Mission x) => seen = MissionMessageBus.selectedMission;
            MissionMessageBus.OnSelectMission += Listener;
            MissionMessageBus.InvokeOnSelectMission(holder.missions[1]);
            MissionMessageBus.OnSelectMission -= Listener;
            Assert.Same(holder.missions[1], seen);
        }

        [Fact]
        public void SideMissionsRollFromTheOpenedContainersAndTheLocationsTypes()
        {
            var setups = new[] { Asset<SideMissionSetup>(), Asset<SideMissionSetup>() };
            var flavorTexts = Enumerable.Range(0, 7).Select(x => new LocalizedString()).ToList();
            var holder = Asset<SideMissionHolder>()
                .With("sideMissionSetups", setups.Select(x => new SideMissionSetupContainer { sideMissionSetups = { x } }).ToList())
                .With("locationTypeFlavorTexts", flavorTexts);
            var location = Asset<SideMissionLocation>().With("tundra", true).With("jungle", true);
            location.minimumCompletedMissions = 1;
            // The location needs one completed mission, so at first only the first container may
            // be rolled.
            Assert.False(location.IsAvailable);

            var rolls = Enumerable.Range(0, 40).Select(x => holder.GetRandomSideMissionForLocation(location)).ToList();
            // In all 40 rolls the setup comes from the first container, the location type is one
            // of the two the location enables, and night mode turns up both on and off.
            Assert.All(rolls, x => Assert.Same(setups[0], x.setup));
            Assert.Equal(new[] { SideMissionLocationType.Tundra, SideMissionLocationType.Jungle }, rolls.Select(x => x.locationType).Distinct().OrderBy(x => x));
            Assert.Contains(rolls, x => x.nightMode);
            Assert.Contains(rolls, x => !x.nightMode);
            Assert.Same(flavorTexts[4], holder.GetFlavorTextForLocationType(SideMissionLocationType.Tundra));

            PlayerPreferences.completedLevel = 1;
            Assert.True(location.IsAvailable);
            // Once a mission is completed, the second container's setup appears within 40 rolls.
            Assert.Contains(Enumerable.Range(0, 40), x => holder.GetRandomSideMissionForLocation(location).setup == setups[1]);
        }

        [Fact]
        public void FetchOldValuesIsAnEditorCommandThatCopiesTheLegacyFields()
        {
            var setup = Asset<SideMissionSetup>();
            setup.spawnerConfig = Asset<SpawnerConfig>();
            setup.spawnerConfigBossWaveEliteMode = Asset<SpawnerConfig>();
            setup.minibossPrefabPool.Add(new GameObject().AddComponent<AttackingEnemy>());
            setup.endbossPrefabPoolEliteMode.Add(new GameObject().AddComponent<AttackingEnemy>());

            // The command is found as the single non-public instance method marked with
            // ContextMenuAttribute; Single throws if there is none or more than one.
            typeof(SideMissionSetup).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(x => x.IsDefined(typeof(ContextMenuAttribute)))
                .Invoke(setup, null);

            Assert.Same(setup.spawnerConfig, setup.enemySetup.spawnerConfig);
            Assert.Same(setup.spawnerConfigBossWaveEliteMode, setup.enemySetup.spawnerConfigBossWaveEliteMode);
            Assert.Equal(setup.minibossPrefabPool, setup.bossSetup.minibossPrefabPool);
            // The config references are copied as they are, but the prefab pool becomes a new list
            // with the same entries.
            Assert.NotSame(setup.minibossPrefabPool, setup.bossSetup.minibossPrefabPool);
            Assert.Equal(setup.endbossPrefabPoolEliteMode, setup.bossSetup.endbossPrefabPoolEliteMode);
        }
    }
}
