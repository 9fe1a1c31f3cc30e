/// <summary>
/// OWN and EMPTY are aliases of Mission (0) and EventEquip (1).
/// </summary>
internal enum AvatarUserType
{
	Mission = 0,
	EventEquip = 1,
	LimitValue = 2,
	OWN = Mission,
	EMPTY = EventEquip,
}
