/*
 * Describes a place where side missions can appear: its title, continent, unlock threshold, and
 * the location types it allows. IsAvailable compares the threshold with the player's completed
 * levels. GetRandomLocationTypeForLocation picks evenly among the enabled types.
 */
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    [CreateAssetMenu(menuName = "Pellevia/SideMissions/SideMissionLocation", fileName = "SideMissionLocation_", order = 0)]
    public class SideMissionLocation : ScriptableObject
    {
        /// <summary>
        /// The threshold is inclusive: with minimumCompletedMissions 3, the location becomes
        /// available once completedLevel reaches 3.
        /// </summary>
        public bool IsAvailable => minimumCompletedMissions <= PlayerPreferences.completedLevel;
        // -------------------------------------------------------------------------------------------------------------
        [SerializeField]
        public int id;

        [SerializeField]
        public LocalizedString title;

        [SerializeField]
        public LocalizedString continent;

        [SerializeField]
        [Min(1)]
        public int minimumCompletedMissions;

        [SerializeField]
        private bool bunker;

        [SerializeField]
        private bool city;

        [SerializeField]
        private bool facility;

        [SerializeField]
        private bool oilRefinery;

        [SerializeField]
        private bool suburb;

        [SerializeField]
        private bool tundra;

        [SerializeField]
        private bool jungle;

        // -------------------------------------------------------------------------------------------------------------
        public SideMissionLocationType GetRandomLocationTypeForLocation()
        {
            // The list is rebuilt on every call from the seven flags, and each enabled type gets
            // the same chance.
            List<SideMissionLocationType> allowedTypes = new List<SideMissionLocationType>();
            if (bunker) allowedTypes.Add(SideMissionLocationType.Bunker);
            if (city) allowedTypes.Add(SideMissionLocationType.City);
            if (facility) allowedTypes.Add(SideMissionLocationType.Facility);
            if (oilRefinery) allowedTypes.Add(SideMissionLocationType.OilRefinery);
            if (suburb) allowedTypes.Add(SideMissionLocationType.Suburb);
            if (tundra) allowedTypes.Add(SideMissionLocationType.Tundra);
            if (jungle) allowedTypes.Add(SideMissionLocationType.Jungle);

            // At least one flag must be set. With none, the list is empty, Random.Range returns 0,
            // and indexing the list throws.
            return allowedTypes[UnityEngine.Random.Range(0, allowedTypes.Count)];
        }
    }
}
