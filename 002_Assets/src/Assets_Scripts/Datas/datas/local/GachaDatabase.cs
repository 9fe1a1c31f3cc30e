/**
 * @file	GachaDatabase.cs
 * @brief	ガチャテーブル
 */

//=============================================================================
// using宣言

using System;
using System.Collections.Generic;
using UnityEngine;

//=============================================================================
// 定義

sealed class GachaDatabase : Database<GachaDatabase, GachaData>
{
    //=========================================================================
    // メソッド

    /// <summary>
    /// 生成
    /// </summary>
    internal GachaDatabase() : base("gachas", 1)
    {
    }

    /// <summary>
    /// 後処理
    /// </summary>
    public override void AfterSetup()
    {
        // Checks every row after load. The first invalid row throws, which stops setup.
        GachaData[] all_data = AllDataToArray;
		
		foreach(GachaData data in all_data)
        {
			//ガチャを閉じるリストをセットアップ
			List<int> hideList = new List<int>();
			if(data.hide_gacha_1_id != GlobalDefinition.INVALID_ID)
			{
				hideList.Add(data.hide_gacha_1_id);
			}
			if(data.hide_gacha_2_id != GlobalDefinition.INVALID_ID)
			{
				hideList.Add(data.hide_gacha_2_id);
			}
			if(data.hide_gacha_3_id != GlobalDefinition.INVALID_ID)
			{
				hideList.Add(data.hide_gacha_3_id);
			}
			if(data.hide_gacha_4_id != GlobalDefinition.INVALID_ID)
			{
				hideList.Add(data.hide_gacha_4_id);
			}

			//指定のガチャが存在するか
			foreach(int hideId in hideList)
			{
				GachaData findGacha = null;
				// A linear scan over all rows for each hide id with no early exit, so if ids
				// repeat, the last matching row is used.
				foreach(var nextGacha in AllData)
		        {
					if(hideId == nextGacha.id)
					{
						findGacha = nextGacha;
					}
				}
				if(findGacha == null)
				{
					throw new Exception("hide_gacha_idに存在しないガチャのIDが指定されています gacha_id="+data.id+" hide_gacha_id="+hideId);
				}
				//クリスタル、チケット、イベント、無料があるのであり得ない状況だがチェックのみしておく
				if(data.price_category != findGacha.price_category)
				{
					throw new Exception("異なるprice_categoryのガチャを閉じようとするデータがあります gacha_id="+data.id+" hide_gacha_id="+hideId);
				}
			}
			// The cast in Deserialize accepts any int, so an undefined value is caught here.
			if(Utility.IsEnumDefined(typeof(GachaBonusRarity), data.multi_bonus_rarity) == false)
			{
				throw new Exception("multi_bonus_rarity の値が不正です gacha_id="+data.id+" multi_bonus_rarity="+data.multi_bonus_rarity);
			}
			// For example, weights 0,0,0,0,0 throw, while 0,0,0,0,5 pass, because only the total
			// is checked.
			int gachaWeight = data.rarity_weight_ssr + 
				data.rarity_weight_sr + 
				data.rarity_weight_r +
				data.rarity_weight_nplus +
				data.rarity_weight_n;
			if(gachaWeight <= 0)
			{
				throw new Exception("ガチャ排出率の合計値は0以下に出来ません gacha_id="+data.id);
			}
        }
    }

