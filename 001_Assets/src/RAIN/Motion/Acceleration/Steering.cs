namespace RAIN.Motion.Acceleration
{
	using UnityEngine;

	/// <summary>
	/// This class contains a linear and rotational vector (3d space).
	/// </summary>
	public class Steering
	{
		// helper variables
		private Vector3 _linear;
		/// <summary>
		/// Stored as a Vector4 but exposed as a Vector3. Assigning sets w to 0, and reading drops
		/// w.
		/// </summary>
		private Vector4 _angular;

		/// <summary>
		/// constructor
		/// </summary>
		public Steering()
		{
			_linear = Vector3.zero;
			_angular = Vector4.zero;
		}

		/// <summary>
		/// This is the linear vector quantity for motion.
		/// </summary>
		public Vector3 Acceleration
		{
			get
			{
				return _linear;
			}
			set
			{
				_linear = value;
			}
		}

		/// <summary>
		/// This is the rotational value for motion.
		/// </summary>
		public Vector3 AngularAcceleration
		{
			get
			{
				return _angular;
			}
			set
			{
				_angular = value;
			}
		}

		/// <summary>
		/// This shortcut accessor provides a new Steering with Zero vectors.
		/// </summary>
		public static Steering Zero
		{
			get
			{
				// A new instance is returned on every access, so a caller can change it without
				// affecting anyone else.
				return new Steering();
			}
		}

		/// <summary>
		/// This operator divides both the linear and rotational vector magnitudes down
		/// given a particular divisor.
		/// </summary>
		public static Steering operator /(Steering s, float div)
		{
			Steering n_s = new Steering();
			n_s._linear = s._linear / div;
			// Dividing by zero gives infinite or NaN components, so the averaging callers divide
			// only when the count is above one.
			n_s._angular = s._angular / div;
			return n_s;
		}

		/// <summary>
		/// This operator multiplies both the linear and rotational vector magnitudes
		/// given a particular multiplier.
		/// </summary>
		public static Steering operator *(Steering s, float mult)
		{
			Steering n_s = new Steering();
			n_s._linear = s._linear * mult;
			n_s._angular = s._angular * mult;
			return n_s;
		}

		/// <summary>
		/// This subtracts two steering instances.
		/// </summary>
		public static Steering operator -(Steering s1, Steering s2)
		{
			Steering n_s = new Steering();
			n_s._linear = s1._linear - s2._linear;
			n_s._angular = s1._angular - s2._angular;
			return n_s;
		}

		/// <summary>
		/// This adds two steering instances.
		/// </summary>
		public static Steering operator +(Steering s1, Steering s2)
		{
			Steering n_s = new Steering();
			n_s._linear = s1._linear + s2._linear;
			n_s._angular = s1._angular + s2._angular;
			return n_s;
		}

		/// <summary>
		/// Negates the directionality of the steering given a steering instance.  
		/// </summary>
		public static Steering Negate(Steering s)
		{
			Steering n_s = new Steering();
			n_s._linear = RAIN.Core.MathUtils.NegateVector(s._linear);
			// The angular value is read through the Vector3 property, so the Vector4 passed in
			// always has w = 0.
			n_s._angular = (Vector3)RAIN.Core.MathUtils.NegateAngleAxis((Vector4)s.AngularAcceleration);
			return n_s;
		}
	}
}
