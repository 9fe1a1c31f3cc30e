/*
 * Holds the fields shared by every item record, such as id, display text, rarity, trade and sell
 * flags, and the prices in symbols. AfterSetup calls CheckParam, which checks name and description
 * length and the sell settings, then works out which symbol type and count an item sells for. The
 * [NonSerialized] fields are filled only at setup or by subclasses. They are not in the binary
 * stream. Serialize and Deserialize write and read the stored fields in a fixed order, underneath
 * each subclass's own fields.
 */
using System;
using System.Text;

using System.IO;

[Serializable]
abstract internal class CommonItemData : DatabaseData
{
	// id
	internal int id;

	[LocalizationField]
	internal string name;
	internal string name_ja;

	[LocalizationField]
	internal string description;

	internal string image_id;
	internal int rarity;
	internal Bool can_trade;
	internal Bool can_sell;
	internal int sell_price;
	internal int sell_silver_symbol_count;
	internal int sell_gold_symbol_count;
	internal int sell_platinum_symbol_count;

	/// <summary>
	/// The category is set by a subclass's ConstructorCommon through setItemCategory, and it
	/// decides how AfterSetup and CheckParam treat the item.
	/// </summary>
	[NonSerialized] internal ItemCategory itemCategory;
	[NonSerialized] internal ItemData itemData;
	[NonSerialized] internal RarityCategory rarityCategory;

    /// <summary>
    /// 売却シンボル価格数
    /// </summary>
	[NonSerialized] internal int sell_symbol_count;
	[NonSerialized] internal SymbolType sell_symbol_type;

	protected CommonItemData()
	{
	}
	
	protected void setItemCategory( ItemCategory aItemCategory )
	{
		itemCategory = aItemCategory;
	}

	/// <summary>
	/// Consumables skip the sell-price check here. ConsumableItemData.AfterSetup runs CheckParam
	/// again itself when the price rule applies.
	/// </summary>
	override public void AfterSetup()
	{
		bool skipConsumableItemData = (itemCategory == ItemCategory.Consumable);
		CheckParam( skipConsumableItemData );

		rarityCategory = rarity.GetRarityCategory();
	}
	
	/// <summary>
	/// Throws on the first broken rule. name and description must not be null, because they are
	/// measured and split before any other check. The fields sell_symbol_count and sell_symbol_type
	/// are set only if every check passes.
	/// </summary>
	protected void CheckParam( bool skipConsumableItemData )
	{
		// name は全角 12 文字までが表示可能保証文字数です。長いのが必要なら表示する場所で pad したり揃えたり。
		// description は全角 25 文字 x 1 行までが表示可能保証文字数です。長いのが必要なら表示する場所で pad したり揃えたり。

		// byte数で大まかにチェックする
		int byte_count_utf8 = System.Text.Encoding.UTF8.GetByteCount( name ); // 日本語3byteを前提としておく
		// The limit is 36 UTF-8 bytes. Twelve 3-byte Japanese characters make exactly 36 and pass,
		// and 13 make 39 and throw. An all-ASCII name may have up to 36 characters.
		if( byte_count_utf8 > 3 * 12 ) {
			throw new Exception( "名前は全角12文字まで. id=" + id + " name=[" + name + "]" );
		}

		// スペースを維持したいので、区切る
		bool isOver = false;
		int maxRow = 1;
		string err_message = "説明は１行全角25文字x1行まで.";
		// Rows are split on the two-character text backslash-n, not on a real newline character.
		// Empty rows are kept, so a trailing backslash-n still counts as an extra row.
		string[] descs = description.Split( new string[] { "\\n" }, StringSplitOptions.None );
        if (itemCategory == ItemCategory.Equippable)
        {
			err_message = "装備品の説明は１行全角25文字x2行まで.";
			maxRow = 2;
		}
		// A plain item allows 1 row and an equippable allows 2. Each row is limited to 75 bytes,
		// so three rows on an equippable throw even if all of them are short.
		if( descs.Length > maxRow ) {
			isOver = true;
		}
		else {
			foreach( var desc in descs ) {
				// byte数で大まかにチェックする
				byte_count_utf8 = System.Text.Encoding.UTF8.GetByteCount( desc ); // 日本語3byteを前提としておく
				if( byte_count_utf8 > 3 * 25 ) {
					isOver = true;
					break;
				}
			}
		}
		if( isOver ) {
			throw new Exception( err_message + " id=" + id + " name=[" + name + "]" );
		}

        // Only when the check is not skipped does a sellable item need a sell_price of at least 1.
        if( !skipConsumableItemData ) {
		    if( can_sell.GetSystemBool() && sell_price <= 0 ) {
                throw new Exception( "売却可なのに売却価格が未設定. sell_price=" + sell_price + " id=" + id + " name=[" + name + "]" );
		    }
        }
		// A tradable item must also be sellable. Because of this, IsNotLose is true only for items
		// that can neither be sold nor traded.
		if( !can_sell.GetSystemBool() && can_trade.GetSystemBool() ) {
            throw new Exception("売却不可ならトレード不可も必要. id=" + id + " name=[" + name + "]");
		}
		// Counts how many of silver and gold are nonzero, giving 0, 1 or 2. A count of 2 throws,
		// so at most one symbol type sells the item.
		int total_symbol_count = System.Convert.ToInt32( sell_silver_symbol_count != 0 ) + System.Convert.ToInt32( sell_gold_symbol_count != 0 );
        if (total_symbol_count != 0 && total_symbol_count != 1) {
			throw new Exception("売却シンボル設定は１つしか指定できません " +
								" id=" + id + " item_name=[" + name + "]");
		}

		// Negative counts are rejected, as are counts above the MAX_STACK_COUNT game constant. Any
		// positive count also needs rarity at or above the sell-symbol minimum from GameManager.
		if( sell_silver_symbol_count != 0 && sell_silver_symbol_count < 0 ||
			sell_silver_symbol_count > Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue ) {
			throw new Exception( "invalid silver symbol " +
								" id=" + id + " item_name=[" + name + "] sell_silver_symbol_count=[" + sell_silver_symbol_count + "]" );
		}

		if( sell_silver_symbol_count != 0 && sell_silver_symbol_count > 0 &&
			rarity < (int)GameManager.GetSellSymbolRarityCategoryMin() ) {
			throw new Exception( "アイテムがレア未満なので、シンボル価格は設定できません。 " +
								" id=" + id + " item_name=[" + name + "] sell_silver_symbol_count=[" + sell_silver_symbol_count + "]" );
		}

		if( sell_gold_symbol_count != 0 && sell_gold_symbol_count < 0 ||
			sell_gold_symbol_count > Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue ) {
			throw new Exception( "invalid gold symbol " +
								" id=" + id + " item_name=[" + name + "] sell_gold_symbol_count=[" + sell_gold_symbol_count + "]" );
		}

		if( sell_gold_symbol_count != 0 && sell_gold_symbol_count > 0 &&
			rarity < (int)GameManager.GetSellSymbolRarityCategoryMin() ) {
			throw new Exception( "アイテムがレア未満なので、シンボル価格は設定できません。 " +
								" id=" + id + " item_name=[" + name + "] sell_gold_symbol_count=[" + sell_gold_symbol_count + "]" );
		}

        if(sell_platinum_symbol_count != 0) {
			throw new Exception("プラチナシンボルでの売却価格設定できません.");
		}

		// Resets both fields first, so an item with no symbol ends up with Non and 0. Otherwise
		// they copy the one nonzero count; silver is tested first, though the checks above already
		// stop both from being set.
		this.sell_symbol_count = 0;
		this.sell_symbol_type = SymbolType.Non;
		if( sell_silver_symbol_count != 0 ) {
			this.sell_symbol_count = sell_silver_symbol_count;
			this.sell_symbol_type = SymbolType.Silver;
        } else if ( sell_gold_symbol_count != 0 ) {
			this.sell_symbol_count = sell_gold_symbol_count;
			this.sell_symbol_type = SymbolType.Gold;
		}
    }

