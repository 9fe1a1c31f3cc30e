internal enum PurchasePathType
{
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
