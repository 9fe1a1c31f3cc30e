internal static class PopupFunctionListContent
{
	internal static void Open()
	{
	}
}
