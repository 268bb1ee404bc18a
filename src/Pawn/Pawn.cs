using Pawn.Effects;
using Pawn.Stats;
using UnityEngine;

namespace Pawn
{
    public enum PawnState
    {
        Idle,
        Moving,
        Attacking
    }

    /// <summary>
    /// A fighter in the level: its stats, its health and the invoker that runs effects on it.
    /// </summary>
    public class Pawn : MonoBehaviour
    {
        [SerializeField]
        private ModifierDictionary baseStats = new ModifierDictionary
        {
            { StatName.EverythingMaxHealth, new Modifier(100f, ModifierType.Additive) },
            { StatName.EverythingDamage, new Modifier(10f, ModifierType.Additive) },
        };

        [System.NonSerialized]
        public EffectInvoker effectInvoker;

        protected float health;

        public StatContainer StatContainer { get; private set; }
        public float MaxHealth => StatContainer.GetStatValue(StatName.EverythingMaxHealth);

        protected virtual void Awake()
        {
            StatContainer = new StatContainer(baseStats);
            effectInvoker = new EffectInvoker(this);
            health = MaxHealth;
        }

        protected virtual void Update()
        {
            effectInvoker.Update();
        }

        public float GetResourceValue(ResourceName resourceName) => health;

        /// <summary>
        /// Takes health; with none left the pawn dies and leaves the level.
        /// </summary>
        public void TakeDamage(float damage)
        {
            health -= damage;
            if (health <= 0) Destroy(gameObject);
        }
    }
}
