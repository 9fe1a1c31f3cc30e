/// <summary>
/// Appearance attribute kinds run from NONE (0) to SKIN (5).
/// </summary>
internal enum TYPE
{
	NONE,
	SEX,
	HAIR_STYLE,
	HAIR_COLOR,
	FACE,
	SKIN
}
