/*
 * Point amounts for one history entry; each is nullable, so an unset amount stays null.
 */
using System;

[global::System.Serializable]
internal class PointHistoryDetailData : DataBasis
{
	internal readonly int? cp;
	internal readonly int? fp;
	internal readonly int? bond;

	public PointHistoryDetailData()
	{
	}

	public override void AfterSetup()
	{
	}
}
