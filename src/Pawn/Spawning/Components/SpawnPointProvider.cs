using UnityEngine;

namespace Pawn.Spawning.Components
{
    public class SpawnPointProvider : MonoBehaviour
    {
        [SerializeField]
        private Vector3 levelAreaMin = new Vector3(-100, -100, -100);

        [SerializeField]
        private Vector3 levelAreaMax = new Vector3(100, 100, 100);

        /// <summary>
        /// The valid spawn point nearest the position: the position held inside the level's area.
        /// </summary>
        public Vector3 GetSpawnPointAroundPosition(Vector3 position)
        {
            return new Vector3(Mathf.Clamp(position.x, levelAreaMin.x, levelAreaMax.x),
                               Mathf.Clamp(position.y, levelAreaMin.y, levelAreaMax.y),
                               Mathf.Clamp(position.z, levelAreaMin.z, levelAreaMax.z));
        }
    }
}
