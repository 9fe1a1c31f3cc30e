/*
 * Marks a volume, the combined bounds of the object's child colliders, that path code can test
 * points or bounds against. Start computes the bounds and adds the component to the shared
 * RAINPathManager.graphModifiers list, and OnDestroy removes it. Each Intersects call returns
 * false while the object or isActive is off, and recomputes the bounds first if the transform's
 * position differs from origin.
 */
using UnityEngine;
using System.Collections.Generic;

using RAIN.Core;

namespace RAIN.Path.Dynamic
{
	[AddComponentMenu("RAIN/Path/GraphModifier")]
	public class GraphModifier : RAINComponent
	{
		public bool unwalkable = true;
		public float multiplier = 1.0f;
		public bool isActive = true;
		public Vector3 scale = Vector3.one;
		public Vector3 padding = Vector3.zero;
		
		protected Bounds bounds = new Bounds();
		protected Vector3 origin = Vector3.zero;
		
		private Collider[] myColliders;
		
		public virtual void Start()
		{
			RecalculateBounds();
			RAINPathManager.graphModifiers.Add(this);
		}
		
		public virtual bool Intersects(Vector3 point)
		{
			if (gameObject.activeInHierarchy == false)
			{
				return false;
			}
			if (isActive == false)
			{
				return false;
			}
			if (this.transform.position != origin)
			{
				RecalculateBounds();
			}
			if (bounds.Contains(point) == true)
			{
				return true;
			}
			return false;
		}
		
		public virtual bool Intersects(Bounds intersect)
		{
			if (gameObject.activeInHierarchy == false)
			{
				return false;
			}
			if (isActive == false)
			{
				return false;
			}
			if (this.transform.position != origin)
			{
				RecalculateBounds();
			}
			if ((isActive == true) && (bounds.Intersects(intersect) == true))
			{
				return true;
			}
			return false;
		}
		
		public virtual void OnDestroy()
		{			
			RAINPathManager.graphModifiers.Remove(this);
		}
		
		public virtual void RecalculateBounds()
		{
			bounds = new Bounds();
			
			myColliders = gameObject.GetComponentsInChildren<Collider>();
			// With no colliders, the bounds stay empty at the world origin before expansion.
			if ((myColliders != null) && (myColliders.Length > 0))
			{
				bounds = myColliders[0].bounds;
				for (int i = 1; i < myColliders.Length; ++i)
				{
					bounds.Encapsulate(myColliders[i].bounds);
				}
			}
			// Expand grows the total size, so size 4 with scale 1.5 and padding 0.5 grows by 2 + 1
			// to 7, with padding added on each side.
			bounds.Expand(new Vector3(
				(bounds.size.x * (scale.x - 1.0f)) + padding.x + padding.x, 
				(bounds.size.y * (scale.y - 1.0f)) + padding.y + padding.y,
				(bounds.size.z * (scale.z - 1.0f)) + padding.z + padding.z));
				
			origin = this.transform.position;
		}
	}
}
