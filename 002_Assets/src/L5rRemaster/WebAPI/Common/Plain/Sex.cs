/// <summary>
/// Sexes: Man 1 and Woman 2 carry NameText keys, LimitValue is 3, and None is 0.
/// </summary>
internal enum Sex
{
	[NameText("C_PARAMETER_SEX_MAN")]
	Man = 1,
	[NameText("C_PARAMETER_SEX_WOMAN")]
    Woman, 
	LimitValue,
	None = 0
}
