/*
 * One circular capture area that tells whether the player is inside it and shows that state
 * through two sprites. The outline turns to the active colour while the player is present, and the
 * fill sprite grows with the progress value passed in by the objective that owns the zone. When
 * the progress reaches 1, both sprites are hidden until the zone is enabled again.
 */
using Pawn.Effects.TargetFinders;
using Pawn.Player;
using Pawn;
using System.Linq;
using UnityEngine;

namespace Missions.CriticalTasks
{
    public class CriticalTaskZone : MonoBehaviour
    {
        [SerializeField] private CircleAreaTargetFinder targetFinder;
        [SerializeField] private Color startColor = Color.yellow;
        [SerializeField] private Color activeColor = Color.green;

        [SerializeField] private SpriteRenderer sprite;
        [SerializeField] private SpriteRenderer spriteFill;

        [SerializeField] private float spriteScaleMultiplier = .8f;
        /// <summary>
        /// Example: a range of 5 with the default multiplier of 0.8 gives an outline scale of 4.
        /// </summary>
        private float SpriteScale => targetFinder.range * spriteScaleMultiplier;

        /// <summary>
        /// Runs a fresh area query on every read, so each frame makes several queries from this
        /// class and its owning objective.
        /// </summary>
        public bool IsPlayerInsideZone => targetFinder.FindTargets().Contains(Player.player.effectInvoker);

        /// <summary>
        /// Editor-only hook: it fills in a missing target finder from the same object and resizes
        /// the outline to match the range.
        /// </summary>
        private void OnValidate()
        {
            if (!targetFinder)
            {
                targetFinder = GetComponent<CircleAreaTargetFinder>();
            }
            RefreshScale();
        }

        private void OnEnable()
        {
            // Re-shows the sprites that a completed progress display hid.
            sprite.enabled = true;
            spriteFill.enabled = true;
        }

        private void Update()
        {
            sprite.color = IsPlayerInsideZone ? activeColor : startColor;
            spriteFill.color = IsPlayerInsideZone ? activeColor : startColor;
        }

        public void DisplayZoneProgress(float progress)
        {
            // The fill is scaled uniformly to the progress value, from 0 at empty to 1 at full.
            spriteFill.transform.localScale = new Vector3(progress, progress, progress);
            if(progress == 1)
            {
                sprite.enabled = false;
                spriteFill.enabled = false;
            }
        }

        private void RefreshScale()
        {
            sprite.transform.localScale = new Vector3(SpriteScale, SpriteScale, SpriteScale);
        }
    }
}
