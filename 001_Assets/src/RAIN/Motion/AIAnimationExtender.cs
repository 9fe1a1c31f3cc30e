using RAIN.Core;
using RAIN.Animation;
using UnityEngine;

namespace RAIN.Motion
{
	/// <summary>
	/// An AIAnimationExtender handles animation requests.
	/// </summary>
	public abstract class AIAnimationExtender : RAINComponent
	{
		/// <summary>
		/// Base class whose methods do nothing, so a subclass overrides only what it supports.
		/// </summary>
		protected AIAnimationExtender()
		{
		}

		/// <summary>
		/// Sets animation state.
		/// </summary>
		public virtual void SetAnimationState(AnimationParams state)
		{
		}

		/// <summary>
		/// Sets animation speed by state.
		/// </summary>
		public virtual void SetAnimationSpeed(string state, float speed)
		{
		}

		/// <summary>
		/// Performs the actual animation simulation and adjusts the motion controller.
		/// </summary>
		public virtual void DoAnimate(float deltaTime)
		{
		}

		/// <summary>
		/// Gets the translation and rotation values from the animation.
		/// </summary>
		public virtual void GetMotionResults(out Vector3 translation, out Vector3 rotation)
		{
			// By default the extender reports no motion, so the controller moves the character by
			// zero.
			translation = Vector3.zero;
			rotation = Vector3.zero;
		}
	}
}
