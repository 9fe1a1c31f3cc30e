/*
 * Id and count for a point history item, both held as strings that start empty.
 */
using System;

[global::System.Serializable]
internal class PointHistoryItemData : DataBasis
{
	internal readonly string id = string.Empty;
	internal readonly string count = string.Empty;

	PointHistoryItemData()
	{
	}

	public override void AfterSetup()
	{
	}
}
