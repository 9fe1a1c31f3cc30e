/// <summary>
/// マスターデータの Bool (0/1) を System.Boolean にする
/// </summary>
internal static class BoolExtensions
{
	internal static bool GetSystemBool(this Bool value)
	{
		return value != Bool.False;
	}
}
