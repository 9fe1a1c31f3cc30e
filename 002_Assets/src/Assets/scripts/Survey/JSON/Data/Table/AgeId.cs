/// <summary>
/// Five age brackets numbered from 100, with no zero member and no limit member.
/// </summary>
internal enum AgeId
{
	Age1 = 100,
	Age2 = 101,
	Age3 = 102,
	Age4 = 103,
	Age5 = 104
}
