/*
 * Describes one purchasable premium item row, loads it from table columns or from a binary stream,
 * and validates it once the whole database is built. PremiumItemDatabase creates each row in
 * Create, which uses the parameterless constructor and then the binary Deserialize. AfterSetup
 * then checks ranges, resolves item_id into itemData from the item database and derives sortKey.
 * Serialize and the binary Deserialize must keep the same field order, and AfterSetup needs the
 * item database to be loaded before it runs.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// [データ] 物のデータ
/// </summary>
[Serializable]
internal sealed class PremiumItemData : DatabaseData
{
	/// <summary>
	/// ID
	/// </summary>
	internal int id;

	/// <summary>
	/// プラットホームID
	/// </summary>
	internal ClientType platform_type;

	/// <summary>
	/// プロダクトID
	/// </summary>
	internal string product_id = null;
	
	/// <summary>
	/// アイテムＩＤ
	/// </summary>
	internal int item_id;

	/// <summary>
	/// カテゴリーID
	/// </summary>
	internal ItemCategory category_id;

	/// <summary>
	/// 名前
	/// </summary>
	internal string name = null;

	/// <summary>
	/// 説明
	/// </summary>
	internal string description = null;

	/// <summary>
	/// 価格Tier
	/// </summary>
	internal int price_tier;

	/// <summary>
	/// 価格
	/// </summary>
	internal int price;

	/// <summary>
	/// 個数
	/// </summary>
	int quantity;
	/// <summary>
	/// おまけ ※有料クリスタルのときに使用
	/// </summary>
	int free_quantity = 0;

	/// <summary>
	/// 引き換え表示順序ソート番号
	/// </summary>
	internal int seq;

	/// <summary>
	/// 画像ID  ※販売時に１つだけ指定
	/// </summary>
	internal string image_id = null;

	/// <summary>
	/// レア度区分
	/// </summary>
	internal RarityCategory rarity_category;

	/// <summary>
	/// 画像ID  ※ギフト時に１つだけ指定
	/// </summary>
	internal string gift_image_id = null;
	
	/// <summary>
	/// 画像ID  ※合計プレゼントに１つだけ指定
	/// </summary>
	internal string total_image_id = null;

	/// <summary>
	/// 画像ID  ※割引時に１つだけ指定
	/// </summary>
	internal string discount_image_id = null;


	// ----- 以下はデシリアライズ後に算出するデータ -----

	/// <summary>
	/// 物データ
	/// </summary>
	[NonSerialized] 
	internal ItemData itemData = null;

	/// <summary>
	/// ソートキー
	/// </summary>
	[NonSerialized] 
	internal int sortKey;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal PremiumItemData() // sq has to have parameterless constructor
	{
	}

	/// <summary>
	/// Constructor for Deserialization
	/// </summary>
	PremiumItemData(SerializationInfo info, StreamingContext context)
	{
		// Runtime serialization lands here; filling the members is left to the shared helper
		// rather than read from info in this constructor.
		Serialization.SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// DB構築後の一括処理
	/// </summary>
	public override void AfterSetup()
	{
		// Base validation runs before the checks specific to premium items.
		base.AfterSetup();

		// Only platform values 0 through 3 are accepted. Any other value cast from the int column
		// fails the load, with the id and name in the message.
		if ((int)platform_type < 0 || (int)platform_type > 3)
		{
			throw new Exception("invalid platform_type " + " id=" + id + " item_name=[" + name + "]" + " platform_type=[" + platform_type + "]");
		}

		// The limit is on UTF-8 bytes, not characters: a full-width character takes three bytes,
		// so 18 of them give exactly 54. A null name makes GetByteCount throw.
		int byteCount = System.Text.Encoding.UTF8.GetByteCount(name);
		if (byteCount > 54)
		{
			throw new Exception("名前は全角18文字まで. id=" + id + " name=[" + name + "]");
		}
		
		// The description follows the same rule: 25 three-byte characters give the limit of 75
		// bytes.
		int byteCountDescription = System.Text.Encoding.UTF8.GetByteCount(description);
		if (byteCountDescription > 75)
		{
			throw new Exception("説明は全角25文字まで. id=" + id + " name=[" + name + "]");
		}
		
		// A price of 0 or below fails the load.
		if (price <= 0)
		{
			throw new Exception("invalid price " + " id=" + id + " item_name=[" + name + "]" + " price=[" + price + "]");
		}
		
		// Keeping seq within 0..999 also keeps sortKey below from overflowing int.
		if (seq < 0 || seq > 999)
		{
			throw new Exception("invalid seq " + " id=" + id + " item_name=[" + name + "]" + " seq=[" + seq + "]");
		}
		
		// アイテムの存在チェック
		itemData = Database<ItemDatabase, ItemData>.Get(item_id);
		// The resolved item is kept in itemData for the later checks. The item's own check is run
		// with this row's field label, id and name.
		itemData.CheckInvalidADayLimit("item_id", id, name);
		
		// The category stored in this row must equal the referenced item's category.
		if (category_id != itemData.category_id)
		{
			throw new Exception("invalid category_id " + " id=" + id + " item_name=[" + name + "]" + " category_id=[" + category_id + "]");
		}


		// 個数が不正
		if (quantity <= 0)
		{
			throw new Exception("invalid quantity " + " id=" + id + " item_name=[" + name + "]" + " quantity=[" + quantity + "]");
		}
		// Items of the System category are exempt from the stack limit. Every other item may not
		// be sold in a pack larger than OwnedData.GetMaxStackCount allows.
		if (itemData.category_id != ItemCategory.System)
		{
			int maxStackCount = OwnedData.GetMaxStackCount();
			if (quantity > maxStackCount)
			{
				throw new Exception("invalid quantity " + " id=" + id + " item_name=[" + name + "]" + " quantity=[" + quantity + "] max=" + maxStackCount);
			}
		}

		// おまけが不正
		if (free_quantity < 0)
		{
			throw new Exception("invalid free_quantity " + " id=" + id + " item_name=[" + name + "]" + " free_quantity=[" + free_quantity + "]");
		}


		// For paid crystals the count sold must equal the price, so price 500 needs quantity 500;
		// any bonus goes into free_quantity. Other items must leave free_quantity at 0, so their
		// TotalQuantity equals quantity.
		if (itemData.IsPaidCrystal)
		{
			if (quantity != price)
			{
				throw new Exception("有料クリスタルの数が価格と一致していません " + " id=" + id + " item_name=[" + name + "]" + " quantity=[" + quantity + "] price=[" + price + "]");
			}
		}
		else
		{
			if (free_quantity != 0)
			{
				throw new Exception("有料クリスタル以外はおまけを指定できません " + " id=" + id + " item_name=[" + name + "]" + " free_quantity=[" + free_quantity + "]");
			}
		}


		// Rows sort by seq first, then by id: seq 3 and id 42 give 300042. This order holds while
		// id stays below 100000. The largest seq, 999, gives 99,900,000 plus id.
		this.sortKey = (this.seq * 100000) + this.id;
	}

	/// <summary>
	/// 合計数
	/// </summary>
	internal int TotalQuantity { get { return (this.quantity + this.free_quantity); } }
	
	/// <summary>
	/// シリアライズ
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly"></param>
	/// <param name="baseClassType"></param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Bug回避のため、Windowsではバージョンが違うとdeserial()の時に、 baseClassType= RequirementCommonDatabaseDataではなく、RequirementCommonDataが入ってくるのか・・・
		// なので、チェック処理を挟む
		checkBaseClassType(ref baseClassType);

		// With isDeclaredOnly set, the base fields are not written and only this class's fields
		// follow.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// A baseClassType that is still set after the check names another class in the chain, so
		// only the base part is written.
		if (baseClassType != null)
		{
			return;
		}

		// The field order here is the binary format and must match the binary Deserialize exactly.
		// Enums are written as int.
		writer.Write(id);
		writer.Write((int)Convert.ChangeType(platform_type, typeof(int)));
		writeStringWithNull(writer, product_id);
		writer.Write(item_id);
		writer.Write((int)Convert.ChangeType(category_id, typeof(int)));
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writer.Write(price_tier);
		writer.Write(price);
		writer.Write(quantity);
		writer.Write(free_quantity);
		writer.Write(seq);
		writeStringWithNull(writer, image_id);
		writer.Write((int)Convert.ChangeType(rarity_category, typeof(int)));
		writeStringWithNull(writer, gift_image_id);
		writeStringWithNull(writer, total_image_id);
		writeStringWithNull(writer, discount_image_id);
}

	static void checkBaseClassType(ref Type baseClassType)
	{
		// When the requested class is this one, the marker is cleared so that this class writes or
		// reads its own fields.
		if (baseClassType != null && typeof(PremiumItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <param name="reader"></param>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Bug回避のため、Windowsではバージョンが違うとdeserial()の時に、 baseClassType= RequirementCommonDatabaseDataではなく、RequirementCommonDataが入ってくるのか・・・
		// なので、チェック処理を挟む
		checkBaseClassType(ref baseClassType);
		
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}

		// Fields are read in the same order Serialize writes them. Enums come back as casts from
		// int with no range check here; AfterSetup checks platform_type and category_id later.
		id = reader.ReadInt32();
		platform_type = (ClientType)reader.ReadInt32();
		product_id = readStringWithNull(reader);
		item_id = reader.ReadInt32();
		category_id = (ItemCategory)reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		price_tier = reader.ReadInt32();
		price = reader.ReadInt32();
		quantity = reader.ReadInt32();
		free_quantity = reader.ReadInt32();
		seq = reader.ReadInt32();
		image_id = readStringWithNull(reader);
		rarity_category = (RarityCategory)reader.ReadInt32();
		gift_image_id = readStringWithNull(reader);
		total_image_id = readStringWithNull(reader);
		discount_image_id = readStringWithNull(reader);
}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns)
	{
		// tempInt32 is reused for every enum column and cast right after each parse. The last
		// argument is the column position, from 1 to 17.
		int tempInt32 = 0;
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref tempInt32, "tempInt32", 2);
		platform_type = (ClientType)tempInt32;
		tryParse(columns, ref product_id, "product_id", 3);
		tryParse(columns, ref item_id, "item_id", 4);
		tryParse(columns, ref tempInt32, "tempInt32", 5);
		category_id = (ItemCategory)tempInt32;
		tryParse(columns, ref name, "name", 6);
		tryParse(columns, ref description, "description", 7);
		tryParse(columns, ref price_tier, "price_tier", 8);
		tryParse(columns, ref price, "price", 9);
		tryParse(columns, ref quantity, "quantity", 10);
		tryParse(columns, ref free_quantity, "free_quantity", 11);
		tryParse(columns, ref seq, "seq", 12);
		tryParse(columns, ref image_id, "image_id", 13);
		tryParse(columns, ref tempInt32, "tempInt32", 14);
		rarity_category = (RarityCategory)tempInt32;
		tryParse(columns, ref gift_image_id, "gift_image_id", 15);
		tryParse(columns, ref total_image_id, "total_image_id", 16);
		tryParse(columns, ref discount_image_id, "discount_image_id", 17);
	}

}


/// <summary>
/// 販売アイテムデータベース
/// </summary>
internal sealed class PremiumItemDatabase : Database<PremiumItemDatabase, PremiumItemData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal PremiumItemDatabase()
		: base("premium_items", 1) // バージョンは1~1
	{
	}

	/// <summary>
	/// デシリアライズ用オブジェクト取得関数
	/// </summary>
	/// <param name="reader">デシリアライズのためのBinaryReader</param>
	/// <returns>デシリアライズ用に生成したPremiumItemData</returns>
	internal override DatabaseData Create(BinaryReader reader)
	{
		// The row is built with the parameterless constructor, then filled from the stream.
		PremiumItemData data = new PremiumItemData();
		data.Deserialize(reader);
		return data;
	}
}
