using System;
using System.Collections.Generic;

[Serializable]
internal class TutorialStateData : DataBasis
{
	internal Dictionary<int, int> tutorial_states = new Dictionary<int, int>();
}
