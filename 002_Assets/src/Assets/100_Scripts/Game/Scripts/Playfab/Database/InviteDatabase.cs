/*
 * Loads the invites table and, after setup, requires exactly one BeInvited entry across all rows;
 * zero such rows or two or more throw.
 */
using System;
using System.IO;

internal sealed class InviteDatabase : Database<InviteDatabase, InviteData>
{
	internal InviteDatabase() : base("invites", 1) { }

	/// <summary>
	/// Counts only BeInvited rows; Conduct rows may appear any number of times.
	/// </summary>
	public override void AfterSetup()
	{
		int count = 0;
		foreach (var d in AllData)
		{
			if (d.invite_type == InviteType.BeInvited) { ++count; }
		}
		if (count <= 0) { throw new Exception("招待を受けた側のアイテムが設定されていません. count=[" + count + "]"); }
		if (count > 1) { throw new Exception("招待を受けた側のアイテムが1個を超えて設定されています. count=[" + count + "]"); }
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		var d = new InviteData();
		d.Deserialize(reader);
		return d;
	}
}
