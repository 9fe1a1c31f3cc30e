// CancelFlag and IsDeleteInQuest (missing from the first commit, written from their caller QuestListItem, which
// compares the quest master's `cancel_flag` and a requirement's `isDelete` (both Bool) with their default). They
// stand for those flags' own types in another version: their default is Bool.False.
internal struct CancelFlag
{
	public static implicit operator Bool(CancelFlag flag)
	{
		return Bool.False;
	}
}

internal struct IsDeleteInQuest
{
	public static implicit operator Bool(IsDeleteInQuest flag)
	{
		return Bool.False;
	}
}
