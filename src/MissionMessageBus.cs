/*
 * Static hub that holds the currently selected mission and side mission. It raises events when a
 * mission is selected or unlocked, or when a side mission is selected or rerolled. Selection
 * stores the choice before invoking listeners, so handlers and later readers such as
 * GamemodeMessageBus already see it.
 */
using System;
using UnityEngine;

namespace Missions
{
    public class MissionMessageBus : MonoBehaviour
    {
        public static Mission selectedMission;
        public static SideMission selectedSideMission;
        public static event Action<Mission> OnSelectMission;
        public static void InvokeOnSelectMission(Mission mission)
        {
            selectedMission = mission;
            OnSelectMission?.Invoke(mission);
        }
        
        public static event Action<Mission> OnUnlockMission;
        public static void InvokeOnUnlockMission(Mission mission)
        {
            // Unlike selection, unlocking stores nothing here and only notifies listeners.
            OnUnlockMission?.Invoke(mission);
        }

        public static event Action<SideMission> OnSelectSideMission;
        public static void InvokeOnSelectSideMission(SideMission sideMission)
        {
            selectedSideMission = sideMission;
            OnSelectSideMission?.Invoke(sideMission);
        }

        public static event Action OnRerollSideMission;
        public static void InvokeOnRerollSideMission() => OnRerollSideMission?.Invoke();
    }

    /// <summary>
    /// One rolled side mission: the chosen setup, its night and elite flags, and the location and
    /// location type picked for it.
    /// </summary>
    public class SideMission
    {
        [SerializeField]
        public SideMissionSetup setup;

        [SerializeField]
        public bool nightMode;

        [SerializeField]
        public bool eliteMode;

        [SerializeField]
        public SideMissionLocation location;

        [SerializeField]
        public SideMissionLocationType locationType;
    }
}
