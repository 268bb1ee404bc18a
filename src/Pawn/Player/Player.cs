/*
 * The player pawn; its Awake publishes itself and its transform in statics that enemy code reads.
 */
using UnityEngine;

namespace Pawn.Player
{
    public class Player : Pawn
    {
        public static Player player;
        public static Transform playerTransform;

        protected override void Awake()
        {
            base.Awake();
            player = this;
            playerTransform = transform;
        }
    }
}
