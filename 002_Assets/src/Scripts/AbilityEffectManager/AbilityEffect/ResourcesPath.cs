/// <summary>
/// エフェクトのプレハブ名 (AbilityEffectDefinition.GetEffectPrefabCoroutine に渡すキー; 名前は定数名と同じ).
/// </summary>
internal static class ResourcesPath
{
	internal static class AbilityEffect
	{
		internal const string BOMB_ENLARGEMENT = "BOMB_ENLARGEMENT";
		internal const string BOMB_FIRE_BALL_HIT = "BOMB_FIRE_BALL_HIT";
		internal const string BOMB_FIRE_BALL_INVOKE = "BOMB_FIRE_BALL_INVOKE";
		internal const string BOMB_FIRE_BALL_PROJECTILE = "BOMB_FIRE_BALL_PROJECTILE";
		internal const string BOMB_ICE_BALL_HIT = "BOMB_ICE_BALL_HIT";
		internal const string FIRE_BOMB_JIBAKU = "FIRE_BOMB_JIBAKU";
		internal const string FIRE_BOMB_JIBAKU_TAME = "FIRE_BOMB_JIBAKU_TAME";
	}
}
