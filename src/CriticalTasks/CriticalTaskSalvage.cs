/*
 * Task asset for a salvage objective that spawns the salvage zone prefab and rewards a timed buff.
 */
using Pawn.Effects;
using Pawn.Effects.CommandPattern;
using Pawn.Effects.ConcreteEffects;
using Pawn.Stats;
using UnityEngine;

namespace Missions.CriticalTasks
{
    [CreateAssetMenu(fileName = "CT_Salvage", menuName = "Pellevia/Critical Tasks/Critical Task: Salvage", order = 0)]
    public class CriticalTaskSalvage : CriticalTask
    {
        [SerializeField] private CriticalTaskSalvageObjectiveZone zonePrefab;
        public override GameObject Prefab => zonePrefab.gameObject;

        public override Effect RewardBuff
        {
            get
            {
                // Builds a new buff on each read: global modifiers of 0.4 to EverythingDamage and
                // EverythingMaxHealth, lasting 60 in the effect's own duration units.
                var globalModifiers = new ModifierDictionary();
                globalModifiers.Add(StatName.EverythingDamage, new Modifier(.4f, ModifierType.Global));
                globalModifiers.Add(StatName.EverythingMaxHealth, new Modifier(.4f, ModifierType.Global));
                return new DurationalModifierEffect(globalModifiers, 60);
            }
        }
    }
}
