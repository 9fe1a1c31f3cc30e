/*
 * Maintains the set of obstacles currently overlapping this trigger, with one PhysicalEntity per
 * entering collider. OnTriggerEnter rejects null, trigger and ignored colliders, and also terrain
 * unless collideWithTerrain is set. It then uses the Agent of a RAINAgent on the collider's
 * object, or else an entity estimated from the collider's bounds. OnTriggerExit removes the entry.
 * Ignoring takes effect at entry, and CullIgnoredColliders also applies it to colliders already
 * tracked. Subclasses supply Radius.
 */
using System.Collections.Generic;
using RAIN.Core;
using UnityEngine;

namespace RAIN.Sensors
{
    public abstract class ObstacleAvoidanceCollider : RAINComponent
    {
        public abstract float Radius { get; }

        public bool collideWithTerrain;

        [System.NonSerialized]
        protected Dictionary<Collider, PhysicalEntity> obstacles = new Dictionary<Collider, PhysicalEntity>();

        [System.NonSerialized]
        protected List<Collider> ignored = new List<Collider>();

        public ObstacleAvoidanceCollider()
        {
        }

        public ICollection<PhysicalEntity> Obstacles
        {
            get { return obstacles.Values; }
        }

        public void IgnoreColliders(Collider[] colliders)
        {
            // Replaces the whole list. A collider dropped from the list returns to obstacles only
            // when it enters the trigger again.
            ignored = new List<Collider>(colliders);
            CullIgnoredColliders();
        }

        public void IgnoreCollider(Collider c)
        {
            if (!ignored.Contains(c))
            {
                ignored.Add(c);
            }

            CullIgnoredColliders();
        }

        public void CullIgnoredColliders()
        {
            foreach (Collider ignore in ignored)
            {
                if (obstacles.ContainsKey(ignore))
                {
                    obstacles.Remove(ignore);
                }
            }
        }

        public void OnTriggerEnter(Collider sensedObject)
        {
            if (sensedObject == null)
            {
                return;
            }
            if (!collideWithTerrain && sensedObject is TerrainCollider)
            {
                return;
            }
            if (sensedObject.isTrigger)
            {
                return;
            }

            if (ignored.Contains(sensedObject))
            {
                return;
            }

            PhysicalEntity find = null;
            RAINAgent agent = sensedObject.transform.gameObject.GetComponent<RAINAgent>();
            if (agent != null)
            {
                find = agent.Agent;
            }

            if (find == null)
            {
                // Set up a temporary PhysicalEntity with estimated values.
                find = new PhysicalEntity();
                find.Collider = sensedObject;
                find.Kinematic.Position = sensedObject.transform.position;
                Vector3 ext = sensedObject.bounds.extents;
                // Uses the larger horizontal half-extent and ignores height, so extents (1, 5, 2)
                // give a radius of 2.
                find.Radius = Mathf.Max(ext.x, ext.z);
            }

            if (find != null && !obstacles.ContainsKey(sensedObject))
            {
                obstacles.Add(sensedObject, find);
            }
        }

        public void OnTriggerExit(Collider sensedObject)
        {
            if (sensedObject != null)
            {
                obstacles.Remove(sensedObject);
            }
        }
    }
}
