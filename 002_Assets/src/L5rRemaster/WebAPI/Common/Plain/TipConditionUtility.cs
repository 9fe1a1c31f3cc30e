using System;

/// <summary>
/// 読み込み中ティップの条件を求める
/// </summary>
internal static class TipConditionUtility
{
	/// <summary>ミッション（戦闘）のコンテンツ</summary>
	private const string MISSION_CONTENT = "SampleMissionContent";

	/// <summary>ホームのコンテンツ</summary>
	private const string HOME_CONTENT = "HomeContent";

	/// <summary>
	/// 画面遷移からティップの条件を求める
	/// </summary>
	/// <param name="prevContentId">今のコンテンツ ID（クラス名）</param>
	/// <param name="nextContentId">次のコンテンツ ID（クラス名）</param>
	internal static TipCondition Calc(string prevContentId, string nextContentId)
	{
		bool isRaid = IsRaid(prevContentId) || IsRaid(nextContentId);
		if (nextContentId == MISSION_CONTENT)
		{
			return isRaid ? TipCondition.BeforeRaid : TipCondition.BeforeMission;
		}
		if (prevContentId == MISSION_CONTENT)
		{
			return isRaid ? TipCondition.AfterRaid : TipCondition.AfterMission;
		}
		if (IsEvlatro(nextContentId))
		{
			return IsEvlatro(prevContentId) ? TipCondition.InEvlatro : TipCondition.ToEvlatro;
		}
		if (nextContentId == HOME_CONTENT)
		{
			return TipCondition.ToHome;
		}
		return TipCondition.Non;
	}

	/// <summary>
	/// レイドのコンテンツか
	/// </summary>
	private static bool IsRaid(string contentId)
	{
		return !string.IsNullOrEmpty(contentId) && contentId.StartsWith("Raid", StringComparison.Ordinal)
			|| contentId == "ResultRaidMissionContent";
	}

	/// <summary>
	/// 3D 空間（EvlatroContent の派生）のコンテンツか
	/// </summary>
	private static bool IsEvlatro(string contentId)
	{
		if (string.IsNullOrEmpty(contentId))
		{
			return false;
		}
		Type type = typeof(TipConditionUtility).Assembly.GetType(contentId);
		for (; type != null; type = type.BaseType)
		{
			if (type.Name == "EvlatroContent")
			{
				return true;
			}
		}
		return false;
	}
}
