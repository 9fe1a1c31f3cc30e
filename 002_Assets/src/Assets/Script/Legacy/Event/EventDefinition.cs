internal static class EventDefinition
{
	// チュートリアル.
	internal const long TutorialHome_1_event = 1000001;
	internal const long Tutorial_02_event = 1000002;
	internal const long Tutorial_03_event = 1000003;
	internal const long AcePrologueEventId = 1000010;
	/// <summary>教室チュートリアルの背景イベント.</summary>
	internal const long TutorialClassroomEventId = 1000020;

	// ホームのボーナスイベント.
	internal const long RAID_LOSE = 2000001;
	internal const long TURN_RANKING_AWARD = 2000002;
	internal const long LV_RESET_AWARD = 2000003;
	internal const long CLASS_JUDGE = 2000004;
	internal const long CLASS_JUDGE_RETURN = 2000100;
	internal const long CLASS_AWARD = 2000200;

	/// <summary>アビリティ開放のイベント状態.</summary>
	internal const int AbilityOpen = 3000001;
}
