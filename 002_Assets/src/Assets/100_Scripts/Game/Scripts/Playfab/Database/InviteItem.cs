/*
 * Links an invite tier to an item and a quantity. AfterSetup resolves both references into the
 * non-serialized inviteData and itemData, runs the item's present-box and daily-limit checks, and
 * bounds the quantity. The invite and item tables therefore need to be set up first. Only the four
 * ints are serialized, in the same order on write and read.
 */
using System;

[Serializable]
internal sealed class InviteItemData : DatabaseData
{
	// 各フィールドはこっちに作るだけで解析してくれます.
	// 同名のものがなければエラーが出ます.

	internal int id;
	internal int invite_id;		// 種類
	internal int item_id;		// アイテムのid
	internal int quantity;		// 個数

	/// <summary>
	/// Filled by AfterSetup from invite_id and not serialized, so a binary load leaves it null
	/// until setup runs.
	/// </summary>
	[NonSerialized]
	internal InviteData inviteData;

	[NonSerialized]
	internal ItemData itemData;

	internal InviteItemData() { }
	private InviteItemData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Nothing here checks for null; if either lookup yields null, the next line throws
		// NullReferenceException.
		this.inviteData = InviteDatabase.Get(this.invite_id);
		this.itemData = ItemDatabase.Get(this.item_id);
		this.itemData.CheckInvalidSystem("item_id", id, this.inviteData.name, ItemData.CheckInvalidSystemOption.StandardForPresentBox);
		this.itemData.CheckInvalidADayLimit("item_id", id, this.inviteData.name);

		if (this.quantity <= 0) { throw new Exception("個数は１以上必要です. quantity=" + this.quantity + " id=" + this.id); }
		// System-category items skip the stack cap, while every other category is limited to
		// OwnedData.GetMaxStackCount(). For example, with a cap of 99, a quantity of 100 throws.
		if (this.itemData.category_id != ItemCategory.System)
		{
			var limit = OwnedData.GetMaxStackCount();
			if (this.quantity > limit) { throw new Exception("取得個数にスタック上限数以上の個数は指定できません. item=[" + this.itemData.name + "] quantity=" + this.quantity + "/" + limit + " id=" + this.id); }
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		writer.Write(this.id);
		writer.Write(this.invite_id);
		writer.Write(this.item_id);
		writer.Write(this.quantity);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(InviteItemData) == baseClassType) { baseClassType = null; }
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		this.id = reader.ReadInt32();
		this.invite_id = reader.ReadInt32();
		this.item_id = reader.ReadInt32();
		this.quantity = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.invite_id, "invite_id", 2);
		this.tryParse(columns, ref this.item_id, "item_id", 3);
		this.tryParse(columns, ref this.quantity, "quantity", 4);
	}
}
