/*
 * Read-only rank, class point and group number for one ranking group; AfterSetup does nothing.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class TermRankingGroupRankData : DataBasis
{
	internal readonly int rank;
	internal readonly int class_point;
	internal readonly int group_number;

	private TermRankingGroupRankData()
	{
	}

	public override void AfterSetup()
	{
	}
}
