/*
 * Static event asking for the currency and XP boost effect at a position and rotation; with no
 * subscriber, invoking it does nothing.
 */
using System;
using UnityEngine;

namespace Core.Messaging
{
    public static class VfxMessageBus
    {
        public static event Action<Vector3, Quaternion> SpawnCurrencyXpBoost;
        public static void InvokeSpawnCurrencyXpBoost(Vector3 position, Quaternion rotation)
        {
            SpawnCurrencyXpBoost?.Invoke(position, rotation);
        }
    }
}
