/*
 * Adds an optional line-of-sight test to trigger sensing. CanSee casts a ray from raycastLocation
 * toward the target's position, limited to that distance and to layerMask, and accepts only a
 * first hit on the target or one of its descendants. Update lets visualize also lift the base
 * class's Stay throttling before the base timer runs.
 */
using RAIN.Core;
using UnityEngine;

namespace RAIN.Sensors
{
    public abstract class RaycastSensor : TriggerSensor
    {
        public bool useRaycastTest;
        public LayerMask layerMask = -1;
        public Transform raycastLocation;

        public bool visualize;

        protected RaycastSensor()
        {
        }

        public void Update()
        {
            allowConstantUpdates = visualize;
            base.Update();
        }

        public bool CanSee(GameObject target)
        {
            // When the test is off or no origin is set, every target counts as visible.
            if (!useRaycastTest)
            {
                return true;
            }

            if (raycastLocation == null)
            {
                return true;
            }

            Vector3 direction = target.transform.position - raycastLocation.position;
            RaycastHit info;
            if (Physics.Raycast(raycastLocation.position, direction.normalized, out info, direction.magnitude, layerMask))
            {
                if (info.collider.gameObject.transform.IsChildOf(target.transform))
                {
                    if (visualize)
                    {
                        Debug.DrawLine(raycastLocation.position, target.transform.position, Color.green);
                    }

                    return true;
                }

                if (visualize)
                {
                    Debug.DrawLine(raycastLocation.position, target.transform.position, Color.red);
                }
            }

            // A ray that hits nothing also ends here.
            return false;
        }
    }
}
