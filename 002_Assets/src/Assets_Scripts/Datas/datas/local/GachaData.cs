/**
 * ガチャデータ
 */

// -----------------------------------------------
// using defines...

#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Globalization;
using UnityEngine;

#endregion

// ---------------------------------------------------

[Serializable]
sealed class GachaData : DatabaseData
{
	


    #region 変数

	internal int id;
	/// <summary>
	/// Defaults to Crystal. AfterSetup applies different ticket rules for each category, and
	/// GachaDatabase filters and compares rows by this value.
	/// </summary>
	internal GachaPriceCategory price_category = GachaPriceCategory.Crystal;
	internal int ticket_1_id;
	internal int ticket_1_num = 1;
	internal int ticket_2_id;
	/// <summary>
	/// Defaults to 1. An Event-priced gacha must set this to 0 or less, or AfterSetup throws.
	/// </summary>
	internal int ticket_2_num = 1;
	/// <summary>
	/// Zero or less means no multi-play, which is what HasMultiGacha tests.
	/// </summary>
	internal int multi_play_num;
	internal GachaBonusRarity multi_bonus_rarity = GachaBonusRarity.MoreThanNormal;
	[LocalizationField] internal string name;
	[LocalizationField] internal string description ;
	internal string icon;
	internal Bool display_flag = Bool.True;
	/// <summary>
	/// Any non-zero value needs a start or end time, which AfterSetup enforces. GachaDatabase
	/// returns the first such value found among active rows.
	/// </summary>
	internal int badge_display_flag = 0;
	/// <summary>
	/// These are relative weights, and only their sum is checked, in GachaDatabase.AfterSetup,
	/// where it must be above zero. The defaults of 20 each total 100.
	/// </summary>
	internal int rarity_weight_ssr = 20;
	internal int rarity_weight_sr = 20;
	internal int rarity_weight_r = 20;
	internal int rarity_weight_nplus = 20;
	internal int rarity_weight_n = 20;
	/// <summary>
	/// Text in yyyy/MM/dd HH:mm:ss form that AfterSetup parses as UTC. An empty string means that
	/// bound is not set.
	/// </summary>
	internal string start_at = string.Empty;
	internal string end_at = string.Empty;
	/// <summary>
	/// Ids of gachas dropped from GetCategoryEnableArray results while this one is listed.
	/// INVALID_ID marks an unused slot, and every other id must exist and share this row's
	/// price_category.
	/// </summary>
	internal int hide_gacha_1_id = GlobalDefinition.INVALID_ID;
	internal int hide_gacha_2_id = GlobalDefinition.INVALID_ID;
	internal int hide_gacha_3_id = GlobalDefinition.INVALID_ID;
	internal int hide_gacha_4_id = GlobalDefinition.INVALID_ID;
	/// <summary>
	/// Filled by AfterSetup from start_at and end_at and excluded from serialization, so they hold
	/// meaningful values only after AfterSetup has run.
	/// </summary>
	[NonSerialized] internal bool enableStartAt;
	[NonSerialized] internal DateTime startAt;
	[NonSerialized] internal bool enableEndAt;
	[NonSerialized] internal DateTime endAt;

    #endregion
    #region 関数

	internal GachaData() : base() { }
	/// <summary>
	/// Constructor with the SerializationInfo signature. All field restoration is handed to
	/// SerializeUtility.Constructor.
	/// </summary>
	GachaData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Both bounds use this exact layout. A non-empty string in any other layout makes
		// ParseExact throw FormatException and aborts setup.
		string startAtFormat = "yyyy/MM/dd HH:mm:ss";
		DateTimeFormatInfo dateTimeInfo = DateTimeFormatInfo.InvariantInfo;
		// AssumeUniversal reads the text as UTC and AdjustToUniversal keeps the result in UTC, so
		// no local offset is applied.
		DateTimeStyles dateTimeStyle = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
		this.enableStartAt = string.IsNullOrEmpty(this.start_at) == false;
		if(this.enableStartAt)
		{
			this.startAt = DateTime.ParseExact(this.start_at, startAtFormat, dateTimeInfo, dateTimeStyle);
		}
		this.enableEndAt = string.IsNullOrEmpty(this.end_at) == false;
		if(this.enableEndAt)
		{
			this.endAt = DateTime.ParseExact(this.end_at, startAtFormat, dateTimeInfo, dateTimeStyle);
		}

		//チケットガチャで使用可能チケットが全部指定されていない
		if(price_category == GachaPriceCategory.Ticket
		&& ticket_1_id == GlobalDefinition.INVALID_ID
		&& ticket_2_id == GlobalDefinition.INVALID_ID)
		{
			throw new Exception("チケットガチャに、使用可能チケットの指定が存在しません gacha_id="+id);
		}

