using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// ショップの商品 (値段は支払い方法ごとの列)
/// </summary>
[Serializable]
internal sealed class ShopItemData : DatabaseData
{
	internal int id;
	internal int seq;
	internal int item_id;
	internal ItemCategory category_id;
	internal string name;
	internal string description;
	internal string image_id;
	internal int quantity;
	internal ShopSaleStatus sale_status;
	internal int discount_original_id;
	internal Bool sale_crystal;
	internal int crystal;
	internal int crystal_discount;
	internal int gill;
	internal int friend_point;
	internal int exp;
	internal int silver_symbol;
	internal int gold_symbol;
	internal int platinum_symbol;
	internal int agito_symbol;
	internal int limit_cnt;
	internal int limit_day_cnt;
	internal int limit_level;

	/// <summary>並び順 (seq, id)</summary>
	[NonSerialized]
	internal int sortKey;
	/// <summary>売っているアイテム</summary>
	[NonSerialized]
	internal ItemData itemData;

	internal ShopItemData()
	{
	}

	private ShopItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		this.sortKey = (this.seq * 100000) + this.id;
		this.itemData = Database<ItemDatabase, ItemData>.Get(this.item_id);
	}

	/// <summary>
	/// 今のユーザーが買えるか (レベル制限)
	/// </summary>
	internal bool CanPurchase
	{
		get { return limit_level <= 0 || GameManager.UserData == null || GameManager.UserData.ReferenceValue == null || GameManager.UserData.ReferenceValue.level >= limit_level; }
	}

	/// <summary>
	/// 支払い方法 (値段が付いている最初のもの)
	/// </summary>
	internal PaymentMethodType GetPaymentMethodType()
	{
		PaymentMethodType[] types =
		{
			PaymentMethodType.Crystal, PaymentMethodType.Gill, PaymentMethodType.FriendPoint, PaymentMethodType.Exp,
			PaymentMethodType.SilverSymbol, PaymentMethodType.GoldSymbol, PaymentMethodType.PlatinumSymbol, PaymentMethodType.AgitoSymbol,
		};
		foreach (PaymentMethodType type in types)
		{
			if (GetBuyPrice(type) > 0)
			{
				return type;
			}
		}
		return PaymentMethodType.Gill;
	}

	/// <summary>
	/// 支払い方法ごとの値段 (定価)
	/// </summary>
	internal int GetBuyPrice(PaymentMethodType type)
	{
		switch (type)
		{
		case PaymentMethodType.Crystal:
			return crystal;
		case PaymentMethodType.Gill:
			return gill;
		case PaymentMethodType.FriendPoint:
			return friend_point;
		case PaymentMethodType.Exp:
			return exp;
		case PaymentMethodType.SilverSymbol:
			return silver_symbol;
		case PaymentMethodType.GoldSymbol:
			return gold_symbol;
		case PaymentMethodType.PlatinumSymbol:
			return platinum_symbol;
		case PaymentMethodType.AgitoSymbol:
			return agito_symbol;
		}
		return 0;
	}

	/// <summary>
	/// 支払い方法ごとの値段 (特売ならクリスタルは特売価格)
	/// </summary>
	internal int GetBuyPriceDiscount(PaymentMethodType type)
	{
		if (type == PaymentMethodType.Crystal && sale_crystal.GetSystemBool() && crystal_discount > 0)
		{
			return crystal_discount;
		}
		return GetBuyPrice(type);
	}

	/// <summary>確認ダイアログの説明 (商品の説明が無ければアイテムの説明)</summary>
	internal string DescriptionForDialog
	{
		get
		{
			if (string.IsNullOrEmpty(description) == false)
			{
				return description;
			}
			return (itemData == null || itemData.commonItemData == null) ? string.Empty : itemData.commonItemData.description;
		}
	}


	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(id);
		writer.Write(seq);
		writer.Write(item_id);
		writer.Write((int)category_id);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writeStringWithNull(writer, image_id);
		writer.Write(quantity);
		writer.Write((int)sale_status);
		writer.Write(discount_original_id);
		writer.Write((int)sale_crystal);
		writer.Write(crystal);
		writer.Write(crystal_discount);
		writer.Write(gill);
		writer.Write(friend_point);
		writer.Write(exp);
		writer.Write(silver_symbol);
		writer.Write(gold_symbol);
		writer.Write(platinum_symbol);
		writer.Write(agito_symbol);
		writer.Write(limit_cnt);
		writer.Write(limit_day_cnt);
		writer.Write(limit_level);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(ShopItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		id = reader.ReadInt32();
		seq = reader.ReadInt32();
		item_id = reader.ReadInt32();
		category_id = (ItemCategory)reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		image_id = readStringWithNull(reader);
		quantity = reader.ReadInt32();
		sale_status = (ShopSaleStatus)reader.ReadInt32();
		discount_original_id = reader.ReadInt32();
		sale_crystal = (Bool)reader.ReadInt32();
		crystal = reader.ReadInt32();
		crystal_discount = reader.ReadInt32();
		gill = reader.ReadInt32();
		friend_point = reader.ReadInt32();
		exp = reader.ReadInt32();
		silver_symbol = reader.ReadInt32();
		gold_symbol = reader.ReadInt32();
		platinum_symbol = reader.ReadInt32();
		agito_symbol = reader.ReadInt32();
		limit_cnt = reader.ReadInt32();
		limit_day_cnt = reader.ReadInt32();
		limit_level = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref seq, "seq", 2);
		tryParse(columns, ref item_id, "item_id", 3);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "category_id", 4);
		category_id = (ItemCategory)tempInt32;
		tryParse(columns, ref name, "name", 5);
		tryParse(columns, ref description, "description", 6);
		tryParse(columns, ref image_id, "image_id", 7);
		tryParse(columns, ref quantity, "quantity", 8);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "sale_status", 9);
		sale_status = (ShopSaleStatus)tempInt32;
		tryParse(columns, ref discount_original_id, "discount_original_id", 10);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "sale_crystal", 11);
		sale_crystal = (Bool)tempInt32;
		tryParse(columns, ref crystal, "crystal", 12);
		tryParse(columns, ref crystal_discount, "crystal_discount", 13);
		tryParse(columns, ref gill, "gill", 14);
		tryParse(columns, ref friend_point, "friend_point", 15);
		tryParse(columns, ref exp, "exp", 16);
		tryParse(columns, ref silver_symbol, "silver_symbol", 17);
		tryParse(columns, ref gold_symbol, "gold_symbol", 18);
		tryParse(columns, ref platinum_symbol, "platinum_symbol", 19);
		tryParse(columns, ref agito_symbol, "agito_symbol", 20);
		tryParse(columns, ref limit_cnt, "limit_cnt", 21);
		tryParse(columns, ref limit_day_cnt, "limit_day_cnt", 22);
		tryParse(columns, ref limit_level, "limit_level", 23);
	}
}
