/// <summary>
/// 旧版の名前: レイドでのプレイヤーの構え (PlayerCharacterOnMission.CombatStance; 物理 = Attack).
/// Written from its caller m_armor_zero_max1 (RaidMissionBase.CombatStance.Physical).
/// </summary>
internal static class RaidMissionBase
{
	internal static class CombatStance
	{
		internal const PlayerCharacterOnMission.CombatStance Physical = PlayerCharacterOnMission.CombatStance.Attack;
	}
}
