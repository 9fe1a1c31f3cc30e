/*
 * Plays a one-shot wave-win message with a small state machine. The group scales from 5x down to
 * 1x, holds, then the sprite fades out and the object destroys itself. SetState resets the elapsed
 * timer and applies each state's starting values, so each Update branch measures time from its
 * state's entry. The whole sequence lasts about 0.1 + 0.8 + 0.2 = 1.1 seconds.
 */
using UnityEngine;

sealed class WaveVictoryMessage : MonoBehaviour
{
    private enum State
    {
        None,
        ScaleIn,
        Wait,
        AlphaOut,
        End,
    }

    [SerializeField]
    private UISprite spriteCharacter;
    [SerializeField]
    private GameObject scaleGroupObject;

    private static readonly float ScaleInInitScale = 5.0f;
    private static readonly float ScaleInTime = 0.1f;
    private static readonly float WaitTime = 0.8f;
    private static readonly float AlphaOutTime = 0.2f;
    
    private State state;
    private float stateElapsedTime;

    void Start()
    {
        SetState(State.ScaleIn);

        // SE再生
        SoundUtility.PlaySE("MISSION_WAVE_WIN");
    }

    void Update()
    {
        stateElapsedTime += Time.deltaTime;

        switch (state)
        {
            case State.ScaleIn:
                // Maps elapsed time to an angle from 0 to 90 degrees and takes its cosine, so the
                // scale eases from 5 to 1. At 0.05 s the angle is 45, the cosine is about 0.707,
                // and the scale is about 1 + 4 × 0.707 = 3.83.
                float scaleOmega = 90.0f * (stateElapsedTime / ScaleInTime);
                scaleOmega = Mathf.Clamp(scaleOmega, 0.0f, 90.0f);
                float scaleRate = Mathf.Cos(Mathf.PI * scaleOmega / 180.0f);
                float scaleRateClamped = Mathf.Clamp(scaleRate, 0.0f, 1.0f);
                float scale = 1.0f + (ScaleInInitScale - 1.0f) * scaleRateClamped;
                scaleGroupObject.transform.localScale = new Vector3(scale, scale, 1.0f);
                
                if (stateElapsedTime >= ScaleInTime)
                {
                    // Sets the exact final scale before the hold begins.
                    scaleGroupObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    SetState(State.Wait);
                }
                break;
            case State.Wait:
                if (stateElapsedTime >= WaitTime)
                {
                    SetState(State.AlphaOut);
                }
                break;
            case State.AlphaOut:
                // Alpha falls linearly from 1 to 0 over AlphaOutTime; at 0.1 s it is 0.5.
                float alphaRate = 1.0f - (stateElapsedTime / AlphaOutTime);
                float alphaRateClamped = 1.0f * Mathf.Clamp (alphaRate, 0.0f, 1.0f);
                spriteCharacter.alpha = alphaRateClamped;
                if (stateElapsedTime >= AlphaOutTime)
                {
                    spriteCharacter.alpha = 0.0f;
                    SetState(State.End);
                }
                break;
        }

    }

    private void SetState(State setState)
    {
        state = setState;
        stateElapsedTime = 0.0f;

        switch (state)
        {
            case State.ScaleIn:
                // ScaleIn starts at 5x, so the first frame shows the enlarged message before
                // Update shrinks it.
                scaleGroupObject.transform.localScale = new Vector3(ScaleInInitScale, ScaleInInitScale, 1.0f);
                break;
            case State.AlphaOut:
                // Restores full opacity so the fade always starts from 1.
                spriteCharacter.alpha = 1.0f;
                break;
            case State.End:
                // End destroys this GameObject, which ends the sequence; Update has no branch for
                // End.
                UnityEngine.Object.Destroy(gameObject);
                break;
        }
    }
}
