/*
 * An enemy that does not auto-attack. On a part break it plays its damage animation, marks its
 * ability resulted and ends any live effect. EnableToMove resumes auto-attacking after a
 * pause-bound wait.
 */
using System.Collections;

internal class m_coeurl1 : EnemyCommonData
{
	internal override void AutoAttacking()
	{
	}

	internal override void BreakParticularPart(Ability ability)
	{
		RequestPlayAnimation(Animation.Damage);
		abilityController.status = AbilityController.AbilityStatus.Resulted;
		if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
		{
			abilityController.effect.GetComponent<AbilityEffect>().End();
		}
	}

	internal IEnumerator EnableToMove(float wait)
	{
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
		CurrentState = State.AutoAttacking;
		yield return true;
	}
}
