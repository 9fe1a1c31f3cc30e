/// <summary>
/// Holds quest-wide constants; the content names come from typeof(...).Name, so renaming those
/// content classes changes these strings.
/// </summary>
static class QuestDefinition
{
	internal static readonly string NEXT_NPC_CONDUCT_CONTENT_NAME = typeof(HomeContent).Name;
	internal static readonly string DEFAULT_CONDUCT_CONTENT_NAME = typeof(OpenSpaceContent).Name;
    internal static readonly int MAIN_STORY_REPLAY_CUEMOVIE_REPRODUCTION_VALUE = 3;
    internal static readonly int EVENT_CONDUCT_ID = GlobalDefinition.UNDEFINED_ID;
    internal static readonly int REQUIREMENT_COUNT = 3;
	// 登校イベントの起きるコンテンツ (教室)
	internal static readonly string AttendEventContentId = typeof(ClassroomContent).Name;
}
