using UnityEngine;

namespace RAIN.Core
{
	/// <summary>The kind of target a MoveLookTarget holds.</summary>
	public enum MoveLookTargetType
	{
		None = 0,
		Invalid = None,
		Vector = 1
	}

	/// <summary>
	/// A move or look target: a position in the world. GetMoveTarget gives it as a Kinematic whose
	/// velocity is estimated from the position saved by the last SaveLastPosition.
	/// </summary>
	[System.Serializable]
	public class MoveLookTarget
	{
		/// <summary>The distance within which this target counts as reached.</summary>
		public float closeEnoughDistance = 0.1f;

		private MoveLookTargetType targetType = MoveLookTargetType.None;
		private Vector3 vectorTarget = Vector3.zero;
		private Vector3 lastPosition = Vector3.zero;
		private bool hasLastPosition = false;

		public MoveLookTarget()
		{
		}

		public MoveLookTargetType TargetType
		{
			get { return this.targetType; }
		}

		public Vector3 VectorTarget
		{
			get { return this.vectorTarget; }
			set
			{
				this.vectorTarget = value;
				this.targetType = MoveLookTargetType.Vector;
			}
		}

		/// <summary>The target as a Kinematic, or null when there is no target.</summary>
		public Kinematic GetMoveTarget(float deltaTime)
		{
			if (this.targetType == MoveLookTargetType.None)
			{
				return null;
			}
			Kinematic k = new Kinematic();
			k.Position = this.vectorTarget;
			if (this.hasLastPosition && deltaTime > 0f)
			{
				k.Velocity = (this.vectorTarget - this.lastPosition) / deltaTime;
			}
			return k;
		}

		public void SaveLastPosition()
		{
			this.lastPosition = this.vectorTarget;
			this.hasLastPosition = this.targetType != MoveLookTargetType.None;
		}
	}
}
