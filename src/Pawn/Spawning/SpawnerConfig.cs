/*
 * An empty asset type that spawner set-ups refer to by reference.
 */
using UnityEngine;

namespace Pawn.Spawning
{
    public class SpawnerConfig : ScriptableObject
    {
    }
}
