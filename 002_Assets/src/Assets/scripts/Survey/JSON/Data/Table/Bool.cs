/// <summary>
/// Maps false and true to 0 and 1, each with a text key.
/// </summary>
internal enum Bool
{
	[NameTextAttribute("C_PARAMETER_BOOL_FALSE")]
	False = 0,
	[NameTextAttribute("C_PARAMETER_BOOL_TRUE")]
	True = 1
}
