/*
 * Resolves the horde, night and elite mode flags from the current level and stored preferences,
 * and broadcasts changes to them. Levels above 9999 have every mode off. Levels from 1000 up never
 * use horde mode, and they take night and elite from the selected side mission when one is set.
 * Below 1000, all three flags are read from and written to PlayerPreferences.
 */
using System;
using Core.Loading;
using Core.Messaging;
using UnityEngine;

namespace Missions
{
    public static class GamemodeMessageBus
    {
        public static bool HordeMode
        {
            get
            {
                // Together with the next check, this turns horde mode off for every level from
                // 1000 up.
                if (PlayerPreferences.currentLevel > 9999) return false;
                if (PlayerPreferences.currentLevel > 999) return false;
                
                return PlayerPreferences.hordeMode;
            }
        }

        public static event Action<bool> OnSetHordeMode;
        public static void InvokeOnSetHordeMode(bool isHordeMode)
        {
            // The value is stored only below level 1000, but listeners get the passed value at
            // every level, even where the getter ignores it.
            if(PlayerPreferences.currentLevel < 1000) PlayerPreferences.hordeMode = isHordeMode;
            
            OnSetHordeMode?.Invoke(isHordeMode);
        }
        // -------------------------------------------------------------------------------------------------------------
        public static bool NightMode
        {
            get
            {
                if (PlayerPreferences.currentLevel > 9999) return false;
                // Applies the side mission's rolled flag when a side mission is selected.
                // Otherwise it falls back to the stored preference.
                if (PlayerPreferences.currentLevel > 999 && MissionMessageBus.selectedSideMission != null) return MissionMessageBus.selectedSideMission.nightMode;
                
                return PlayerPreferences.nightMode;
            }
        }

        public static event Action<bool> OnSetNightMode;
        public static void InvokeOnSetNightMode(bool isNightMode)
        {
            // Same rule as horde mode: only levels below 1000 persist the flag.
            if(PlayerPreferences.currentLevel < 1000) PlayerPreferences.nightMode = isNightMode;
            
            OnSetNightMode?.Invoke(isNightMode);
        }
        // -------------------------------------------------------------------------------------------------------------
        public static bool EliteMode
        {
            get
            {
                if (PlayerPreferences.currentLevel > 9999) return false;
                // Same rule as night mode: the side mission's flag applies when
                // selectedSideMission is set.
                if (PlayerPreferences.currentLevel > 999 && MissionMessageBus.selectedSideMission != null) return MissionMessageBus.selectedSideMission.eliteMode;
                
                return PlayerPreferences.eliteMode;
            }
        }

        public static event Action<bool> OnSetEliteMode;
        public static void InvokeOnSetEliteMode(bool isEliteMode)
        {
            // Same rule again: levels from 1000 up notify listeners without storing the flag.
            if(PlayerPreferences.currentLevel < 1000) PlayerPreferences.eliteMode = isEliteMode;
            
            OnSetEliteMode?.Invoke(isEliteMode);
        }
    }
}
