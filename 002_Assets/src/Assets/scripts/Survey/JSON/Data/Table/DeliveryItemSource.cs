/// <summary>
/// Sources of a delivered item, valued 1 to 11. Each is tagged with a text key made of
/// C_PARAMETER_DELIVERY_ITEM_SOURCE_ and the member name in upper snake case, so LoginBonus maps to
/// ..._LOGIN_BONUS.
/// </summary>
internal enum DeliveryItemSource
{
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_COMPENSATION")]
	Compensation = 1,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_LOGIN_BONUS")]
	LoginBonus = 2,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_TRADE")]
	Trade = 3,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_INVITATION_AWARD")]
	InvitationAward = 4,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_RAID_AWARD")]
	RaidAward = 5,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_CLASS_AWARD")]
	ClassAward = 6,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_GACHA")]
	Gacha = 7,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_RESCUE")]
	Rescue = 8,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_CAMPAIGN")]
	Campaign = 9,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_TERM_RANKING_AWARD")]
	TermRankingAward = 10,
	[NameTextAttribute("C_PARAMETER_DELIVERY_ITEM_SOURCE_FRIEND_BONUS")]
	FriendBonus = 11,
	/// <summary>
	/// LimitValue 12 is one past FriendBonus. There is no 0 member, so default(DeliveryItemSource)
	/// matches no named source.
	/// </summary>
	LimitValue = 12
}
