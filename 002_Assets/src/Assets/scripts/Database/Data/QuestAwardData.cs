/*
 * Represents one quest reward line, an item and an amount tied to a quest id, and loads it from
 * binary data or from a table row the same way the other database records do. AfterSetup resolves
 * the quest and item into questData and itemData and throws when the reward breaks one of its
 * rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// クエスト報酬.
[Serializable]
internal sealed class QuestAwardData : DatabaseData
{
	internal int id;															// クエスト報酬.ここの行IDを
	internal int quest_id;														// クエストID.
	internal int item_id;														// アイテムID.
	internal int amount;														// 個数.
	internal string name;

	/// <summary>
	/// questData and itemData are set only by AfterSetup and are excluded from serialization, so
	/// they hold values only after setup has run.
	/// </summary>
	[NonSerialized]
	internal QuestData questData;
	[NonSerialized]
	internal ItemData itemData;


	internal QuestAwardData()
	{
	}

	private QuestAwardData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// The checks run in this order: the item passes CheckInvalidSystem and CheckInvalidADayLimit,
	/// a House item is refused while CANMAKE_AND_COMPLETE is on, and amount is at least 1. Then,
	/// for items outside the System category only, amount must be within the stack maximum, and a
	/// repeat quest may not give an item that cannot be sold. For example, amount 0 throws, and
	/// with a maximum of 99, an amount of 99 passes while 100 throws.
	/// </summary>
	public override void AfterSetup()
	{
		// ---------------------------------------------------------
		// クエストのチェック.
		questData = QuestDatabase.Get(quest_id);

		// ---------------------------------------------------------
		// アイテムのチェック.
		itemData = ItemDatabase.Get(item_id);
		itemData.CheckInvalidSystem("item_id", id, name, ItemData.CheckInvalidSystemOption.StandardForItemBox);
		// 家具は何かと不確定要素が多いため一旦封印.
		if (GlobalDefinition.CANMAKE_AND_COMPLETE && itemData.category_id == ItemCategory.House) { throw new Exception("家具アイテムは未検証のため報酬に指定できません.機能はありますが動作検証が必要です" + " item=[" + itemData.name + "] id=" + id + " name=[" + name + "]"); }
		itemData.CheckInvalidADayLimit("item_id", id, name);

		// 個数のチェック.
		if (amount <= 0) { throw new Exception("個数は１以上必要です. amount=" + amount + " id=" + id + " name=[" + name + "]"); }

		// アイテムに合わせたチェック.
		if (itemData.category_id != ItemCategory.System)
		{
			// --------------------------
			// アイテムスタック数のチェック.
			var maxCount = OwnedData.GetMaxStackCount();
			if (amount > maxCount) { throw new Exception("取得個数にスタック上限数以上の個数は指定できません. item=[" + itemData.name + "] amount=" + amount + "/" + maxCount + " id=" + id + " name=[" + name + "]"); }

			// --------------------------
			// リピートクエストでの売却不可アイテムチェック.
			if (questData.repeat_flag.GetSystemBool() && !itemData.commonItemData.can_sell.GetSystemBool())
			{
				throw new Exception("売却不可アイテムをリピートクエストの報酬には指定できません. quest=[" + questData.name + "] item=[" + itemData.commonItemData.name + "] amount=" + amount + " id=" + id + " name=[" + name + "]");
			}
		}
	}

	/// <summary>
	/// Writes the base fields first unless isDeclaredOnly is set, then id, quest_id, item_id,
	/// amount and name, which is the exact order that Deserialize(BinaryReader) reads back.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		// 派生先クラスのものを先に出力しないといけないのでここで.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// NOTICE:フィールド設定用の保存のみの処理とし、以下には書かない.
		if (baseClassType != null)
		{
			return;
		}

		writer.Write(id);
		writer.Write(quest_id);
		writer.Write(item_id);
		writer.Write(amount);
		writeStringWithNull(writer, name);
	}
	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null
		 && typeof(QuestAwardData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		// 派生先クラスのものを先に設定する必要があるのでここに配置.
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// NOTICE:フィールド設定用の保存のみの処理とし、以下には書かない.
		if (baseClassType != null)
		{
			return;
		}

		id = reader.ReadInt32();
		quest_id = reader.ReadInt32();
		item_id = reader.ReadInt32();
		amount = reader.ReadInt32();
		name = readStringWithNull(reader);
	}

	/// <summary>
	/// The column indices decide where each value comes from: name comes from column 3 even though
	/// it is parsed last, and item_id and amount come from columns 4 and 5.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref quest_id, "quest_id", 2);
		tryParse(columns, ref item_id, "item_id", 4);
		tryParse(columns, ref amount, "amount", 5);
		tryParse(columns, ref name, "name", 3);
	}
}
