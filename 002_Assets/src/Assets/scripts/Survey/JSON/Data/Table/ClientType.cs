/// <summary>
/// Client platform. Now is fixed at 2, so it equals Android.
/// </summary>
internal enum ClientType
{
	Editor = 0,
	iOS = 1,
	Android = 2,
	LimitValue = 3,
	Now = 2
}
