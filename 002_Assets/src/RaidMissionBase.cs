/// <summary>
/// レイドでのプレイヤーの構え (PlayerCharacterOnMission.CombatStance; 物理 = Attack).
/// </summary>
internal static class RaidMissionBase
{
	internal static class CombatStance
	{
		internal const PlayerCharacterOnMission.CombatStance Physical = PlayerCharacterOnMission.CombatStance.Attack;
	}
}
