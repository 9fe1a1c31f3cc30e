/// <summary>
/// Payment methods fall in two ranges, 1 to 4 and symbols 101 to 104, and each carries a
/// NameTextAttribute text key. LimitValue falls at 105, after the symbol range, so it does not
/// equal the member count.
/// </summary>
internal enum PaymentMethodType
{
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_CRYSTAL")]
	Crystal = 1,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_GILL")]
	Gill,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_FRIEND_POINT")]
	FriendPoint,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_EXP")]
	Exp,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_SILVER_SYMBOL")]
	SilverSymbol = 101,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_GOLD_SYMBOL")]
	GoldSymbol,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_PLATINUM_SYMBOL")]
	PlatinumSymbol,
	[NameTextAttribute("C_PARAMETER_PAYMENT_METHOD_TYPE_AGITO_SYMBOL")]
	AgitoSymbol,
	LimitValue
}
