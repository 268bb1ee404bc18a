/*
 * Returns the effect invokers of the pawns found within range of this object, so a caller can run
 * effects on them; range is inclusive 3D distance, default 5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pawn.Effects.TargetFinders
{
    public class CircleAreaTargetFinder : MonoBehaviour
    {
        [SerializeField]
        public float range = 5f;

        /// <summary>
        /// The effect invokers of the live pawns within range.
        /// </summary>
        public List<EffectInvoker> FindTargets()
        {
            return FindObjectsOfType<Pawn>().Where(x => Vector3.Distance(x.transform.position, transform.position) <= range)
                                            .Select(x => x.effectInvoker)
                                            .ToList();
        }
    }
}
