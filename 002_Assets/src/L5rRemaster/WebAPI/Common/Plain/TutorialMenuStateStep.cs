/// <summary>
/// Menu tutorial steps: Non 0, Start 1, Standby 100, End -1.
/// </summary>
internal enum TutorialMenuStateStep
{
	Non,
	Start,
	Standby = 100,
	End = -1
}
