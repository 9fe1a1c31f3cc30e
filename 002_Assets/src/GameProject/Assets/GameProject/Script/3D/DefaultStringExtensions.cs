// Written from its callers (EvlatroContent: NpcPopupData and EvlatroContent.EvlatroNpcData in its logs): an
// object's fields as text, as Utility.ToDefaultString makes it.
internal static class DefaultStringExtensions
{
	internal static string ToDefaultString(this object obj)
	{
		return Utility.ToDefaultString(obj, false);
	}
}
