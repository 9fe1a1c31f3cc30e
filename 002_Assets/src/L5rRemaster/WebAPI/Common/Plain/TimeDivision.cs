/// <summary>
/// Time divisions Day, Evening and Night run 1 to 3, followed by a second naming set.
/// </summary>
internal enum TimeDivision 
{
	[NameText("C_PARAMETER_TIME_DIVISION_DAY")]
	Day = 1,
	[NameText("C_PARAMETER_TIME_DIVISION_EVENING")]
	Evening,
	[NameText("C_PARAMETER_TIME_DIVISION_NIGHT")]
	Night,
	LimitValue,
	// 朝・昼・夕・夜の 4 区分 (会話イベントの時間帯別イベント配列の添字)
	NONE = 0,
	MORNING = Day,
	/// <summary>
	/// NOON takes LimitValue's 4, so its value falls after EVENING and NIGHT.
	/// </summary>
	NOON = LimitValue,
	EVENING = Evening,
	NIGHT = Night
}
