/// <summary>
/// While the boss's target exists with HP below 1, each update selects a new target. Once the
/// target is null or alive, it reports transition value 2.
/// </summary>
internal class AIFsmState_RaidBoss_Battle_GetTarget : AIFsmState
{
	private EnemyCommonData enemy;

	internal AIFsmState_RaidBoss_Battle_GetTarget(EnemyCommonData enemy)
		: base("GetTarget")
	{
		this.enemy = enemy;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		if ((UnityEngine.Object)enemy.targetPC != (UnityEngine.Object)null && enemy.targetPC.attribute.HP < 1f)
		{
			enemy.targetPC = enemy.SelectTargetPC();
		}
		else
		{
			TransitionValue = 2;
		}
	}
}
