using UnityEngine;

namespace RAIN.Core
{
	/// <summary>
	/// Position, orientation (Euler degrees), velocity and angular velocity (degrees per second) of a physical
	/// entity, with its limits. Velocities added during a frame are integrated by Update and then start over.
	/// </summary>
	[System.Serializable]
	public class Kinematic
	{
		private Vector3 position = Vector3.zero;
		private Vector3 orientation = Vector3.zero;
		private Vector3 velocity = Vector3.zero;
		private Vector3 rotation = Vector3.zero;
		private bool velocitySetThisFrame = false;

		private float maxSpeed = 1.0f;
		private float maxAcceleration = 1.0f;
		private float maxRotationRate = 180.0f;
		private float maxAngularAcceleration = 90.0f;
		private float stepUpHeight = 0.5f;
		private bool maxAppliesToY = false;

		public Kinematic()
		{
		}

		public Kinematic(Kinematic other)
		{
			if (other == null)
			{
				return;
			}
			this.position = other.position;
			this.orientation = other.orientation;
			this.velocity = other.velocity;
			this.rotation = other.rotation;
			this.maxSpeed = other.maxSpeed;
			this.maxAcceleration = other.maxAcceleration;
			this.maxRotationRate = other.maxRotationRate;
			this.maxAngularAcceleration = other.maxAngularAcceleration;
			this.stepUpHeight = other.stepUpHeight;
			this.maxAppliesToY = other.maxAppliesToY;
		}

		public Vector3 Position
		{
			get { return this.position; }
			set { this.position = value; }
		}

		/// <summary>Euler angles in degrees, as Transform.eulerAngles.</summary>
		public Vector3 Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		public Vector3 Velocity
		{
			get { return this.velocity; }
			set { this.velocity = value; }
		}

		/// <summary>Angular velocity in degrees per second about each Euler axis.</summary>
		public Vector3 Rotation
		{
			get { return this.rotation; }
			set { this.rotation = value; }
		}

		public float Speed
		{
			get { return this.velocity.magnitude; }
		}

		public float MaxSpeed
		{
			get { return this.maxSpeed; }
			set { this.maxSpeed = value; }
		}

		public float MaxAcceleration
		{
			get { return this.maxAcceleration; }
			set { this.maxAcceleration = value; }
		}

		public float MaxRotationRate
		{
			get { return this.maxRotationRate; }
			set { this.maxRotationRate = value; }
		}

		public float MaxAngularAcceleration
		{
			get { return this.maxAngularAcceleration; }
			set { this.maxAngularAcceleration = value; }
		}

		public float StepUpHeight
		{
			get { return this.stepUpHeight; }
			set { this.stepUpHeight = value; }
		}

		/// <summary>Whether MaxSpeed also limits the Y part of the velocity.</summary>
		public bool MaxAppliesToY
		{
			get { return this.maxAppliesToY; }
			set { this.maxAppliesToY = value; }
		}

		/// <summary>Sets this frame's velocity and angular velocity.</summary>
		public void SetVelocity(Vector3 newVelocity, Vector3 newAngularVelocity)
		{
			this.velocity = newVelocity;
			this.rotation = newAngularVelocity;
			this.velocitySetThisFrame = true;
		}

		/// <summary>Sets this frame's angular velocity, keeping the velocity set this frame.</summary>
		public void SetAngularVelocity(Vector3 newAngularVelocity)
		{
			if (!this.velocitySetThisFrame)
			{
				this.velocity = Vector3.zero;
			}
			this.rotation = newAngularVelocity;
			this.velocitySetThisFrame = true;
		}

		/// <summary>
		/// Adds to this frame's velocity and angular velocity (the first call of a frame starts from zero);
		/// with replace the given values take the place of what was set this frame.
		/// </summary>
		public void AddVelocity(Vector3 addedVelocity, Vector3 addedAngularVelocity, bool replace)
		{
			if (replace || !this.velocitySetThisFrame)
			{
				this.velocity = Vector3.zero;
				this.rotation = Vector3.zero;
			}
			this.velocity += addedVelocity;
			this.rotation += addedAngularVelocity;
			this.velocitySetThisFrame = true;
		}

		/// <summary>
		/// Moves and turns by this frame's velocities within the limits; a frame in which nothing was set stands still.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (!this.velocitySetThisFrame)
			{
				this.velocity = Vector3.zero;
				this.rotation = Vector3.zero;
			}
			this.velocitySetThisFrame = false;

			if (this.maxAppliesToY)
			{
				if (this.velocity.magnitude > this.maxSpeed)
				{
					this.velocity = this.velocity.normalized * this.maxSpeed;
				}
			}
			else
			{
				Vector3 flat = new Vector3(this.velocity.x, 0, this.velocity.z);
				if (flat.magnitude > this.maxSpeed)
				{
					flat = flat.normalized * this.maxSpeed;
					this.velocity = new Vector3(flat.x, this.velocity.y, flat.z);
				}
			}
			this.rotation = new Vector3(
				Mathf.Clamp(this.rotation.x, -this.maxRotationRate, this.maxRotationRate),
				Mathf.Clamp(this.rotation.y, -this.maxRotationRate, this.maxRotationRate),
				Mathf.Clamp(this.rotation.z, -this.maxRotationRate, this.maxRotationRate));

			this.position += this.velocity * deltaTime;
			Vector3 o = this.orientation + this.rotation * deltaTime;
			this.orientation = new Vector3(Mathf.Repeat(o.x, 360f), Mathf.Repeat(o.y, 360f), Mathf.Repeat(o.z, 360f));
		}
	}
}
