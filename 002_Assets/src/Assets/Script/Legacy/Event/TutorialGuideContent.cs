// Written from its caller (AdventureManager): the tutorial guide; after an adventure a touch anywhere is
// accepted again.
internal static class TutorialGuideContent
{
	internal static bool isTouchAnywhere { get; private set; }

	internal static void EnableTouchAnywhere()
	{
		isTouchAnywhere = true;
	}
}