    /// <summary>
    /// Returns gachas of one price category that have an activeGacha entry and are inside their
    /// window, minus any gacha hidden by a returned one. Returns null when the table has no data,
    /// and display_flag is not checked.
    /// </summary>
    public static GachaData[] GetCategoryEnableArray(GachaPriceCategory category, DateTime server_time, List<ActiveGacha> activeGacha)
	{
		var all_data = AllDataToArray;
		if(all_data != null)
		{
			var result = new List<GachaData>();
			var hideList = new List<int>();
			foreach(var data in all_data)
			{
				ActiveGacha activeData = GetListToActiveGacha(activeGacha, data.id);
				if(activeData == null)
				{
					continue;
				}
				// A bound applies only when the row enables it and the server entry has a value. A
				// missing server bound lets the row through. The start is inclusive and the end
				// exclusive.
				if(data.enableStartAt && activeData.startAt != null && server_time < activeData.startAt)
				{
					continue;
				}
				if(data.enableEndAt && activeData.endAt != null && server_time >= activeData.endAt)
				{ 
					continue;
				}
				// Only rows that pass every filter and match the category add their hide ids.
				if(data.price_category == category)
				{
					result.Add(data);
					//閉じるガチャを更新
					if(data.hide_gacha_1_id != GlobalDefinition.INVALID_ID)
					{
						hideList.Add(data.hide_gacha_1_id);
					}
					if(data.hide_gacha_2_id != GlobalDefinition.INVALID_ID)
					{
						hideList.Add(data.hide_gacha_2_id);
					}
					if(data.hide_gacha_3_id != GlobalDefinition.INVALID_ID)
					{
						hideList.Add(data.hide_gacha_3_id);
					}
					if(data.hide_gacha_4_id != GlobalDefinition.INVALID_ID)
					{
						hideList.Add(data.hide_gacha_4_id);
					}
				}
			}
			//閉じるガチャのリストを含まないリストを作成して返す
			result.RemoveAll(delegate(GachaData data)
			{
				return hideList.Contains(data.id);
			});
			return result.ToArray();
		}
		return null;
	}
	/// <summary>
	/// ガチャ什器の入れ替え時にツールチップを表示させるために何の数を表示するか通知用
	/// 
	/// </summary>
	/// <returns>The term gacha badge display.</returns>
	/// <param name="server_time">Server time.</param>
	public static int CheckTermGachaBadgeDisplay(DateTime server_time , List<ActiveGacha> activeGacha)
	{
		// Walks rows in table order and returns the badge_display_flag of the first displayed,
		// active, in-window row that has one. Returns 0 if none does.
		var all_data = AllDataToArray;
		if(all_data != null)
		{
			foreach(var data in all_data)
			{
				if(data.display_flag == Bool.False)
				{
					continue;
				}
				ActiveGacha activeData = GetListToActiveGacha(activeGacha, data.id);
				if(activeData == null)
				{
					continue;
				}
				if(data.enableStartAt && activeData.startAt != null && server_time < activeData.startAt)
				{
					continue;
				}
				if(data.enableEndAt && activeData.endAt != null && server_time >= activeData.endAt)
				{ 
					continue;
				}
				if( data.badge_display_flag != 0 )
				{
					return data.badge_display_flag;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// 期間内に終了間近の通知対象ガチャがあるかを返す。関数の呼び出し側での有効期限更新用
	/// </summary>
	/// <returns>True if a term gacha ends within a day.</returns>
	public static bool CheckTermGachaCount(DateTime server_time , List<ActiveGacha> activeGacha)
	{
		var all_data = AllDataToArray;
		if(all_data != null)
		{
			foreach(var data in all_data)
			{
				if(data.display_flag == Bool.False)
				{
					continue;
				}
				ActiveGacha activeData = GetListToActiveGacha(activeGacha, data.id);
				if(activeData == null)
				{
					continue;
				}
				if(data.enableStartAt && activeData.startAt != null && server_time < activeData.startAt)
				{
					continue;
				}
				if(data.enableEndAt && activeData.endAt != null && server_time >= activeData.endAt)
				{ 
					continue;
				}

				// Set when the server end is under a day away. If the end is 18:00, any time after
				// 18:00 on the previous day counts.
				bool flag = false;
				if(activeData.endAt != null)
				{
					if(server_time > activeData.endAt.Value.AddDays(-1))
					{
						flag = true;
					}
				}
				if(data.badge_display_flag != 0)
				{
					// Only badge rows count. Either the server end or the row's own end_at falling
					// within a day is enough, and the search stops at the first hit.
					if(flag || (data.enableEndAt && server_time > data.endAt.AddDays(-1)))
					{
						return true;	//	一件でも見つけたらそこで終了
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 期間中のガチャを返す
	/// </summary>
	public static ActiveGacha GetListToActiveGacha(List<ActiveGacha> activeGacha , int gacha_id)
	{
		// Returns the first entry whose id matches, or null when the list is null or has no match.
		ActiveGacha result = null;
		if(activeGacha != null)
		{
			foreach(var act in activeGacha)
			{
				if(act.id == gacha_id)
				{
					result = act;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 期間中のガチャを判定する。データベースで取得したいものでは無いためここで宣言
	/// </summary>
	/// <returns>The active gacha.</returns>
	/// <param name="server_time">Server time.</param>
	/// <param name="gacha_id">Gacha identifier.</param>
	public static bool CheckTermActiveGacha(DateTime server_time, List<ActiveGacha> activeGacha , int gacha_id)
	{
		// Only the first non-null entry with this id is examined, because of the break below. It
		// counts as active only when both bounds exist and start <= server_time < end.
		if(activeGacha != null)
		{
			foreach(var act in activeGacha)
			{
				if(act == null)
				{
					continue;
				}
				if(act.id != gacha_id)
				{	//	指定のガチャIDで無い場合も除外
					continue;
				}
				if(act.startAt != null && act.endAt != null)
				{
					if(server_time >= act.startAt && server_time < act.endAt)
					{
						return true;
					}
				}
				break;
			}
		}
		return false;
	}
    /// <summary>
    /// デシリアライズメソッド
    /// </summary>
    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        // Called once per row while the binary table is read. It builds an empty GachaData and
        // fills it from the reader.
        GachaData t = new GachaData();
        t.Deserialize(reader);
        return t;
    }
}
