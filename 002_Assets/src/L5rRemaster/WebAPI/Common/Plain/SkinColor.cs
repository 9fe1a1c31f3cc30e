/// <summary>
/// Skin colors 1 to 6 each carry a NameText key.
/// </summary>
internal enum SkinColor
{
	[NameText("C_PARAMETER_SKIN_COLOR_SNOW_WHITE")]
    SnowWhite = 1,
	[NameText("C_PARAMETER_SKIN_COLOR_PEARL")]
    Pearl,
	[NameText("C_PARAMETER_SKIN_COLOR_IVORY")]
    Ivory,
	[NameText("C_PARAMETER_SKIN_COLOR_BEIGE")]
    Beige,
	[NameText("C_PARAMETER_SKIN_COLOR_ALMOND")]
    Almond,
	[NameText("C_PARAMETER_SKIN_COLOR_BLACK")]
    Black,
	/// <summary>
	/// LimitValue is 7, one past Black.
	/// </summary>
	LimitValue
}
