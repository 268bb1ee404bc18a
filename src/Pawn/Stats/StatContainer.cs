using System.Collections.Generic;

namespace Pawn.Stats
{
    /// <summary>
    /// A stat is its base value plus its additive modifiers, times one plus its global ones. The
    /// pawn's base values are the additive modifiers it starts with, which never come off.
    /// </summary>
    public class StatContainer
    {
        private readonly List<ModifierDictionary> modifiers = new List<ModifierDictionary>();

        public StatContainer(ModifierDictionary baseValues)
        {
            modifiers.Add(baseValues);
        }

        public void AddModifiers(ModifierDictionary modifierDictionary) => modifiers.Add(modifierDictionary);

        public void RemoveModifiers(ModifierDictionary modifierDictionary) => modifiers.Remove(modifierDictionary);

        public float GetStatValue(StatName statName)
        {
            float additive = 0;
            float global = 0;
            foreach (ModifierDictionary modifierDictionary in modifiers)
            {
                if (!modifierDictionary.TryGetValue(statName, out Modifier modifier)) continue;
                if (modifier.type == ModifierType.Additive) additive += modifier.value;
                else global += modifier.value;
            }
            return additive * (1 + global);
        }
    }
}
