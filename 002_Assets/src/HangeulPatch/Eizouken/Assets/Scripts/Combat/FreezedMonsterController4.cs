/*
 * A bomb enemy that never auto-attacks on its own. Its ability plays an animation, waits 0.9
 * seconds held by pause, invokes the ability controller and then plays a shot sound. Damage plays
 * a sound and is passed to the bomb controller if one exists before the base handling. A part
 * break drops HP to zero.
 */
using System.Collections;
using UnityEngine;

internal class m_bomb2 : EnemyCommonData
{
	private Bomb_AbilityController bombController;

	internal override void Start()
	{
		// Looked up before base.Start; a missing component leaves this null, which Damaged
		// tolerates.
		bombController = GetComponent<Bomb_AbilityController>();
		base.Start();
	}

	internal override void AutoAttacking()
	{
	}

	private IEnumerator PlayDyingSE()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_BOMB_DIE");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.9f));
		SoundUtility.PlaySE(gameObject, "COMBAT_BOMB_DIE_END");
		yield return true;
	}

	internal override void Die()
	{
		// Started as a coroutine so that base.Die runs at once, while the second die sound follows
		// 0.9 seconds later.
		StartCoroutine(PlayDyingSE());
		base.Die();
	}

	internal override void Damaged()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_BOMB_DAMAGE");
		if (bombController != null)
		{
			bombController.Damaged();
		}
		base.Damaged();
	}

	internal override IEnumerator UseAbility()
	{
		RequestPlayAnimation(Animation.Ability1);
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.9f));
		abilityController.Invoke();
		yield return true;
		// This line runs one frame after Invoke, because yielding true defers it.
		SoundUtility.PlaySE(gameObject, "COMBAT_BOMB_SHOT");
	}

	private IEnumerator AttackEffect()
	{
		AnimatorStateInfo stateInfo = GetCurrentAnimatorStateInfo();
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(stateInfo.length));
		yield return true;
	}

	internal IEnumerator EnableToMove(float wait)
	{
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
		CurrentState = State.AutoAttacking;
		yield return true;
	}

	internal override void BreakParticularPart(Ability ability)
	{
		// HP is forced to zero with no damage animation; the effect ends only if its AbilityEffect
		// component is present.
		attribute.HP = 0f;
		if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
		{
			abilityController.effect.GetComponent<AbilityEffect>().End();
		}
	}
}
