/*
 * On scene load, reads the active mode flags and configures the spawners, the game time controller
 * and the lighting before gameplay starts. For levels 1000 through 9999 it also pushes the
 * selected side mission's setup into the spawners and the timer. Awake counts the drafts to open,
 * and Start then raises one level-up event for each of them.
 */
using Core.Loading;
using Core.Messaging;
using Missions.CriticalTasks;
using Pawn.Enemies;
using Pawn.Spawning;
using UnityEngine;
using UnityEngine.Playables;

namespace Missions
{
    public class GamemodeController : MonoBehaviour
    {
        [SerializeField]
        private GamemodeConfig config;

        [SerializeField]
        private GameState.GameTimeController gameTimeController;

        [SerializeField]
        private EnemySpawner enemySpawner;

        [SerializeField]
        private BossSpawner bossSpawner;

        [SerializeField]
        private GameObject normalLight;

        [SerializeField]
        private GameObject nightModeLight;

        [SerializeField]
        private GameObject normalVolume;

        [SerializeField]
        private GameObject nightModeVolume;

        [SerializeField]
        private GameObject playerLight;

        [SerializeField]
        private int openDraftsOnStart;
        // -------------------------------------------------------------------------------------------------------------
        private void Awake()
        {
            bool hordeMode = GamemodeMessageBus.HordeMode;
            bool nightMode = GamemodeMessageBus.NightMode;
            bool eliteMode = GamemodeMessageBus.EliteMode;
            float gameTime = config.GetWinTime();

            if (PlayerPreferences.currentLevel > 999 && PlayerPreferences.currentLevel < 10000)
            {
                SideMission sideMission = MissionMessageBus.selectedSideMission;
                // Overwrites the value from GetWinTime, which for these levels already comes from
                // the same setup field.
                gameTime = sideMission.setup.gameTime;

                SideMissionSetup missionSetup = sideMission.setup;
                enemySpawner.InjectDataForSideMission(missionSetup.enemySetup, missionSetup.subWaveStartAmount, missionSetup.subWaveIncreaseAmount);
                bossSpawner.InjectDataForSideMission(missionSetup.bossSetup);
                // Side missions call InjectData twice: this overload passes the wave timings, and
                // the game time overload below runs for every level.
                gameTimeController.InjectData(missionSetup.nextWaveInterval, missionSetup.increaseSubwaveInterval, missionSetup.timeBetweenBossSpawns, missionSetup.spawnMinibossOnStart);

                // This adds to openDraftsOnStart as set in the Inspector, rather than replacing
                // it.
                if (missionSetup.openDraftOnStart) openDraftsOnStart += 1;
            }

            gameTimeController.InjectData(gameTime);
            enemySpawner.InjectDataForGamemodes(config.GetNightModeModifiers(), config.GetNightModeSpawnRateModifer(), hordeMode, eliteMode);
            bossSpawner.InjectDataForGamemodes(config.GetNightModeModifiers(), hordeMode, eliteMode);

            // Setup graphics
            normalLight.SetActive(!nightMode);
            normalVolume.SetActive(!nightMode);

            nightModeLight.SetActive(nightMode);
            nightModeVolume.SetActive(nightMode);

            // The player's own light is on only in night mode.
            playerLight.SetActive(nightMode);

            // Agent index 9 queues one more draft, stacking with any side mission draft.
            if (PlayerPreferences.currentAgent == 9) openDraftsOnStart += 1;
        }

        private void Start()
        {
            for (int i = 0; i < openDraftsOnStart; i++)
            {
                // Sends 1, 2 and so on as the argument, so two queued drafts raise level-ups with
                // 1 and then 2.
                GameplayMessageBus.InvokeLevelUp(i + 1);
            }
        }
    }
}