		//クリスタルガチャに、使用するチケットの指定が存在しない
		if(price_category == GachaPriceCategory.Crystal)
		{
			// A set id that ItemDatabase does not find is skipped here without error. Only items
			// that are found get the category, per-day-limit and count checks.
			if(ticket_1_id != GlobalDefinition.INVALID_ID)
			{
				ItemData itemData = Database<ItemDatabase,ItemData>.Get(ticket_1_id);
				if(itemData != null)
				{
					if(itemData.category_id != ItemCategory.Consumable && itemData.category_id != ItemCategory.Material)
					{
						throw new Exception("クリスタルガチャに、使用可能なアイテムは、消費アイテムと素材アイテムです gacha_id="+id+" category_id="+itemData.category_id);
					}
					itemData.CheckInvalidADayLimit("ticket_1_id" , id);
					if(ticket_1_num <= 0)
					{
						throw new Exception("クリスタルガチャに、使用可能アイテムの必要アイテム数の指定が存在ししません gacha_id="+id);
					}
				}
			}
			if(ticket_2_id != GlobalDefinition.INVALID_ID)
			{
				ItemData itemData = Database<ItemDatabase,ItemData>.Get(ticket_2_id);
				if(itemData != null)
				{
					if(itemData.category_id != ItemCategory.Consumable && itemData.category_id != ItemCategory.Material)
					{
						throw new Exception("クリスタルガチャに、使用可能なアイテムは、消費アイテムと素材アイテムです gacha_id="+id+" category_id="+itemData.category_id);
					}
					itemData.CheckInvalidADayLimit("ticket_2_id", id);
					if(ticket_2_num <= 0)
					{
						throw new Exception("クリスタルガチャに、使用可能アイテムの必要アイテム数の指定が存在ししません gacha_id="+id);
					}
				}
			}
		}

		//イベントガチャに、使用する必要アイテム数が存在しない
		if(price_category == GachaPriceCategory.Event)
		{
			// Unlike Crystal, ticket_1_id must resolve to an item, so INVALID_ID or an unknown id
			// throws.
			var itemData = Database<ItemDatabase,ItemData>.Get(ticket_1_id);
			if(itemData == null)
			{
				throw new Exception("イベントガチャに、使用可能なアイテムの指定が存在ししません gacha_id="+id);
			}
			if(itemData.category_id != ItemCategory.Consumable && itemData.category_id != ItemCategory.Material)
			{
				throw new Exception("イベントガチャに、使用可能なアイテムは、消費アイテムと素材アイテムです gacha_id="+id+" category_id="+itemData.category_id);
			}
			itemData.CheckInvalidADayLimit("ticket_1_id" , id);
			if(ticket_1_num <= 0)
			{
				throw new Exception("イベントガチャに、使用可能アイテムの必要アイテム数の指定が存在ししません gacha_id="+id);
			}
			// Event gachas use only the first ticket slot. The second must stay INVALID_ID with a
			// count of 0 or less, so the default ticket_2_num of 1 fails here.
			if(ticket_2_id != GlobalDefinition.INVALID_ID)
			{
				throw new Exception("イベントガチャに、指定しない使用可能アイテムが指定されています gacha_id="+id);
			}
			if(ticket_2_num > 0)
			{
				throw new Exception("イベントガチャに、指定しない使用可能アイテムの必要アイテム数が指定されています gacha_id="+id);
			}
		}

		//初回ガチャの設定条件フィルタリング
		int firstPlayId = Database<GameConstantDatabase,GameConstantData>.Get("FIRSTPLAY_GACHA_ID").IntValue;
		if(id == firstPlayId)
		{
			if(display_flag == Bool.False)
			{
				throw new Exception("初回ガチャのdisplay_flagが無効指定されています gacha_id="+id);
			}
			if(enableStartAt || enableEndAt)
			{
				throw new Exception("初回ガチャに有効期間が設定されています gacha_id="+id);
			}
		}

