internal static class TutorialGuideContent
{
	internal static bool isTouchAnywhere { get; private set; }

	internal static void EnableTouchAnywhere()
	{
		isTouchAnywhere = true;
	}
}
