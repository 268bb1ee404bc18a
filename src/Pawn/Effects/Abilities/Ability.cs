/*
 * An ability asset holding no data beyond its asset name.
 */
using UnityEngine;

namespace Pawn.Effects.Abilities
{
    public class Ability : ScriptableObject
    {
    }
}
