/*
 * Provides a timed three-stage base for simple spells. Subclasses set the prefabs and wait times
 * and override the two hooks. ProcessStart optionally spawns the hand effect under the user's
 * magic launcher. ProcessUpdate then runs ProcessMagicEffect, then ProcessEffectOnTarget, then
 * waits endWaitTime before SetProcessEnd, with each stage gated on its own wait time. Only one
 * state changes per update, so even with all waits at 0 the spell takes at least three updates.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 魔法系基底クラス
/// </summary>
internal class AbilityEffect_ProcessMagicSimple : AbilityEffect_ProcessBase
{
	internal enum State
	{
		MagicEffectStart,
		EffectOnTarget,
		WaitEnd,
	}

	protected GameObject handEffectPrefab;
	protected GameObject magicEffectPrefab;

	/// <summary>
	/// All three waits default to 0, meaning that a stage fires on the first update that reaches
	/// it.
	/// </summary>
	protected float magicEffectStartWaitTime = 0.0f;
	protected float effectOnTargetWaitTime = 0.0f;
	protected float endWaitTime = 0.0f;

	protected GameObject handEffectObject;

	internal override void OnDestroy()
	{
		this.handEffectPrefab = null;
		this.magicEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (this.handEffectObject != null)
		{
			Object.Destroy(this.handEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		this.ProcessState = 0;

		// The hand prefab is optional; when it is null, ReleaseResources has nothing to destroy.
		if (this.handEffectPrefab != null)
		{
			Transform launcher_tf = this.User.attackMagicLauncher;
			this.handEffectObject = Utility.Instantiate(launcher_tf.gameObject, this.handEffectPrefab, Vector3.zero, Quaternion.identity);
		}

		this.IsTargetLook = true;
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		// A dead user jumps straight to WaitEnd, so any hook that has not yet run is skipped.
		if (this.User.IsDead())
		{
			this.ProcessState = (int)State.WaitEnd;
		}
		switch ((State)this.ProcessState)
		{
		case State.MagicEffectStart:
			if (this.ProcessStateElapsedTime >= this.magicEffectStartWaitTime)
			{
				ProcessMagicEffect();
				this.ProcessState = (int)State.EffectOnTarget;
			}
			break;

		case State.EffectOnTarget:
			if (this.ProcessStateElapsedTime >= this.effectOnTargetWaitTime)
			{
				ProcessEffectOnTarget();
				this.ProcessState = (int)State.WaitEnd;
			}
			break;

		case State.WaitEnd:
			this.IsTargetLook = false;
			if (this.ProcessStateElapsedTime >= this.endWaitTime)
			{
				this.SetProcessEnd();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Empty here; subclasses override it to spawn the spell's visual effect.
	/// </summary>
	protected virtual void ProcessMagicEffect()
	{
	}

	/// <summary>
	/// Empty here; subclasses override it to apply the spell's effect to targets.
	/// </summary>
	protected virtual void ProcessEffectOnTarget()
	{
	}
}
