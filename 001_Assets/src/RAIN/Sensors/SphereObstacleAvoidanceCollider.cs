/*
 * Obstacle avoidance collider whose Radius is the radius of the SphereCollider fetched in Start.
 * The RequireComponent attributes make Unity add that collider and a Rigidbody.
 */
using UnityEngine;

namespace RAIN.Sensors
{
    [AddComponentMenu("RAIN/Obstacle Avoidance/SphereObstacleAvoidanceCollider")]
    [RequireComponent(typeof (SphereCollider))]
    [RequireComponent(typeof (Rigidbody))]
    public class SphereObstacleAvoidanceCollider : ObstacleAvoidanceCollider
    {
        [System.NonSerialized]
        private SphereCollider _collider;

        public SphereObstacleAvoidanceCollider()
        {
        }

        public override float Radius
        {
            get
            {
                if (_collider != null)
                {
                    return _collider.radius;
                }

                // Radius reports zero until Start has run.
                return 0.0f;
            }
        }

        public void Start()
        {
            _collider = (SphereCollider) gameObject.collider;
        }
    }
}