		//什器の通知アイコン表示フラグ
		if(badge_display_flag != 0)
		{
			// Either bound alone is enough to allow a badge.
			if(enableStartAt == false && enableEndAt == false)
			{
				throw new Exception("期間指定されていないガチャが通知アイコン有効となっています gacha_id="+id);
			}
		}
	}

	/// <summary>
	/// マルチガチャなのかどうかを返す
	/// </summary>
	public bool HasMultiGacha()
	{
		return multi_play_num > 0;
	}

	#region シリアライズ

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Turns a request aimed at GachaData itself into null so this class writes its own fields.
		checkBaseClassType(ref baseClassType);
		// The base part is written first unless isDeclaredOnly is set. A non-null baseClassType
		// naming another type stops after the base part.
		if(isDeclaredOnly == false) { base.Serialize(writer, isDeclaredOnly, baseClassType); }
		if(baseClassType != null) { return; }

		// Field order and types here must mirror Deserialize(BinaryReader) exactly. Enums go out
		// as Int32, and strings go through writeStringWithNull to pair with readStringWithNull.
		writer.Write(id);
		writer.Write((int)Convert.ChangeType(price_category, typeof(int)));
		writer.Write(ticket_1_id);
		writer.Write(ticket_1_num);
		writer.Write(ticket_2_id);
		writer.Write(ticket_2_num);
		writer.Write(multi_play_num);
		writer.Write((int)Convert.ChangeType(multi_bonus_rarity, typeof(int)));
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writeStringWithNull(writer, icon);
		writer.Write((int)Convert.ChangeType(display_flag, typeof(int)));
		writer.Write(badge_display_flag);
		writer.Write(rarity_weight_ssr);
		writer.Write(rarity_weight_sr);
		writer.Write(rarity_weight_r);
		writer.Write(rarity_weight_nplus);
		writer.Write(rarity_weight_n);
		writeStringWithNull(writer, start_at);
		writeStringWithNull(writer, end_at);
		writer.Write(hide_gacha_1_id);
		writer.Write(hide_gacha_2_id);
		writer.Write(hide_gacha_3_id);
		writer.Write(hide_gacha_4_id);
	}

	/// <summary>
	/// Only a request for exactly GachaData is cleared. Null stays null, and any other type is kept
	/// so callers return after the base part.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null)
		{
			if(typeof(GachaData) == baseClassType) { baseClassType = null; }
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		// Reads back in the order Serialize wrote: the base part first, then this class's fields
		// unless baseClassType names another type.
		if(isDeclaredOnly == false) { base.Deserialize(reader, isDeclaredOnly, baseClassType); }
		if(baseClassType != null) { return; }

		this.id = reader.ReadInt32();
		this.price_category = (GachaPriceCategory)reader.ReadInt32();
		this.ticket_1_id = reader.ReadInt32();
		this.ticket_1_num = reader.ReadInt32();
		this.ticket_2_id = reader.ReadInt32();
		this.ticket_2_num = reader.ReadInt32();
		this.multi_play_num = reader.ReadInt32();
		this.multi_bonus_rarity = (GachaBonusRarity)reader.ReadInt32();
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
		this.icon = readStringWithNull(reader);
		this.display_flag = (Bool)reader.ReadInt32();
		this.badge_display_flag = reader.ReadInt32();
		this.rarity_weight_ssr = reader.ReadInt32();
		this.rarity_weight_sr = reader.ReadInt32();
		this.rarity_weight_r = reader.ReadInt32();
		this.rarity_weight_nplus = reader.ReadInt32();
		this.rarity_weight_n = reader.ReadInt32();
		this.start_at = readStringWithNull(reader);
		this.end_at = readStringWithNull(reader);
		this.hide_gacha_1_id= reader.ReadInt32();
		this.hide_gacha_2_id= reader.ReadInt32();
		this.hide_gacha_3_id= reader.ReadInt32();
		this.hide_gacha_4_id= reader.ReadInt32();
	}
	#endregion

	#region インポート

	internal override void Deserialize(List<string> columns)
	{
		// Shared scratch int for enum columns. Each tryParse into it is followed at once by its
		// cast, so splitting those pairs would assign the wrong column's value.
		int value = 0;

		// The last argument is the column index, for example id from column 1 and icon from column
		// 13.
		tryParse(columns, ref this.id, "id" , 1);
		tryParse(columns, ref value , "tempInt32" , 2);
		this.price_category = (GachaPriceCategory)value;
		tryParse(columns, ref this.ticket_1_id, "ticket_1_id" , 3);
		tryParse(columns, ref this.ticket_1_num, "ticket_1_num" , 4);
		tryParse(columns, ref this.ticket_2_id, "ticket_2_id" , 5);
		tryParse(columns, ref this.ticket_2_num, "ticket_2_num" , 6);
		tryParse(columns, ref this.multi_play_num, "multi_play_num" , 7);
		tryParse(columns, ref value , "tempInt32" , 8);
		this.multi_bonus_rarity = (GachaBonusRarity)value;
		// Localized text passes -1 as the column plus an index array instead. Here columns 9–10
		// belong to name and 11–12 to description.
		tryParse(columns, ref this.name, "name", -1, new int[]{-1, 9, 10});
		tryParse(columns, ref this.description, "description", -1, new int[]{-1, 11, 12});
		tryParse(columns, ref this.icon, "icon" , 13);
		tryParse(columns, ref value , "tempInt32" , 14);
		this.display_flag = (Bool)value;	
		tryParse(columns, ref this.badge_display_flag, "badge_display_flag" , 15);
		tryParse(columns, ref this.rarity_weight_ssr , "rarity_weight_ssr", 16);
		tryParse(columns, ref this.rarity_weight_sr , "rarity_weight_sr" , 17);
		tryParse(columns, ref this.rarity_weight_r , "rarity_weight_r" , 18);
		tryParse(columns, ref this.rarity_weight_nplus , "rarity_weight_nplus" , 19);
		tryParse(columns, ref this.rarity_weight_n , "rarity_weight_n" , 20);
		tryParse(columns, ref this.start_at , "start_at", 21);
		tryParse(columns, ref this.end_at , "end_at", 22);
		tryParse(columns, ref this.hide_gacha_1_id , "hide_gacha_1_id", 23);
		tryParse(columns, ref this.hide_gacha_2_id , "hide_gacha_2_id", 24);
		tryParse(columns, ref this.hide_gacha_3_id , "hide_gacha_3_id", 25);
		tryParse(columns, ref this.hide_gacha_4_id , "hide_gacha_4_id", 26);
	}
	#endregion
    #endregion
}
