/// <summary>
/// Landmark icons are numbered from 1, each NameAttribute matches its member name, and LimitValue
/// is 4.
/// </summary>
internal enum MissionSelectIconLandmark
{
	[NameAttribute("ConcordianBorderFortress")]
	ConcordianBorderFortress = 1,
	[NameAttribute("MilitesiBorderFortress")]
	MilitesiBorderFortress,
	[NameAttribute("AgitoTower")]
	AgitoTower,
	LimitValue
}