    /// <summary>
    /// スタック可能か
    /// </summary>
    virtual internal bool IsStackable {
        get {
            return false;
		}
	}

    internal bool IsNotLose {
		get {
			return !can_sell.GetSystemBool() && !can_trade.GetSystemBool();
		}
	}

	internal virtual int MaxLimitOver {
		get { return 0; }
	}

	internal virtual int ReinforceExp {
		get { return 0; }
	}

	virtual internal AbilityElement SynthElement {
		get { return AbilityElement.Non; }
	}

	/// <summary>
	/// Uses the same chain rule as the subclasses: baseClassType stops the walk at a chosen
	/// ancestor, and isDeclaredOnly skips the base call. The order of these writes must match
	/// Deserialize below.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if(!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) {
			return;
		}

        writer.Write((int)id);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, name_ja);
        writeStringWithNull(writer, description);
        writeStringWithNull(writer, image_id);
        writer.Write((int)rarity);
        writer.Write((int)Convert.ChangeType( can_trade, typeof(int) ));
        writer.Write((int)Convert.ChangeType( can_sell, typeof(int) ));
        writer.Write((int)sell_price);
        writer.Write((int)sell_silver_symbol_count);
        writer.Write((int)sell_gold_symbol_count);
        writer.Write((int)sell_platinum_symbol_count);
    }

    private static void checkBaseClassType(ref System.Type baseClassType)
    {
        if(baseClassType != null && typeof(CommonItemData) == baseClassType) {
            baseClassType = null;
        }
    }

    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);
        if(!isDeclaredOnly) {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }
        if (baseClassType != null) {
            return;
        }
        // Reads in exactly the order Serialize writes. The subclasses then read their own fields
        // from the same stream position.
        id = reader.ReadInt32();
        name = readStringWithNull(reader);
        name_ja = readStringWithNull(reader);
        description = readStringWithNull(reader);
        image_id = readStringWithNull(reader);
        rarity = reader.ReadInt32();
        can_trade = (Bool)reader.ReadInt32();
        can_sell = (Bool)reader.ReadInt32();
        sell_price = reader.ReadInt32();
        sell_silver_symbol_count = reader.ReadInt32();
        sell_gold_symbol_count = reader.ReadInt32();
        sell_platinum_symbol_count = reader.ReadInt32();
    }
}
