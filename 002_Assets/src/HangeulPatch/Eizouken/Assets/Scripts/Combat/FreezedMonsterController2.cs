/*
 * An enemy whose auto-attack does a melee hit with a sound cue while its target still has HP. Each
 * instance gets a random voice pitch. Hurt and death cues come before the shared enemy logic. A
 * fatal-damage voice coroutine picks one of two lines, can switch on distortion for it, and turns
 * the filter off again 2.2 seconds after speaking.
 */
using System.Collections;
using UnityEngine;

internal class m_bhei_sg1 : EnemyCommonData
{
	internal override void VoiceToneSetting()
	{
		// Pitch falls between 0.75 and 1.2; for example, a roll of 0.2 gives 0.95.
		float num = Random.Range(0f, 0.45f);
		AudioSource component = GetComponent<AudioSource>();
		component.pitch = 0.75f + num;
	}

	internal override void AutoAttacking()
	{
		base.AutoAttacking();
		// The hit happens only while this enemy is alive, a target exists and that target's HP is
		// above zero; otherwise only the base step runs.
		if (alive && (bool)targetPC && targetPC.attribute.HP > 0f)
		{
			RequestPlayAnimation(Animation.NormalAttack);
			timeAfterLastAttack = 0f;
			Damage.MeleeAttackDamage(attribute, targetPC.attribute, 0.6f);
			SoundUtility.PlaySE(gameObject, "COMBAT_E_BHEI_BAYONET_ATTACK");
		}
	}

	internal void SelectAttackVoice()
	{
	}

	internal void SelectDyingVoice()
	{
	}

	internal override IEnumerator SelectFatalDamagedVoice(float wait, bool distortionOn)
	{
		int resultNumber4GameVoice = 1;
		string text = "MILITESSOLDIER_COMBAT_DEATH_MAGIC_0";
		// The integer Random.Range excludes its upper bound, so the suffix is 1 or 2; a roll of 2
		// gives "MILITESSOLDIER_COMBAT_DEATH_MAGIC_02".
		resultNumber4GameVoice = Random.Range(1, 3);
		text += resultNumber4GameVoice;
		yield return new WaitForSeconds(wait);
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		if (distortionOn)
		{
			AudioDistortionFilter audioDistortionFilter = GetComponent<AudioDistortionFilter>();
			if (audioDistortionFilter == null)
			{
				audioDistortionFilter = gameObject.AddComponent<AudioDistortionFilter>();
				// The 0.4 level is set only on a newly added filter; an existing filter keeps its
				// level and is just re-enabled.
				audioDistortionFilter.distortionLevel = 0.4f;
			}
			else
			{
				audioDistortionFilter.enabled = true;
			}
		}
		Speak(text);
		yield return new WaitForSeconds(2.2f);
		// This runs whether or not distortionOn was set, so any filter on the object ends up
		// disabled.
		AudioDistortionFilter audioDistortionFilter2 = GetComponent<AudioDistortionFilter>();
		if (audioDistortionFilter2 != null)
		{
			audioDistortionFilter2.enabled = false;
		}
		yield return true;
	}

	internal override void Damaged()
	{
		SoundUtility.PlayRandomNpcVoice(gameObject, "MILITES_SOLDER_DAMAGE");
		base.Damaged();
	}

	internal override void Die()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_E_BHEI_BAYONET_DIE_D");
		SoundUtility.PlayRandomNpcVoice(gameObject, "MILITES_SOLDER_DEAD");
		base.Die();
	}

	private IEnumerator AttackEffect()
	{
		AnimatorStateInfo stateInfo = GetCurrentAnimatorStateInfo();
		// Waits one length of the animator state current at the call.
		yield return new WaitForSeconds(stateInfo.length);
		yield return true;
	}

	internal IEnumerator EnableToMove(float wait)
	{
		yield return new WaitForSeconds(wait);
		CurrentState = State.AutoAttacking;
		yield return true;
	}
}
