/*
 * Plays a one-shot animation for an ability name graphic. The main sprite group shrinks from a
 * large scale to its resting size, holds, then fades out, and the object then destroys itself.
 * When the shrink ends, a second copy of the graphic starts its own effect in parallel, growing
 * outward while fading. Setup is meant to run before Start so the textures and hold length are set
 * before Start launches the sequence. Update drives two state machines, each with an elapsed timer
 * that its setter resets to zero.
 */
using UnityEngine;

sealed class AbilityInvokedCharacter : MonoBehaviour
{
	private enum State
	{
		None = 0,
		ScaleIn,		// 拡大縮小
		Wait,			// 余韻
		AlphaOut,		// 透明度変化
		End
	}

	private enum EffectState
	{
		None = 0,
		ScaleOut,		// 拡大縮小
		End,
	}

	[SerializeField]
	private UISprite spriteCharacter;
	[SerializeField]
	private GameObject scaleGroupObject;

	[SerializeField]
	private UISprite spriteCharacterEffect;
	[SerializeField]
	private GameObject scaleGroupEffectObject;

	/// <summary>
	/// Resting scale of the main group, and also the starting scale of the effect group, so the
	/// effect begins exactly over the main graphic.
	/// </summary>
	static private readonly float TargetScaleValue = 0.9f;
	static private readonly float ScaleInTime = 0.05f;
	/// <summary>
	/// Used twice: SetState starts the group at 10, and Update adds it as an offset, so at elapsed
	/// 0 Update gives 0.9 + 10 = 10.9.
	/// </summary>
	static private readonly float ScaleInInitScale = 10f;

	static private readonly float WaitTime = 0.25f;

	static private readonly float AlphaOutTime = 0.2f;

	static private readonly float EffectTime = 0.2f;
	static private readonly float EffectTargetScaleValue = 1.7f;
	static private readonly float EffectStartAlpha = 1f;
	static private readonly float EffectEndAlpha = 0f;

	private State state;
	private float stateElapsedTime;

	private EffectState effectState;
	private float effectStateElapsedTime;


	/// <summary>
	/// Multiplier on the hold; Setup sets 2 for TheEnd, making the hold 0.5s instead of 0.25s.
	/// </summary>
	float WaitTimeScale = 1f;

	/////////////////////////////////////////////////////////////////////
	internal void Setup(AbilitySlotType type)
	{
		// With None the sprites keep their serialized textures; otherwise both get the same
		// texture, named by the prefix plus GetName.
		if (type != AbilitySlotType.None)
		{
			MenuUtility.ChangeSpriteTexture(spriteCharacter, "uiAbilityInvoked" + type.GetName());
			MenuUtility.ChangeSpriteTexture(spriteCharacterEffect, "uiAbilityInvoked" + type.GetName());

			if(type == AbilitySlotType.TheEnd)
			{
				WaitTimeScale = 2f;
			}
		}
	}

	private void Awake()
	{
		// Hidden until the shrink finishes; SetEffectState(ScaleOut) reactivates it.
		scaleGroupEffectObject.SetActive(false);
	}

	private void Start()
	{
		SetState(State.ScaleIn);
	}

