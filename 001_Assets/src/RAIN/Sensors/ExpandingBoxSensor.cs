using RAIN.Ontology;
using UnityEngine;

namespace RAIN.Sensors
{
	/// <summary>
	/// A sensor whose box (its BoxCollider trigger) grows each frame by expandRate per second from minSize up to
	/// maxSize; Reset brings it back to minSize. Objects with an Entity that enter the box (trigger messages), or
	/// that Sense finds inside it, become beliefs.
	/// </summary>
	[AddComponentMenu("RAIN/Sensors/ExpandingBoxSensor")]
	[RequireComponent(typeof(BoxCollider))]
	[RequireComponent(typeof(Rigidbody))]
	public class ExpandingBoxSensor : RaycastSensor
	{
		public Vector3 minSize = new Vector3(1, 1, 1);
		public Vector3 maxSize = new Vector3(50, 10, 50);
		public Vector3 expandRate = new Vector3(30, 2, 30);

		[System.NonSerialized]
		private Vector3 currentSize;
		[System.NonSerialized]
		private bool sized = false;

		public ExpandingBoxSensor()
		{
		}

		/// <summary>The size of the box now.</summary>
		public Vector3 CurrentSize
		{
			get { return this.sized ? this.currentSize : this.minSize; }
		}

		public void Start()
		{
			SetSize(this.minSize);
		}

		public new void Update()
		{
			base.Update();
			Vector3 size = CurrentSize + this.expandRate * Time.deltaTime;
			SetSize(new Vector3(Mathf.Min(size.x, this.maxSize.x), Mathf.Min(size.y, this.maxSize.y), Mathf.Min(size.z, this.maxSize.z)));
		}

		public override void Reset()
		{
			base.Reset();
			SetSize(this.minSize);
		}

		/// <summary>Takes as evidence every active Entity whose position lies in the box now.</summary>
		public override void Sense()
		{
			Bounds box = new Bounds(this.transform.position, CurrentSize);
			foreach (Entity entity in Object.FindObjectsOfType<Entity>())
			{
				if (entity != null && entity.gameObject.activeInHierarchy && box.Contains(entity.transform.position))
				{
					CreateEvidence(entity.gameObject);
				}
			}
		}

		protected virtual bool CreateEvidence(GameObject evidence)
		{
			Entity entity = evidence.GetComponent<Entity>();
			return entity != null && CanSee(evidence) && AddEvidence(entity, this.persistenceTime);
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

		private void SetSize(Vector3 size)
		{
			this.currentSize = size;
			this.sized = true;
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				box.size = size;
			}
		}
	}
}
