/// <summary>
/// Battle speed from 0 slow to 2 fast, bounded by LimitValue 3.
/// </summary>
internal enum BattleSpeed
{
	Slow = 0,
	Normal = 1,
	Fast = 2,
	LimitValue = 3
}
