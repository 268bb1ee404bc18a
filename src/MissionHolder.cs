/*
 * Keeps the ordered list of main missions and sets each one's unlock flag from saved progress.
 */
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;
using UnityEngine.Serialization;

namespace Missions
{
    [CreateAssetMenu(menuName = "Pellevia/Mission/MissionHolder", fileName = "MissionHolder_", order = 0)]
    public class MissionHolder : ScriptableObject
    {
        public void LoadMissionUnlockStatus()
        {
            for (int i = 0; i < missions.Count; i++)
            {
                // A mission's position in the list decides unlocking, not unlockIndex: with
                // completedLevel 2, the first three missions unlock.
                missions[i].isUnlocked = i <= PlayerPreferences.completedLevel;
            }
        }

        [SerializeField]
        public List<Mission> missions = new List<Mission>();
    }
}
