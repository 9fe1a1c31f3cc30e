internal static class DefaultStringExtensions
{
	internal static string ToDefaultString(this object obj)
	{
		return Utility.ToDefaultString(obj, false);
	}
}
