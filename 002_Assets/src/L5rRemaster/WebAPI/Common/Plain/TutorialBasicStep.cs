/// <summary>
/// Tutorial steps use spaced values from 1 to 10000, which leaves gaps between them. End is -1, so
/// it sorts below every other step.
/// </summary>
internal enum TutorialBasicStep
{
    Non,
	Create = 1,
	CharaMake = 100,
	InitializeGacha = 200,
	OpeningEvent = 300,
	OpeningBattle = 500,
	OpeningHome = 1000,
	OpenSpace = 2000,
	OpenSpace_enterGotoZone = 2010,
	Classroom_ToHome = 3000,
	Home_ToMission = 4000,
	Mission_To1Stage = 5000,
	Mission_To2Stage = 6000,
	Mission_ToHome = 7000,
	Home_ToPresentBox = 8000,
	Home_ToClassroom = 9000,
	Classroom_ToEnd = 10000,
	End = -1
}
