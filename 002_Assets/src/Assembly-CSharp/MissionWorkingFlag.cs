/// <summary>
/// Three states, with Non at 0, then Release and Development.
/// </summary>
internal enum MissionWorkingFlag
{
	Non,
	Release,
	Development
}
