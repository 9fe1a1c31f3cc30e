/// <summary>
/// Gacha request kinds run 1 to 3, and no LimitValue entry closes the range.
/// </summary>
internal enum RequestGachaType
{
    FriendGacha = 1,
    CrystalGacha,
	TicketGacha
}
