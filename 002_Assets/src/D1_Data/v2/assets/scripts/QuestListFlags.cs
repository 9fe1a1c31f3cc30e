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
