/// <summary>
/// Check kinds start at 1, and TypeMax, at 3, is one past the last.
/// </summary>
internal enum NGWORD_CHECK
{
	TypeName = 1,
	TypeString,
	TypeMax
}
