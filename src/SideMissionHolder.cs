/*
 * Rolls random side missions. A setup is chosen from the containers that progress has unlocked,
 * night mode is rolled against nightModeChance, and the location supplies a location type. It also
 * maps a location type to its flavor text by enum value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using Core.Loading;
using UnityEngine.Serialization;

namespace Missions
{
    [CreateAssetMenu(menuName = "Pellevia/SideMissions/SideMissionHolder", fileName = "SideMissionHolder", order = 0)]
    public class SideMissionHolder : ScriptableObject
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        public float sideMissionSpawnChance = 0.1f;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        public float nightModeChance = 0.25f;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        public float eliteModeChance = 0.1f;

        [SerializeField]
        private List<SideMissionSetupContainer> sideMissionSetups = new List<SideMissionSetupContainer>();

        [SerializeField]
        private List<LocalizedString> locationTypeFlavorTexts = new List<LocalizedString>();



        private SideMissionSetup GetRandomSideMissionSetup()
        {
            // One container unlocks per completed level: completedLevel 0 allows only the first,
            // and 2 allows the first three, capped at the list size.
            int unlockedContainerCount = Mathf.Min(sideMissionSetups.Count, PlayerPreferences.completedLevel + 1);
            int containerIndex = Random.Range(0, unlockedContainerCount);

            List<SideMissionSetup> containerSetups = sideMissionSetups[containerIndex].sideMissionSetups;

            // Random.Range with ints excludes the upper bound, so every setup in the container is
            // equally likely.
            int randomIndex = Random.Range(0, containerSetups.Count);
            return containerSetups[randomIndex];
        }

        public SideMission GetRandomSideMissionForLocation(SideMissionLocation location)
        {
            // Night mode is on with probability nightModeChance, while elite mode is set false for
            // every rolled side mission.
            return new SideMission()
            {
                setup = GetRandomSideMissionSetup(),
                nightMode = nightModeChance > Random.Range(0.0f, 1.0f),
                eliteMode = false,
                location = location,
                locationType = location.GetRandomLocationTypeForLocation(),
            };
        }

        public LocalizedString GetFlavorTextForLocationType(SideMissionLocationType locationType)
        {
            // Indexed by the enum's integer value, so the flavor text list must follow the enum's
            // order with no gaps.
            return locationTypeFlavorTexts[((int) locationType)];
        }
    }

    [System.Serializable]
    public class SideMissionSetupContainer
    {
        public string name;
        public List<SideMissionSetup> sideMissionSetups = new List<SideMissionSetup>();
    }
}
