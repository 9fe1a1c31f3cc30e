/// <summary>
/// OpeningHome shares the value 1000 with TutorialBasicStep.OpeningHome, and End is -1 in both.
/// </summary>
internal enum TutorialSecondBasicStep
{
	Non,
	Create,
	OpeningHome = 1000,
	End = -1
}
