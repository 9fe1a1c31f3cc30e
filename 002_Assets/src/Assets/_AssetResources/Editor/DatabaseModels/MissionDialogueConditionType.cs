/// <summary>
/// ミッション会話の表示条件 (MissionDialogueData.condition_show).
/// </summary>
internal enum MissionDialogueConditionType
{
	DEFAULT = 0,				// いつでも
	UNLOCK = 1,					// フィニス前（テラス封鎖前）
	FINIS_FIRST = 2,			// フィニス後
	FINIS_TERRACE_BLOCKADE = 3,	// テラス封鎖後
}
