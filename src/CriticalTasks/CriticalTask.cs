/*
 * Defines an abstract asset for one timed critical task. Its time limit, localized texts and type
 * tag are set in the Inspector and exposed read-only. Each subclass supplies the prefab to spawn
 * and the reward effect, which CriticalTaskController reads when it spawns, times and rewards the
 * task.
 */
using Pawn.Effects.CommandPattern;
using UnityEngine;
using UnityEngine.Localization;

namespace Missions.CriticalTasks
{
    public abstract class CriticalTask : ScriptableObject
    {
        [SerializeField]
        private float timeLimitInSeconds = 90f;

        [SerializeField]
        private LocalizedString taskTitle;

        [SerializeField]
        private LocalizedString taskDescription;

        [SerializeField]
        private LocalizedString taskFlavorText;

        [SerializeField]
        private LocalizedString objective;

        [SerializeField]
        private CriticalTaskType type;

        public abstract GameObject Prefab { get; }
        /// <summary>
        /// A subclass may build a new effect on every read, as the extraction task does.
        /// </summary>
        public abstract Effect RewardBuff { get; }

        public float TimeLimitInSeconds => timeLimitInSeconds;
        public LocalizedString TaskTitle => taskTitle;
        public LocalizedString TaskDescription => taskDescription;
        public LocalizedString TaskFlavorText => taskFlavorText;
        public LocalizedString Objective => objective;
        public CriticalTaskType Type => type;
    }
}
