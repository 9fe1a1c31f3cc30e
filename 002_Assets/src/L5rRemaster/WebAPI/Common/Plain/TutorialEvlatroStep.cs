// TutorialEvlatroStep (missing from the first commit, written from its callers): the steps of the Evlatro (3D area)
// tutorial kept in TutorialType.Evlatro's state; EvlatroContent saves -1 when it ends, as the other step enums' End.
internal enum TutorialEvlatroStep
{
	Non,
	End = -1
}
