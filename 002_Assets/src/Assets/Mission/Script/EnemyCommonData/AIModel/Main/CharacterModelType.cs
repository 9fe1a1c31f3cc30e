/// <summary>
/// 旧版の名前: キャラクターのモデルの種類 (PlayerCharacterOnMission.ModelType).
/// Written from its callers (Mission/RaidFriendAIModelFsm_BattleAttack_RainTrace: CharacterModelType.Enemy).
/// </summary>
internal static class CharacterModelType
{
	internal const PlayerCharacterOnMission.ModelType Enemy = PlayerCharacterOnMission.ModelType.Enemy;
}
