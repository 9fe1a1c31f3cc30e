/*
 * Gacha price table bound to "gacha_prices". After loading, AfterSetup checks every gacha in
 * GachaDatabase against these rows and throws on the first mismatch. Ticket and Event gachas must
 * have no rows, and every other gacha needs at least one row with one nonzero terminate_flag among
 * them. The static helpers scan AllDataToArray for one gacha id. GetArrayFromGachaId returns its
 * rows by ascending time, GetMaxTime the largest time, and IsEnableTime whether a time exactly
 * matches a row.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// ガチャ値段データベース
/// </summary>
sealed class GachaPriceDatabase : Database<GachaPriceDatabase, GachaPriceData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal GachaPriceDatabase() : base("gacha_prices", 1)
	{
	}

	/// <summary>
	/// すべてのデータが読み込み終わった時に循環参照チェックをしたい時は override する
	/// </summary>
	public override void AfterSetup()
	{
		// ガチャ情報と値段情報が整合しているか確認
		foreach (var be in GachaDatabase.AllData)
		{
			bool checkPrice = true;	// 値段定義が必要なガチャか
			bool isExist = false;
			// Set when any row of this gacha has a nonzero terminate_flag.
			bool isTerminateExist = false;
			if (be.price_category == GachaPriceCategory.Ticket)
			{
				checkPrice = false;
			}
			// イベントガチャは値段情報チェックしない
			if (be.price_category == GachaPriceCategory.Event)
			{
				checkPrice = false;
			}
			// Every gacha walks all price rows, so the cost grows with gachas times rows.
			foreach (var bee in GachaPriceDatabase.AllData)
			{
				if (bee.gacha_id == be.id)
				{
					isExist = true;
					if (bee.terminate_flag != 0)
					{
						isTerminateExist = true;
					}
				}
			}
			// A priced gacha with rows but no terminating row fails on the second check. For
			// example, rows at times 0 and 60, both with terminate_flag 0, throw.
			if (checkPrice)
			{
				if (!isExist)
				{
					throw new Exception("値段情報を使用するガチャに、値段情報が存在しません gacha_id=" + be.id);
				}
				if (!isTerminateExist)
				{
					throw new Exception("値段情報を使用するガチャに、値段「終端」情報が存在しません gacha_id=" + be.id);
				}
			}
			else if (!checkPrice && isExist)
			{
				// A Ticket or Event gacha fails if even one price row points at it.
				throw new Exception("値段情報を使用しないガチャに、値段情報が定義されています gacha_id=" + be.id);
			}
		}
	}
	/// <summary>
	/// 指定したガチャ id が持つデータをシステムが想定する順番に並べたものを返す
	/// </summary>
	public static GachaPriceData[] GetArrayFromGachaId(int gacha_id)
	{
		var beArr = GachaPriceDatabase.AllDataToArray;
		if (beArr != null)
		{
			var retList = new List<GachaPriceData>();
			foreach (var be in beArr)
			{
				if (be.gacha_id == gacha_id)
				{
					retList.Add(be);
				}
			}
			// 時間は昇順になっていてほしい
			retList = retList.OrderBy(x => x.time).ToList();
			return retList.ToArray();
		}
		// Null only when AllDataToArray is null; a gacha with no rows yields an empty array.
		return null;
	}
	/// <summary>
	/// 時間でひっかかった最大値を{秒}で返す
	/// </summary>
	public static int GetMaxTime(int gacha_id)
	{
		var beArr = GachaPriceDatabase.AllDataToArray;
		// Starts at 0, so a gacha with no rows, or with only negative times, returns 0.
		int time = 0;	// 秒（秒以下切り捨て）

		if (beArr != null)
		{
			foreach (var be in beArr)
			{
				if (be.gacha_id == gacha_id)
				{
					if (time < be.time)
					{
						time = be.time;
					}
				}
			}
		}
		return time;
	}
	/// <summary>
	/// 時間でひっかかったかどうか
	/// </summary>
	public static bool IsEnableTime(int gacha_id, int time)
	{
		var beArr = GachaPriceDatabase.AllDataToArray;
		if (beArr != null)
		{
			foreach (var be in beArr)
			{
				if (be.gacha_id == gacha_id)
				{
					// Only an exact match counts. With rows at 60 and 120, a time of 90 returns
					// false.
					if (time == be.time)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	#region create instance

	// ここでインスタンス作成処理を実装している
	internal override DatabaseData Create(BinaryReader reader)
	{
		// Reads the five fields from the reader, base-class data first.
		GachaPriceData ret = new GachaPriceData();
		ret.Deserialize(reader);
		return ret;
	}
	#endregion // create instance
}
