// TutorialStateData (missing from the first commit, written from its callers): the player's tutorial progress,
// tutorial type -> step, as user/get_tutorial_states sends it.
using System;
using System.Collections.Generic;

[Serializable]
internal class TutorialStateData : DataBasis
{
	internal Dictionary<int, int> tutorial_states = new Dictionary<int, int>();
}
