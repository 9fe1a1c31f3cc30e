/// <summary>
/// Boost kinds run 1 to 3, each with a NameText key; ClassPoint uses the CP key.
/// </summary>
internal enum UserBoostCategory
{
	[NameText("C_PARAMETER_USER_BOOST_CATEGORY_EXP")]
	Exp = 1,
	[NameText("C_PARAMETER_USER_BOOST_CATEGORY_GILL")]
	Gill,
	[NameText("C_PARAMETER_USER_BOOST_CATEGORY_CP")]
	ClassPoint,
	LimitValue
}
