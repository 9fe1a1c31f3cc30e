internal sealed class SceneFadeUtility
{
	internal const string FADE_CONTENT_NAME = "System/SceneFade/SceneFadeContent";

	internal float FADE_TIME = 0.5f;
}
