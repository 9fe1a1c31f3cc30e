/*
 * Holds one gacha item-set record: its draw weight, rarity, class-point range, localized texts and
 * ten (item id, count, level) slots. Records are read from a binary stream or from CSV columns,
 * and written back in the same field order. After every database has loaded, AfterSetup copies the
 * ten flat slots into the parallel itemCount, itemLevel and itemData arrays. It also checks each
 * slot against ItemDatabase and throws on the first bad value. Serialize and Deserialize must keep
 * identical field order and widths, because the stream carries no field names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
sealed class GachaItemSetData : DatabaseData
{
	/// <summary> id </summary>
	internal int id;
	/// <summary> ガチャ id </summary>
	internal int gacha_id;
	/// <summary> アイテムセットが選ばれる確率の重み </summary>
	internal int weight;
	/// <summary> アイテムセットのレアリティ </summary>
	internal int rarity;
	/// <summary> このアイテムセットが排出される最低クラスポイント </summary>
	internal int min_class_point;
	/// <summary> このアイテムセットが排出される最大クラスポイント </summary>
	internal int max_class_point;
	/// <summary> アイテムセット名 </summary>
	[LocalizationField]
	internal string item_set_name;
	/// <summary> アイテムセット説明 </summary>
	[LocalizationField]
	internal string item_set_description;
	/// <summary> 取得時メッセージ </summary>
	[LocalizationField]
	internal string item_set_get_massage;
	/// <summary> フレーバーテキスト </summary>
	[LocalizationField]
	internal string flavor_text;
	/// <summary> アイテムセットアイコン </summary>
	internal string icon;
	/// <summary> 排出アイテムID 1 </summary>
	internal int item_id_1;
	/// <summary> アイテム数 1 </summary>
	internal int item_count_1;
	/// <summary> アビリティレベル 1 </summary>
	internal int item_level_1;
	/// <summary> 排出アイテムID 2 </summary>
	internal int item_id_2;
	/// <summary> アイテム数 2 </summary>
	internal int item_count_2;
	/// <summary> アビリティレベル 2 </summary>
	internal int item_level_2;
	/// <summary> 排出アイテムID 3 </summary>
	internal int item_id_3;
	/// <summary> アイテム数 3 </summary>
	internal int item_count_3;
	/// <summary> アビリティレベル 3 </summary>
	internal int item_level_3;
	/// <summary> 排出アイテムID 4 </summary>
	internal int item_id_4;
	/// <summary> アイテム数 4 </summary>
	internal int item_count_4;
	/// <summary> アビリティレベル 4 </summary>
	internal int item_level_4;
	/// <summary> 排出アイテムID 5 </summary>
	internal int item_id_5;
	/// <summary> アイテム数 5 </summary>
	internal int item_count_5;
	/// <summary> アビリティレベル 5 </summary>
	internal int item_level_5;
	/// <summary> 排出アイテムID 6 </summary>
	internal int item_id_6;
	/// <summary> アイテム数 6 </summary>
	internal int item_count_6;
	/// <summary> アビリティレベル 6 </summary>
	internal int item_level_6;
	/// <summary> 排出アイテムID 7 </summary>
	internal int item_id_7;
	/// <summary> アイテム数 7 </summary>
	internal int item_count_7;
	/// <summary> アビリティレベル 7 </summary>
	internal int item_level_7;
	/// <summary> 排出アイテムID 8 </summary>
	internal int item_id_8;
	/// <summary> アイテム数 8 </summary>
	internal int item_count_8;
	/// <summary> アビリティレベル 8 </summary>
	internal int item_level_8;
	/// <summary> 排出アイテムID 9 </summary>
	internal int item_id_9;
	/// <summary> アイテム数 9 </summary>
	internal int item_count_9;
	/// <summary> アビリティレベル 9 </summary>
	internal int item_level_9;
	/// <summary> 排出アイテムID 10 </summary>
	internal int item_id_10;
	/// <summary> アイテム数 10 </summary>
	internal int item_count_10;
	/// <summary> アビリティレベル 10 </summary>
	internal int item_level_10;
	/// <summary> 表示ソート順番 </summary>
	internal int order;

	//*****************************************************************
	// 排出アイテムアクセッサ

	[NonSerialized]
	internal ItemData[] itemData = new ItemData[10];
	/// <summary>
	/// itemData, itemCount and itemLevel are parallel arrays: index i holds slot i+1, so index 0
	/// mirrors item_id_1, item_count_1 and item_level_1. They are NonSerialized because AfterSetup
	/// rebuilds them from the flat fields. Until then they hold ten null or zero entries.
	/// </summary>
	[NonSerialized]
	internal int[] itemCount = new int[10];
	[NonSerialized]
	internal int[] itemLevel = new int[10];

	/// <summary>
	/// Parameterless constructor used by GachaItemSetDatabase.Create, which fills the fields right
	/// after through Deserialize(BinaryReader).
	/// </summary>
	internal GachaItemSetData()
	{
	}

	/// <summary>
	/// Deserialization constructor with the standard SerializationInfo/StreamingContext signature;
	/// restoring the fields is handed to SerializeUtility.Constructor.
	/// </summary>
	private GachaItemSetData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary> 全データを読み込んだ後の処理 </summary>
	public override void AfterSetup()
	{
		// パースしやすいように配列化
		this.itemCount = new int[] { item_count_1, item_count_2, item_count_3, item_count_4, item_count_5, item_count_6, item_count_7, item_count_8, item_count_9, item_count_10 };
		// itemLevel is rebuilt alongside itemCount in the same slot order, so index i of either
		// array refers to the same slot.
		this.itemLevel = new int[] { item_level_1, item_level_2, item_level_3, item_level_4, item_level_5, item_level_6, item_level_7, item_level_8, item_level_9, item_level_10 };
		// Ids are kept only in this local array; the instance keeps the resolved ItemData objects
		// instead.
		var itemIDs = new int[] { item_id_1, item_id_2, item_id_3, item_id_4, item_id_5, item_id_6, item_id_7, item_id_8, item_id_9, item_id_10 };
		// A fresh array is made, so a slot with no item is left null in itemData.
		this.itemData = new ItemData[itemIDs.Length];
		// Fetched once before the loop; every slot's count is capped by this same value.
		var maxStackCount = OwnedData.GetMaxStackCount();
		for (int i = 0; i < itemIDs.Length; ++i)
		{
			var itemID = itemIDs[i];
			var itemCount = this.itemCount[i];
			var itemLevel = this.itemLevel[i];
			// An empty slot must be fully blank, with count and level both 0. For example, an
			// unset item_id_3 with item_count_3 = 1 throws, naming the set id and name. Empty
			// slots are skipped rather than ending the loop, so filled and empty slots may
			// interleave.
			if (itemID == GlobalDefinition.INVALID_ID)
			{
				if (itemCount != 0)
				{
					throw new Exception("取得アイテムがないのに数が 0 でない. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
				}
				if (itemLevel != 0)
				{
					throw new Exception("取得アイテムがないのにレベルが 0 でない. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
				}
				continue;
			}
			// The resolved item is stored at its slot index before the remaining checks run on it.
			var itemData = ItemDatabase.Get(itemID);
			this.itemData[i] = itemData;
			// Labels passed to both checks are 1-based to match the CSV field names. For example,
			// loop index 2 is reported as "item_id_3".
			itemData.CheckInvalidSystem("item_id_" + (i + 1), this.id, this.item_set_name, ItemData.CheckInvalidSystemOption.DisableAll);
			itemData.CheckInvalidADayLimit("item_id_" + (i + 1), this.id, this.item_set_name);
			// The count must lie in 1..maxStackCount. With a stack limit of 99, counts 1 through
			// 99 pass, while 0 and 100 throw.
			if (itemCount <= 0)
			{
				throw new Exception("不正な取得アイテム数=[" + itemCount + "] item" + (i + 1) + "=[" + itemData.id + ":" + itemData.name + "]. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
			}
			if (itemCount > maxStackCount)
			{
				throw new Exception("取得個数にスタック上限数以上の個数は指定できません. count=[" + itemCount + "/" + maxStackCount + "] item" + (i + 1) + "=[" + itemData.id + ":" + itemData.name + "]. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
			}
			// The level rule depends on the category. Abilities and equippables need a level
			// inside their own init_level..max_level range, and every other category needs level
			// 0.
			if (itemData.category_id == ItemCategory.Ability)
			{
				var initLevel = itemData.abilityData.init_level;
				var maxLevel = itemData.abilityData.max_level;
				if (itemLevel < initLevel || itemLevel > maxLevel)
				{
					// ただしい値を求めるために、降臨は許可
					bool isPermit = ReinforceAbilityDatabase.IsCreateTable && itemData.abilityData.category_id == AbilityCategory.SummonNpc;
					// An out-of-range ability level is tolerated only for SummonNpc abilities
					// while ReinforceAbilityDatabase.IsCreateTable is true; any other out-of-range
					// ability level throws.
					if (!isPermit)
					{
						throw new Exception("ガチャアイテムセットのアイテムに指定されたレベルが範囲外です. level=[" + itemLevel + "] range[" + initLevel + ", " + maxLevel + "] item" + (i + 1) + "=[" + itemData.id + ":" + itemData.name + "]. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
					}
				}
			}
			else if (itemData.category_id == ItemCategory.Equippable)
			{
				// Equippables have no exception. Any level outside init_level..max_level throws;
				// for example, level 0 against a range of 1 to 10.
				var initLevel = itemData.equippableItemData.init_level;
				var maxLevel = itemData.equippableItemData.max_level;
				if (itemLevel < initLevel || itemLevel > maxLevel)
				{
					throw new Exception("ガチャアイテムセットのアイテムに指定されたレベルが範囲外です. level=[" + itemLevel + "] range[" + initLevel + ", " + maxLevel + "] item" + (i + 1) + "=[" + itemData.id + ":" + itemData.name + "]. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
				}
			}
			else if (itemLevel != 0)
			{
				// Reached only for categories other than Ability and Equippable whose level is
				// nonzero.
				throw new Exception("ガチャアイテムセットのこのアイテムにはレベルは設定できません. level=[" + itemLevel + "] item" + (i + 1) + "=[" + itemData.id + ":" + itemData.name + "]. id=" + this.id + " item_set_name=[" + this.item_set_name + "]");
			}
		}
	}

	/// <summary> 単品アイテムか？ </summary>
	internal bool IsSingle()
	{
		// Only slot 2's id is tested, so slots 3 to 10 do not affect the result.
		// GachaItemSetDatabase.GetRarityCategory uses this to decide whether item 1's rarity can
		// stand in for the set's.
		return this.item_id_2 == 0;
	}

	#region Serialize/Deserialize

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// If baseClassType is exactly this class, it is cleared first, so a request that stops at
		// this type still writes this type's own fields.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			// Base-class fields are written first unless isDeclaredOnly asks for this class's
			// fields alone; Deserialize reads in the same order.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// If baseClassType still names some other type, only the base call runs and this class
		// writes nothing of its own.
		if (baseClassType != null)
		{
			return;
		}
		// This sequence is the binary layout: int32 values through BinaryWriter and strings
		// through writeStringWithNull. Deserialize reads them back in exactly this order, so
		// adding, removing or reordering a field needs the same change there.
		writer.Write(id);
		writer.Write(gacha_id);
		writer.Write(weight);
		writer.Write(rarity);
		writer.Write(min_class_point);
		writer.Write(max_class_point);
		writeStringWithNull(writer, item_set_name);
		writeStringWithNull(writer, item_set_description);
		writeStringWithNull(writer, item_set_get_massage);
		writeStringWithNull(writer, flavor_text);
		writeStringWithNull(writer, icon);
		writer.Write(item_id_1);
		writer.Write(item_count_1);
		writer.Write(item_level_1);
		writer.Write(item_id_2);
		writer.Write(item_count_2);
		writer.Write(item_level_2);
		writer.Write(item_id_3);
		writer.Write(item_count_3);
		writer.Write(item_level_3);
		writer.Write(item_id_4);
		writer.Write(item_count_4);
		writer.Write(item_level_4);
		writer.Write(item_id_5);
		writer.Write(item_count_5);
		writer.Write(item_level_5);
		writer.Write(item_id_6);
		writer.Write(item_count_6);
		writer.Write(item_level_6);
		writer.Write(item_id_7);
		writer.Write(item_count_7);
		writer.Write(item_level_7);
		writer.Write(item_id_8);
		writer.Write(item_count_8);
		writer.Write(item_level_8);
		writer.Write(item_id_9);
		writer.Write(item_count_9);
		writer.Write(item_level_9);
		writer.Write(item_id_10);
		writer.Write(item_count_10);
		writer.Write(item_level_10);
		writer.Write(order);
	}
	/// <summary>
	/// Clears baseClassType only when it equals GachaItemSetData; any other type is passed through
	/// unchanged.
	/// </summary>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// ボトムはやめる
		if (baseClassType != null && (typeof(GachaItemSetData) == baseClassType))
		{
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// Uses the same normalisation and base-first order as Serialize, so a stream written there
		// lines up field for field here.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Each read mirrors the matching write in Serialize. One mismatched width or position
		// shifts every later value.
		id = reader.ReadInt32();
		gacha_id = reader.ReadInt32();
		weight = reader.ReadInt32();
		rarity = reader.ReadInt32();
		min_class_point = reader.ReadInt32();
		max_class_point = reader.ReadInt32();
		// Strings are read with readStringWithNull, the counterpart of writeStringWithNull in
		// Serialize.
		item_set_name = readStringWithNull(reader);
		item_set_description = readStringWithNull(reader);
		item_set_get_massage = readStringWithNull(reader);
		flavor_text = readStringWithNull(reader);
		icon = readStringWithNull(reader);
		item_id_1 = reader.ReadInt32();
		item_count_1 = reader.ReadInt32();
		item_level_1 = reader.ReadInt32();
		item_id_2 = reader.ReadInt32();
		item_count_2 = reader.ReadInt32();
		item_level_2 = reader.ReadInt32();
		item_id_3 = reader.ReadInt32();
		item_count_3 = reader.ReadInt32();
		item_level_3 = reader.ReadInt32();
		item_id_4 = reader.ReadInt32();
		item_count_4 = reader.ReadInt32();
		item_level_4 = reader.ReadInt32();
		item_id_5 = reader.ReadInt32();
		item_count_5 = reader.ReadInt32();
		item_level_5 = reader.ReadInt32();
		item_id_6 = reader.ReadInt32();
		item_count_6 = reader.ReadInt32();
		item_level_6 = reader.ReadInt32();
		item_id_7 = reader.ReadInt32();
		item_count_7 = reader.ReadInt32();
		item_level_7 = reader.ReadInt32();
		item_id_8 = reader.ReadInt32();
		item_count_8 = reader.ReadInt32();
		item_level_8 = reader.ReadInt32();
		item_id_9 = reader.ReadInt32();
		item_count_9 = reader.ReadInt32();
		item_level_9 = reader.ReadInt32();
		item_id_10 = reader.ReadInt32();
		item_count_10 = reader.ReadInt32();
		item_level_10 = reader.ReadInt32();
		order = reader.ReadInt32();
	}

	/// <summary> CSV 読み込み専用処理 </summary>
	internal override void Deserialize(List<string> columns)
	{
		// The last number is the CSV column index. Item slot n keeps its id, count and level in
		// columns 13+3n, 14+3n and 15+3n. So slot 1 uses 16, 17 and 18, and slot 10 uses 43, 44
		// and 45.
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref this.gacha_id, "gacha_id", 2);
		tryParse(columns, ref this.weight, "weight", 3);
		tryParse(columns, ref this.rarity, "rarity", 4);
		tryParse(columns, ref this.min_class_point, "min_class_point", 5);
		tryParse(columns, ref this.max_class_point, "max_class_point", 6);
		// Localized strings pass -1 as the plain index and give an array of columns instead. For
		// item_set_name these are columns 7 and 8, with -1 in the first position.
		tryParse(columns, ref this.item_set_name, "item_set_name", -1, new int[] { -1, 7, 8 });
		tryParse(columns, ref this.item_set_description, "item_set_description", -1, new int[] { -1, 9, 10 });
		tryParse(columns, ref this.item_set_get_massage, "item_set_get_massage", -1, new int[] { -1, 11, 12 });
		tryParse(columns, ref this.flavor_text, "flavor_text", -1, new int[] { -1, 13, 14 });
		tryParse(columns, ref this.icon, "icon", 15);
		tryParse(columns, ref this.item_id_1, "item_id_1", 16);
		tryParse(columns, ref this.item_count_1, "item_count_1", 17);
		tryParse(columns, ref this.item_level_1, "item_level_1", 18);
		tryParse(columns, ref this.item_id_2, "item_id_2", 19);
		tryParse(columns, ref this.item_count_2, "item_count_2", 20);
		tryParse(columns, ref this.item_level_2, "item_level_2", 21);
		tryParse(columns, ref this.item_id_3, "item_id_3", 22);
		tryParse(columns, ref this.item_count_3, "item_count_3", 23);
		tryParse(columns, ref this.item_level_3, "item_level_3", 24);
		tryParse(columns, ref this.item_id_4, "item_id_4", 25);
		tryParse(columns, ref this.item_count_4, "item_count_4", 26);
		tryParse(columns, ref this.item_level_4, "item_level_4", 27);
		tryParse(columns, ref this.item_id_5, "item_id_5", 28);
		tryParse(columns, ref this.item_count_5, "item_count_5", 29);
		tryParse(columns, ref this.item_level_5, "item_level_5", 30);
		tryParse(columns, ref this.item_id_6, "item_id_6", 31);
		tryParse(columns, ref this.item_count_6, "item_count_6", 32);
		tryParse(columns, ref this.item_level_6, "item_level_6", 33);
		tryParse(columns, ref this.item_id_7, "item_id_7", 34);
		tryParse(columns, ref this.item_count_7, "item_count_7", 35);
		tryParse(columns, ref this.item_level_7, "item_level_7", 36);
		tryParse(columns, ref this.item_id_8, "item_id_8", 37);
		tryParse(columns, ref this.item_count_8, "item_count_8", 38);
		tryParse(columns, ref this.item_level_8, "item_level_8", 39);
		tryParse(columns, ref this.item_id_9, "item_id_9", 40);
		tryParse(columns, ref this.item_count_9, "item_count_9", 41);
		tryParse(columns, ref this.item_level_9, "item_level_9", 42);
		tryParse(columns, ref this.item_id_10, "item_id_10", 43);
		tryParse(columns, ref this.item_count_10, "item_count_10", 44);
		tryParse(columns, ref this.item_level_10, "item_level_10", 45);
		// order comes from column 46, the last column this record reads.
		tryParse(columns, ref this.order, "order", 46);
	}

	#endregion // Serialize/Deserialize
}
