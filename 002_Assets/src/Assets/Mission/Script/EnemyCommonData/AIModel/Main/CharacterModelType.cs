/// <summary>
/// キャラクターのモデルの種類 (PlayerCharacterOnMission.ModelType).
/// </summary>
internal static class CharacterModelType
{
	internal const PlayerCharacterOnMission.ModelType Enemy = PlayerCharacterOnMission.ModelType.Enemy;
}
