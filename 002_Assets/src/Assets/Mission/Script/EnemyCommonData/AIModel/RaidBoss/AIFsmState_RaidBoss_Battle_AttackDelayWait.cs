/// <summary>
/// Waits until the enemy has gone at least its attack delay since its last attack, then reports
/// transition value 1. While the ability controller's interval flag is set, the wait does not
/// advance.
/// </summary>
internal class AIFsmState_RaidBoss_Battle_AttackDelayWait : AIFsmState
{
	private EnemyCommonData enemy;

	internal AIFsmState_RaidBoss_Battle_AttackDelayWait(EnemyCommonData enemy)
		: base("AttackDelayWait")
	{
		this.enemy = enemy;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		if (enemy.abilityController.interval)
		{
			return;
		}
		if (enemy.timeAfterLastAttack >= enemy.attribute.GetAttackDelay())
		{
			TransitionValue = 1;
		}
	}
}
