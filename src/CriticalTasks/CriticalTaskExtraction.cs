/*
 * Extraction task asset that spawns an objective zone prefab. Its reward is a timed modifier
 * effect that adds 42.5 to Luck.
 */
using Pawn.Effects.CommandPattern;
using Pawn.Effects.ConcreteEffects;
using Pawn.Stats;
using UnityEngine;

namespace Missions.CriticalTasks
{
    [CreateAssetMenu(menuName = "Pellevia/Critical Tasks/Critical Task: Extraction", fileName = "CT_Extraction", order = 0)]
    public class CriticalTaskExtraction : CriticalTask
    {
        [SerializeField]
        private CriticalTaskExtractionObjectiveZone zonePrefab;

        public override GameObject Prefab => zonePrefab.gameObject;
        public override Effect RewardBuff
        {
            get
            {
                // A fresh dictionary and effect are built on every read, so each reward applies
                // its own instance.
                var buffModifiers = new ModifierDictionary
                {
                    { StatName.Luck, new Modifier(42.5f, ModifierType.Additive) },
                };
                
                return new DurationalModifierEffect(buffModifiers, 0.2f);
            }
        }
    }
}
