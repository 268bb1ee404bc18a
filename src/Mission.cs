/*
 * Data asset for one main mission: icon, localized texts, unlock index and currency reward, plus a
 * runtime unlock flag.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    [CreateAssetMenu(menuName = "Pellevia/Mission/Mission", fileName = "Mission_", order = 0)]
    public class Mission : ScriptableObject
    {
        [SerializeField]
        public int unlockIndex;

        [SerializeField]
        public Sprite icon;

        [SerializeField]
        public LocalizedString title;

        [SerializeField]
        public LocalizedString continent;

        [SerializeField]
        public LocalizedString target;

        [SerializeField]
        public LocalizedString task;

        [SerializeField]
        public LocalizedString flavor;

        [SerializeField]
        public int currencyReward;

        /// <summary>
        /// NonSerialized, so the flag is never saved with the asset; MissionHolder recomputes it
        /// from progress.
        /// </summary>
        [System.NonSerialized]
        public bool isUnlocked;
    }
}
