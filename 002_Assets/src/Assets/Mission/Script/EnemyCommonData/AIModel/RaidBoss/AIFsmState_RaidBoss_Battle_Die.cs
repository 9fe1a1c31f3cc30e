/// <summary>
/// On entering, decrements the enemy count at index missionProgress minus one, so progress 1 uses
/// index 0. Then it kills the enemy and hides its breaking sight.
/// </summary>
internal class AIFsmState_RaidBoss_Battle_Die : AIFsmState
{
	private EnemyCommonData enemy;

	internal AIFsmState_RaidBoss_Battle_Die(EnemyCommonData enemy)
		: base("Die")
	{
		this.enemy = enemy;
	}

	internal override void Start()
	{
		base.Start();
		MissionController instance = MissionController.Instance;
		instance.enemyNumbers[instance.missionProgress - 1]--;
		enemy.Die();
		BreakingSightManager.Instance.HideBreakingSight(enemy, true);
	}
}
