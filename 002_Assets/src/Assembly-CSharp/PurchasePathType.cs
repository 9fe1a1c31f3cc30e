/// <summary>
/// Purchase paths are numbered 1 to 8, with Nothing at 0 and LimitValue at 9.
/// </summary>
internal enum PurchasePathType
{
	Nothing = 0,
	Shop = 1,
	MissionGameOver,
	RaidMissionGameOver,
	MissionSelectShortageAct,
	RaidShortageAct,
	GachaShortageCrystal,
	SynthGenerateRecovery,
	SynthReinforceRecovery,
	LimitValue
}
