/*
 * Pairs an option id with its vote count. optionData looks the option up in DecisionOptionDatabase
 * on every read and yields null when TryGet finds no entry.
 */
using System;

[Serializable]
internal sealed class DecisionVoteCountData : DataBasis
{
	internal readonly int id;

	internal int vote;

	/// <summary>選択肢 (マスター、id は選択肢のID)</summary>
	internal DecisionOptionData optionData
	{
		get
		{
			DecisionOptionData data;
			return Database<DecisionOptionDatabase, DecisionOptionData>.TryGet(id, out data) ? data : null;
		}
	}

	public DecisionVoteCountData(int id, int vote)
	{
		this.id = id;
		this.vote = vote;
	}
}
