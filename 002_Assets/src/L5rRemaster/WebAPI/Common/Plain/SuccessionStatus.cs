/// <summary>
/// Succession results: Ok 0, Crystal 1, LimitValue 2.
/// </summary>
internal enum SuccessionStatus
{
	Ok = 0,
	Crystal = 1,
	LimitValue
}
