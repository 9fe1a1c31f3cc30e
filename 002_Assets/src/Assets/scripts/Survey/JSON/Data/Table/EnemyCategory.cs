/// <summary>
/// Enemy rank from 1 to 3, each with a text key, with no zero member and LimitValue 4.
/// </summary>
internal enum EnemyCategory
{
	[NameTextAttribute("C_PARAMETER_ENEMY_CATEGORY_SMALL_FLY")]
	SmallFry = 1,
	[NameTextAttribute("C_PARAMETER_ENEMY_CATEGORY_BOSS")]
	Boss = 2,
	[NameTextAttribute("C_PARAMETER_ENEMY_CATEGORY_RAID_BOSS")]
	RaidBoss = 3,
	LimitValue = 4
}
