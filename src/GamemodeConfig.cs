/*
 * Holds per-game-mode tuning values and turns the current mode flags from GamemodeMessageBus into
 * concrete numbers. These are the win time, night mode enemy modifiers, a spawn rate factor and a
 * clear reward multiplier. Each getter reads the flags when called, so results follow whatever
 * level and mode are active at that moment. The localized description and flavor texts are public
 * fields with no logic attached.
 */
using Pawn.Stats;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;

namespace Missions
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Pellevia/Create GamemodeConfig", fileName = "GamemodeConfig", order = 0)]
    public class GamemodeConfig : ScriptableObject
    {
        [SerializeField]
        private float normalTime = 10f;

        [FormerlySerializedAs("survivalModeTime")]
        [SerializeField]
        private float hordeModeTime = 10f;


        [Space(10)]
        [FormerlySerializedAs("doomModeModifiers")]
        [SerializeField]
        private ModifierDictionary nightModeModifiers = new ModifierDictionary();

        [SerializeField]
        private float nightModeSpawnRateModifier = 1.2f;


        [Space(10)]
        [Header("Description Texts")]
        [SerializeField]
        public LocalizedString descriptionHordeMode;

        [SerializeField]
        public LocalizedString descriptionNightMode;

        [SerializeField]
        public LocalizedString descriptionEliteMode;


        [Space(10)]
        [Header("Flavor Texts")]
        [SerializeField]
        public LocalizedString flavorTextHordeMode;

        [SerializeField]
        public LocalizedString flavorTextNightMode;

        [SerializeField]
        public LocalizedString flavorTextEliteMode;

        [Space(10)]
        [Header("Clear rewards")]
        [FormerlySerializedAs("clearRewardMultiplierSurvivalMode")]
        [SerializeField]
        public float clearRewardMultiplierHordeMode = 0.5f;

        [FormerlySerializedAs("clearRewardMultiplierDoomMode")]
        [SerializeField]
        public float clearRewardMultiplierNightMode = 1f;

        [SerializeField]
        public float clearRewardMultiplierEliteMode = 0.5f;

        // -------------------------------------------------------------------------------------------------------------
        public float GetWinTime()
        {
            // Levels 1000 through 9999 take their time from the selected side mission's setup,
            // ahead of the horde mode check.
            if (Core.Loading.PlayerPreferences.currentLevel > 999 && Core.Loading.PlayerPreferences.currentLevel < 10000) return MissionMessageBus.selectedSideMission.setup.gameTime;
            if (GamemodeMessageBus.HordeMode) return hordeModeTime;
            
            return normalTime;
        }

        public ModifierDictionary GetNightModeModifiers()
        {
            // Outside night mode a new empty dictionary is returned, so callers can apply the
            // result without checking the flag themselves.
            if (!GamemodeMessageBus.NightMode) return new ModifierDictionary();

            return nightModeModifiers;
        }

        public float GetNightModeSpawnRateModifer()
        {
            // A factor of 1 leaves the spawn rate unchanged when night mode is off.
            if (!GamemodeMessageBus.NightMode) return 1;

            return nightModeSpawnRateModifier;
        }

        public int GetClearReward(int baseReward)
        {
            float rewardMultiplier = 1;
            
            // Bonuses add onto a base of 1. With horde and elite on at their defaults of 0.5, the
            // multiplier is 2.
            rewardMultiplier += GamemodeMessageBus.HordeMode ? clearRewardMultiplierHordeMode : 0f;
            rewardMultiplier += GamemodeMessageBus.NightMode ? clearRewardMultiplierNightMode : 0f;
            rewardMultiplier += GamemodeMessageBus.EliteMode ? clearRewardMultiplierEliteMode : 0f;
            
            // The cast truncates toward zero: a base of 101 with multiplier 1.5 gives 151.5,
            // returned as 151.
            return (int)(baseReward * rewardMultiplier);
        }
    }
}
