/// <summary>
/// Moments in battle when an NPC line can happen, valued 0 to 9.
/// </summary>
internal enum BattleNpcDialogueHappenTimingType
{
	BattleStart = 0,
	BattleEnd = 1,
	RareEnemyPop = 2,
	Reinforcement = 3,
	RaidBossHpHalf = 4,
	RaidBossHpFew = 5,
	RaidBossInsert1 = 6,
	RaidBossInsert2 = 7,
	RaidBossInsert3 = 8,
	RaidBossTimeOut = 9,
	LimitValue = 10,
	/// <summary>
	/// Aliases: BattleOpening and START equal 0, END 1, RARE 2, REINFORCEMENT 3, TIMEOUT 9 and MAX
	/// 10.
	/// </summary>
	BattleOpening = BattleStart, START = BattleStart, END = BattleEnd, RARE = RareEnemyPop, REINFORCEMENT = Reinforcement, TIMEOUT = RaidBossTimeOut, MAX = LimitValue
}
