/// <summary>
/// Web view modes Normal, Adventure and Calendar take values 0 to 2.
/// </summary>
internal enum WebViewType
{
	Normal,
    Adventure,
    Calendar
}
