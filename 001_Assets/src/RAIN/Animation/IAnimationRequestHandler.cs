namespace RAIN.Animation
{
    /// <summary>An enum representing how a friend AI would like an animation played back.</summary>
    public enum AnimationPlayRequest
    {
        START,
        STOP,
        FADEIN,
        FADEOUT,
        CROSSFADE
    };

    /// <summary>
    /// Receives animation requests from the AI; each state transition or movement override arrives
    /// as one AnimationParams value.
    /// </summary>
    public interface IAnimationRequestHandler
    {
        void HandleAIAnimationStateTransition(AnimationParams animparams);
        void HandleAIAnimationStateMovementOverride(AnimationParams animparams);
        void AIRequest_StopAnimation();
    }
}
