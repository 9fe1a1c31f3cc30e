/*
 * Holds one reward row: for a rank range within one term ranking, an item and a count, tagged with
 * a category. Fields come from binary data or a column list. AfterSetup then resolves
 * term_ranking_id and item_id through TermRankingDatabase and ItemDatabase, and throws on rows
 * that break its checks. Those checks read termRankingData.name and itemData members, so both
 * lookups have to yield records.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class TermRankingAwardData : DatabaseData
{
	internal int id;

	internal int term_ranking_id;

	internal RaidRankingAwardCategory category;

	/// <summary>
	/// Valid when rank_from is at least 1 and not above rank_to: 1 to 1 and 3 to 10 pass, while 0
	/// to 5 and 4 to 3 throw.
	/// </summary>
	internal int rank_from;

	internal int rank_to;

	internal int item_id;

	internal int cnt;

	// 外部で使用するフィールド.

	[NonSerialized]
	internal TermRankingData termRankingData;

	[NonSerialized]
	internal ItemData itemData;

	internal TermRankingAwardData()
	{
	}

	private TermRankingAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	// データのセットアップ
	public override void AfterSetup()
	{
		termRankingData = TermRankingDatabase.Get(term_ranking_id);

		itemData = ItemDatabase.Get(item_id);

		// The category must lie strictly between MIN and MAX; either bound itself throws.
		if ((category <= RaidRankingAwardCategory.MIN) || (RaidRankingAwardCategory.MAX <= category))
		{
			throw new Exception("カテゴリーの値が異常です. category=" + category + " id=" + id + " termRanking=[" + termRankingData.name + "]");
		}

		if ((rank_from <= 0) || (rank_from > rank_to))
		{
			throw new Exception("条件順位が異常です. rank_from=" + rank_from + " rank_to=" + rank_to + " id=" + id + " termRanking=[" + termRankingData.name + "]");
		}

		itemData.CheckInvalidSystem("item_id", id, termRankingData.name, ItemData.CheckInvalidSystemOption.DisableAll);

		// House-category items are rejected only when GlobalDefinition.IsDebug is true; otherwise
		// they pass this point.
		if (GlobalDefinition.IsDebug)
		{
			// アイテム別有効チェック. 家具だったらエラーにしておく.

			if ((ItemCategory.House == itemData.category_id))
			{
				throw new Exception("家具アイテムは未検証のため報酬に指定できません.機能はありますが動作検証が必要です item=[" + itemData.name + "] id=" + id + " name=[" + termRankingData.name + "]");
			}
		}

		// アイテムの一日の入手最大数の限界値以下であること.
		itemData.CheckInvalidADayLimit("item_id", id, termRankingData.name);

		// cnt must lie from 1 to OwnedData.GetMaxStackCount(); with a limit of 99, 99 passes and
		// 100 throws.
		if (cnt <= 0)
		{
			throw new Exception("個数は１以上必要です. cnt=" + cnt + " id=" + id + " termRanking=[" + termRankingData.name + "]");
		}

		int maxStackCount = OwnedData.GetMaxStackCount();
		if (cnt > maxStackCount)
		{
			throw new Exception("取得個数にスタック上限数以上の個数は指定できません. item=[" + itemData.name + "] cnt=" + cnt + "/" + maxStackCount + " id=" + id + " termRanking=[" + termRankingData.name + "]");
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		writer.Write(id);
		writer.Write(term_ranking_id);
		// The enum goes out as an Int32, and Deserialize casts it back at the same position.
		writer.Write((int)Convert.ChangeType(category, typeof(int)));
		writer.Write(rank_from);
		writer.Write(rank_to);
		writer.Write(item_id);
		writer.Write(cnt);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if ((null != baseClassType) && (baseClassType == typeof(TermRankingAwardData)))
		{
			// 自分で呼ばれているので破棄しておく(無くても正しく動作するとは思う)
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のデシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		id = reader.ReadInt32();
		term_ranking_id = reader.ReadInt32();
		category = (RaidRankingAwardCategory)reader.ReadInt32();
		rank_from = reader.ReadInt32();
		rank_to = reader.ReadInt32();
		item_id = reader.ReadInt32();
		cnt = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		// Column 3 is parsed as an int under the label "tempInt32" and then cast to
		// RaidRankingAwardCategory; no range check happens until AfterSetup.
		int xCategory = 0;
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref term_ranking_id, "term_ranking_id", 2);
		tryParse(columns, ref xCategory, "tempInt32", 3); category = (RaidRankingAwardCategory) xCategory;
		tryParse(columns, ref rank_from, "rank_from", 4);
		tryParse(columns, ref rank_to, "rank_to", 5);
		tryParse(columns, ref item_id, "item_id", 6);
		tryParse(columns, ref cnt, "cnt", 7);
	}
}
