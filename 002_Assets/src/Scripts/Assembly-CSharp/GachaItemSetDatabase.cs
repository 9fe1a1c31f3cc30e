/*
 * Gacha item-set table bound to "gacha_item_sets". It builds each record by deserializing it from
 * a binary reader. It works out a set's display rarity, falling back to the set's first item, and
 * lists a gacha's drawable sets sorted by their order field.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ガチャアイテムセットデータベース
/// </summary>
sealed class GachaItemSetDatabase : Database<GachaItemSetDatabase, GachaItemSetData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal GachaItemSetDatabase() : base("gacha_item_sets", 1)
	{
	}

	/// <summary>
	/// レアリティ
	/// </summary>
	public static RarityCategory GetRarityCategory(int id)
	{
		var rarity = 0;
		var data = GachaItemSetDatabase.Get(id);
		if (data != null)
		{
			// A multi-item set always uses its own rarity. A single-item set uses its own rarity
			// when nonzero, and otherwise item 1's commonItemData.rarity. An unknown set or item
			// leaves rarity at 0 before the conversion.
			if (!data.IsSingle())
			{
				rarity = data.rarity;
			}
			else if (data.rarity != 0)
			{
				rarity = data.rarity;
			}
			else
			{
				var item = ItemDatabase.Get(data.item_id_1);
				if (item != null)
				{
					rarity = item.commonItemData.rarity;
				}
			}
		}
		return rarity.GetRarityCategory();
	}
	/// <summary>
	/// 指定したガチャ id が持つデータをシステムが想定する順番に並べたものを返す
	/// </summary>
	public static GachaItemSetData[] GetArrayFromGachaId(int gacha_id)
	{
		var beArr = GachaItemSetDatabase.AllDataToArray;
		if (beArr != null)
		{
			var retList = new List<GachaItemSetData>();
			foreach (var be in beArr)
			{
				// 排出不可の情報は含まない
				if (be.gacha_id == gacha_id && be.weight > 0)
				{
					retList.Add(be);
				}
			}
			// 排出順を見やすくするためにソートしておく
			retList = retList.OrderBy(x => x.order).ToList();
			// OrderBy is stable, so sets with equal order keep their AllDataToArray order.
			return retList.ToArray();
		}
		// Null only when AllDataToArray is null; a gacha with no matching sets yields an empty
		// array.
		return null;
	}

	// ■ create instance

	// ここでインスタンス作成処理を実装している
	internal override DatabaseData Create(BinaryReader reader)
	{
		// Reads the record straight from the reader with the default arguments, so base-class
		// fields come first, followed by this class's own fields.
		var ret = new GachaItemSetData();
		ret.Deserialize(reader);
		return ret;
	}
}
