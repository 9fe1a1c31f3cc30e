/// <summary>
/// Two delivery targets, MyProfile 0 and ItemBox 1, with no limit member.
/// </summary>
internal enum CharacterMakeDeliveryType
{
	MyProfile = 0,
	ItemBox = 1
}
