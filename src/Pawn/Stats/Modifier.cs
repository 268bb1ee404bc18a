/*
 * Names the stats and the resource and defines a modifier as a value with a type; a
 * ModifierDictionary holds at most one modifier per stat, and StatContainer adds the additive
 * values and scales the sum by one plus the global ones, so 10 additive with 0.25 global gives
 * 12.5.
 */
using System;
using System.Collections.Generic;

namespace Pawn.Stats
{
    public enum StatName
    {
        EverythingMaxHealth,
        EverythingDamage,
        PlayerLuck,
        Luck
    }

    public enum ResourceName
    {
        Health
    }

    /// <summary>
    /// Additive modifiers add to a stat's value; global ones scale the sum.
    /// </summary>
    public enum ModifierType
    {
        Additive,
        Global
    }

    [Serializable]
    public class Modifier
    {
        public float value;
        public ModifierType type;

        public Modifier(float value, ModifierType type)
        {
            this.value = value;
            this.type = type;
        }
    }

    [Serializable]
    public class ModifierDictionary : Dictionary<StatName, Modifier>
    {
    }
}
