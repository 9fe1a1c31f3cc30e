/*
 * Sphere trigger sensor that adds an Entity found on a sensed object as evidence, with
 * persistenceTime, whenever the object enters or stays in range and CanSee accepts it. Leaving
 * range does nothing here.
 */
using RAIN.Ontology;
using UnityEngine;

namespace RAIN.Sensors
{
    [AddComponentMenu("RAIN/Sensors/SphereSensor")]
    [RequireComponent(typeof (SphereCollider))]
    [RequireComponent(typeof (Rigidbody))]
    public class SphereSensor : RaycastSensor
    {
        private SphereCollider _collider;

        public SphereSensor()
        {
        }

        public void Start()
        {
            _collider = (SphereCollider) gameObject.collider;
        }

        protected virtual bool CreateEvidence(GameObject evidence)
        {
            var ent = evidence.GetComponent<Entity>();
            // Objects without an Entity skip the raycast, and AddEvidence runs only after CanSee
            // succeeds.
            return (ent != null && CanSee(evidence) && AddEvidence(ent, persistenceTime));
        }

        protected override void Enter(GameObject evidence)
        {
            CreateEvidence(evidence);
        }

        protected override void Stay(GameObject evidence)
        {
            CreateEvidence(evidence);
        }

        protected override void Exit(GameObject evidence)
        {
        }
    }
}
