using System;
using UnityEngine;

namespace Core.Messaging
{
    public static class GameplayMessageBus
    {
        /// <summary>
        /// Opens a level-up draft; the number counts the drafts from 1.
        /// </summary>
        public static event Action<int> LevelUp;
        public static void InvokeLevelUp(int level)
        {
            LevelUp?.Invoke(level);
        }

        /// <summary>
        /// Carries the index of the miniboss that died.
        /// </summary>
        public static event Action<int> MinibossDeath;
        public static void InvokeMinibossDeath(int minibossIndex)
        {
            MinibossDeath?.Invoke(minibossIndex);
        }

        public static event Action<Vector3> SpawnCriticalTaskLootboxPickup;
        public static void InvokeSpawnCriticalTaskLootboxPickup(Vector3 position)
        {
            SpawnCriticalTaskLootboxPickup?.Invoke(position);
        }
    }
}
