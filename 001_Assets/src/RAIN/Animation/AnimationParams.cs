using UnityEngine;

namespace RAIN.Animation
{
	[System.Serializable]
	public class AnimationParams
	{
		/// <summary>The animation state to play (exact name).</summary>
		public string animationState;
		public AnimationPlayRequest playRequest = AnimationPlayRequest.CROSSFADE;
		/// <summary>The movement speed at which the animation plays at normal speed (0: no speed matching).</summary>
		public float animationBaseSpeed;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public float fadeLength;

		public AnimationParams()
		{
		}

		public AnimationParams(string animationState, AnimationPlayRequest playRequest, float animationBaseSpeed, int layer, WrapMode wrapMode, float fadeLength)
		{
			this.animationState = animationState;
			this.playRequest = playRequest;
			this.animationBaseSpeed = animationBaseSpeed;
			this.layer = layer;
			this.wrapMode = wrapMode;
			this.fadeLength = fadeLength;
		}

		public AnimationParams(AnimationParams other)
		{
			this.animationState = other.animationState;
			this.playRequest = other.playRequest;
			this.animationBaseSpeed = other.animationBaseSpeed;
			this.layer = other.layer;
			this.wrapMode = other.wrapMode;
			this.fadeLength = other.fadeLength;
		}
	}
}
