/// <summary>
/// Account status: 0 none, 1 ban, 2 warning, with LimitValue 3 one past.
/// </summary>
internal enum BanStatus
{
	Non = 0,
	Ban = 1,
	Warning = 2,
	LimitValue = 3
}
