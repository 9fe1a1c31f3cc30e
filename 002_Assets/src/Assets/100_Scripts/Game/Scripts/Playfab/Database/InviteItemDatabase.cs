/*
 * Registers the invite_items table and builds each InviteItemData row through full binary
 * Deserialize.
 */
using System.IO;

internal sealed class InviteItemDatabase : Database<InviteItemDatabase, InviteItemData>
{
	internal InviteItemDatabase() : base("invite_items", 1) { }

	internal override DatabaseData Create(BinaryReader reader)
	{
		var d = new InviteItemData();
		d.Deserialize(reader);
		return d;
	}
}
