/// <summary>
/// Language regions: ja is 1 and en is 2. Invalid shares 0 with Non, and Server keys its host names
/// by these values.
/// </summary>
internal enum Region
{
	Non,
	ja,
	en,
	LimitValue,
	Invalid = Non
}
