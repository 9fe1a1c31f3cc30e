using System;

[Serializable]
internal sealed class DecisionVoteCountData : DataBasis
{
	internal readonly int id;

	internal int vote;

	internal DecisionOptionData optionData { get { return Database<DecisionOptionDatabase, DecisionOptionData>.Get(id); } }

	public DecisionVoteCountData(int id, int vote)
	{
		this.id = id;
		this.vote = vote;
	}
}
