// Written from its caller (AdventureManager): shows, after an adventure, the tutorial pop-ups of features opened
// meanwhile. No feature in the build queues one, so there is nothing to show.
internal static class PopupFunctionListContent
{
	internal static void Open()
	{
	}
}
