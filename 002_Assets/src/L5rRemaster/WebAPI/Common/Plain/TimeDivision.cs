internal enum TimeDivision 
{
	[NameText("C_PARAMETER_TIME_DIVISION_DAY")]
	Day = 1,
	[NameText("C_PARAMETER_TIME_DIVISION_EVENING")]
	Evening,
	[NameText("C_PARAMETER_TIME_DIVISION_NIGHT")]
	Night,
	LimitValue
}
