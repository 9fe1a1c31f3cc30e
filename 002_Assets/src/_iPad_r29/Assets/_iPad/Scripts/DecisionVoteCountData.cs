using System;

[Serializable]
internal sealed class DecisionVoteCountData : DataBasis
{
	internal readonly int id;

	internal int vote;

	public DecisionVoteCountData(int id, int vote)
	{
		this.id = id;
		this.vote = vote;
	}
}
