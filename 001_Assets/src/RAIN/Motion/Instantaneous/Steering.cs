/*
 * Bundles a linear velocity and an angular velocity into the single result that steering behaviors
 * return, with operators so results can be summed, scaled and averaged. Each operator, like Zero,
 * builds a fresh instance and leaves its operands unchanged.
 */
namespace RAIN.Motion.Instantaneous
{
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// Steering, with no arguments, essentially declares that nothing is happening at all.
	/// You can use it if a kinematic input has no good steering results to return.
	/// <example>Steering stopMove = new Steering();</example>
	/// </summary>
	public class Steering
	{
		private Vector3 _velocity;
		private Vector3 _angVelocity;
		
		public Steering()
		{
			_velocity = Vector3.zero;
			_angVelocity = Vector3.zero;
		}
		
		public Vector3 Velocity
		{
			get { return(_velocity); }
			set { _velocity = value; }
		}
		
		public Vector3 AngularVelocity
		{
			get { return(_angVelocity); }
			set { _angVelocity = value; }
		}
		
		/// <summary>
		/// Returns a new object on each read, so setting Velocity on one copy never changes what
		/// later readers of Zero get.
		/// </summary>
		static public Steering Zero
		{
			get { return(new Steering()); }
		}


		/// <summary>
		/// Divides both parts by the same factor; averaging three summed results with div 3 turns a
		/// Velocity of (3,0,6) into (1,0,2).
		/// </summary>
		public static Steering operator /(Steering s, float div)
	  	{
	    	Steering result = new Steering();
	    	result.Velocity = s.Velocity/div;
	    	result.AngularVelocity = s.AngularVelocity / div;
	    	
	    	return(result);
	  	}
	  	
	  	public static Steering operator *(Steering s, float mult)
	  	{
	    	Steering result = new Steering();
	    	result.Velocity = s.Velocity * mult;
	    	result.AngularVelocity = s.AngularVelocity * mult;
	    	
	    	return(result);
	  	}
	  	
	  	public static Steering operator -(Steering s1, Steering s2)
		{
    		Steering result = new Steering();
    		result.Velocity = s1.Velocity - s2.Velocity;
    		result.AngularVelocity = s1.AngularVelocity - s2.AngularVelocity;
	    	return(result);
	  	}

		public static Steering operator +(Steering s1, Steering s2)
		{
    		Steering result = new Steering();
    		result.Velocity = s1.Velocity + s2.Velocity;
    		result.AngularVelocity = s1.AngularVelocity + s2.AngularVelocity;
	    	return(result);
	  	}
	  	
	  	/// <summary>
	  	/// The two parts go through separate MathUtils helpers, one for vectors and one for angles.
	  	/// </summary>
	  	public static Steering Negate(Steering s)
	  	{
	  		Steering result = new Steering();
	  		result.Velocity = MathUtils.NegateVector(s.Velocity);
	  		result.AngularVelocity = MathUtils.NegateAngles(s.AngularVelocity);
	  		return(result);
	  	}
	}
}
