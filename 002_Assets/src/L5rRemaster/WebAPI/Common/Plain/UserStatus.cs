/// <summary>
/// User relation kinds run 1 to 3, each with a NameText key, and LimitValue is 4.
/// </summary>
internal enum UserStatus
{
	[NameText("C_PARAMETER_USER_STATUS_SELF")]
	Self = 1,
	[NameText("C_PARAMETER_USER_STATUS_FRIEND")]
    Friend,
	[NameText("C_PARAMETER_USER_STATUS_GUEST")]
	Guest,
	LimitValue
}