	private void Update()
	{
		// ScaleIn advances with RealTime.deltaTime, while every later phase and the effect timer
		// use Time.deltaTime, so the two clocks can differ.
		if (state == State.ScaleIn)
		{
			stateElapsedTime += RealTime.deltaTime;
		}
		else
		{
			stateElapsedTime += Time.deltaTime;
		}

		switch(state)
		{
			case State.ScaleIn:
				{
					// Example: at 0.025s, rate = 0.5 and scale = 0.9 + 10 * 0.5 = 5.9; from 0.05s
					// on, the clamp holds it at 0.9.
					float rate = 1f - (stateElapsedTime / ScaleInTime);
					float scale = TargetScaleValue + ScaleInInitScale * Mathf.Clamp(rate, 0, 1);

					MenuUtility.SetLocalScaleXYZ(scaleGroupObject, scale, scale, 1);

					if (stateElapsedTime >= ScaleInTime)
					{
						// Snaps to the exact resting size before leaving the state.
						MenuUtility.SetLocalScaleXYZ(scaleGroupObject, TargetScaleValue, TargetScaleValue, 1);

						SetState(State.Wait);
						// The effect starts on the same frame the hold begins.
						SetEffectState(EffectState.ScaleOut);
					}

					break;
				}

			case State.Wait:
				{
					if (stateElapsedTime >= WaitTime * WaitTimeScale)
					{
						SetState(State.AlphaOut);
					}
					break;
				}

			case State.AlphaOut:
				{
					float rate = 1f - (stateElapsedTime / AlphaOutTime);
					// Linear fade over 0.2s; at 0.1s the alpha is 0.5.
					float alpha = 1f * Mathf.Clamp(rate, 0, 1);
					spriteCharacter.alpha = alpha;

					if(stateElapsedTime >= AlphaOutTime)
					{
						spriteCharacter.alpha = 0f;

						// The effect (0.2s) has already ended during the hold (at least 0.25s), so
						// nothing is cut off when End destroys the object.
						SetState(State.End);
					}
					break;
				}
		}
		

		// Always advances, but it is only read in ScaleOut, and SetEffectState zeroes it on entry.
		effectStateElapsedTime += Time.deltaTime;

		switch (effectState)
		{
			case EffectState.ScaleOut:
				{
					float rateScale = effectStateElapsedTime / EffectTime;
					// Scale goes from 0.9 to 1.7 and alpha from 1 to 0 over 0.2s; at 0.1s the
					// scale is 1.3 and the alpha is 0.5.
					float scale = TargetScaleValue + ((EffectTargetScaleValue - TargetScaleValue) * Mathf.Clamp(rateScale, 0, 1));

					MenuUtility.SetLocalScaleXYZ(scaleGroupEffectObject, scale, scale, 1);

					float rateAlpha = effectStateElapsedTime / EffectTime;
					float aplha = EffectStartAlpha + ((EffectEndAlpha - EffectStartAlpha) * Mathf.Clamp(rateAlpha, 0, 1));

					MenuUtility.SetColorA(spriteCharacterEffect, aplha);

					if (effectStateElapsedTime >= EffectTime)
					{
						MenuUtility.SetLocalScaleXYZ(scaleGroupEffectObject, EffectTargetScaleValue, EffectTargetScaleValue, 1);
						MenuUtility.SetColorA(spriteCharacterEffect, EffectEndAlpha);

						SetEffectState(EffectState.End);
					}

					break;
				}
		}
	}


	/////////////////////////////////////////////////////////////////////
	private void SetState(State setState)
	{
		state = setState;
		// Every transition restarts the phase clock, so each duration is measured from its own
		// entry.
		stateElapsedTime = 0f;

		switch(state)
		{
			case State.ScaleIn:
				MenuUtility.SetLocalScaleXYZ(scaleGroupObject, ScaleInInitScale, ScaleInInitScale, 1);
				break;

			case State.AlphaOut:
				spriteCharacter.alpha = 1f;
				break;

			case State.End:
				// Destroys the whole GameObject, including the effect group.
				Destroy(this.gameObject);
				break;
		}
	}

	/////////////////////////////////////////////////////////////////////
	/// <summary>
	/// エフェクト側ステート設定.
	/// </summary>
	/// <param name="setState"></param>
	private void SetEffectState(EffectState setState)
	{
		effectState = setState;
		effectStateElapsedTime = 0f;

		switch (effectState)
		{
			case EffectState.ScaleOut:
				// The scale and alpha are reset before activation, so the first visible frame
				// starts at the main graphic's size and full opacity.
				MenuUtility.SetLocalScaleXYZ(scaleGroupEffectObject, TargetScaleValue, TargetScaleValue, 1);
				MenuUtility.SetColorA(spriteCharacterEffect, EffectStartAlpha);
				scaleGroupEffectObject.SetActive(true);
				break;

			case EffectState.End:
				scaleGroupEffectObject.SetActive(false);
				break;
		}
	}
}
