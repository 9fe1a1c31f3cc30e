using UnityEngine;

namespace RAIN.Animation
{
	public static class AnimationRequestHandler
	{
		/// <summary>
		/// Plays the requested state on the object's Animation and returns the request now in force,
		/// or null when the object has no Animation or no such state.
		/// </summary>
		public static AnimationParams AIAnimationStateTransition(GameObject gameObject, AnimationParams animparams)
		{
			if (gameObject == null || animparams == null || string.IsNullOrEmpty(animparams.animationState))
			{
				return null;
			}
			UnityEngine.Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
			if (animation == null)
			{
				return null;
			}
			AnimationState state = animation[animparams.animationState];
			if (state == null)
			{
				return null;
			}
			if (animparams.wrapMode != WrapMode.Default)
			{
				state.wrapMode = animparams.wrapMode;
			}
			switch (animparams.playRequest)
			{
			case AnimationPlayRequest.START:
				animation.Play(animparams.animationState);
				break;
			case AnimationPlayRequest.STOP:
			case AnimationPlayRequest.FADEOUT:
				animation.Stop();
				return null;
			default:
				animation.CrossFade(animparams.animationState, animparams.fadeLength);
				break;
			}
			return animparams;
		}
	}
}
