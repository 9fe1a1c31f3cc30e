internal enum TutorialEvlatroStep
{
	Non,
	End = -1
}
