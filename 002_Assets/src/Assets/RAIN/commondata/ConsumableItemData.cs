/*
 * Describes a consumable item and its extra settings, such as category, daily flag, effect values
 * and priority. It can be filled from the binary stream or from a list of text columns. AfterSetup
 * adds consumable rules on top of the shared item checks. Daily items get their own rule set, and
 * all other consumables rerun CheckParam with the sell-price check switched on. Helper methods
 * turn a boost category and effect_value_sub into a boost factor looked up in the game constants,
 * and into the matching boost target.
 */
using System;
using System.Collections.Generic;

using System.IO;

[Serializable]
sealed internal class ConsumableItemData : CommonItemData
{
    internal ConsumableItemCategory	category_id;
    internal Bool daily;
    internal float effect_value;
    internal int effect_value_sub;
    internal int priority;
    // ItemData ここまで

    // constructor
    internal ConsumableItemData() {}

    /// <summary>
    /// This constructor is used by .NET runtime serialization and hands filling the object over to
    /// SerializeUtility.Constructor.
    /// </summary>
    private ConsumableItemData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// Setting ItemCategory.Consumable makes the base AfterSetup pass true to CheckParam, which
    /// skips the sell-price check on that first pass.
    /// </summary>
    internal override void ConstructorCommon()
    {
	    base.ConstructorCommon();
        setItemCategory(ItemCategory.Consumable);
    }
	/// <summary>
	/// Every consumable must be sellable and must have rarity 1. These checks run after the base
	/// checks, so the name and description limits have already passed.
	/// </summary>
	override public void AfterSetup()
	{
		base.AfterSetup();

        if( !can_sell.GetSystemBool() ) {
            throw new Exception( "消費アイテムは売却不可にできません. id=" + id + " name=[" + name + "]" );
		}
		if( rarity != 1 ) {
            throw new Exception( "消費アイテムはレア度を1以外に設定できません. rarity=[" + rarity + "] id=" + id + " name=[" + name + "]" );
        }
        // A daily item must be sellable, not tradable and have a sell_price of 0. Only the four
        // recovery categories are allowed. Because its price is 0, the price check is never run
        // for daily items.
        if ( daily.GetSystemBool() ) {
			if( can_trade.GetSystemBool() ) {
	            throw new Exception( "本日限定アイテムはトレード可にできません. id=" + id + " name=[" + name + "]" );
			}
			if( !can_sell.GetSystemBool() ) {
	            throw new Exception( "本日限定アイテムは売却不可にできません. id=" + id + " name=[" + name + "]" );
			}
			if( sell_price != 0 ) {
	            throw new Exception( "本日限定アイテムに0以外の売却価格は設定できません. sell_price=[" + sell_price + "] id=" + id + " name=[" + name + "]" );
			}
            switch (category_id) {
    			case ConsumableItemCategory.RecoverMission:
                case ConsumableItemCategory.RecoverActionPoint:
                case ConsumableItemCategory.RecoverRescueActionPoint:
                case ConsumableItemCategory.RecoverTradeActionPoint:
					break;
				default:
		            throw new Exception( "本日限定アイテムに未対応なカテゴリです. category_id=[" + category_id + "] id=" + id + " name=[" + name + "]" );
			}
		}
		else {
			// Non-daily consumables run CheckParam a second time, this time requiring a positive
			// sell_price when the item can be sold.
			CheckParam( false );
		}
	}

	/// <summary>
	/// Consumables report as stackable, overriding the base default of false.
	/// </summary>
	override internal bool IsStackable {
		get {
			return true;
		}
	}

    /// <summary>
    /// 経験値、ゴールド、クラスポイントのブーストファクタを返す。
    /// </summary>
    internal int GetBoostFactor()
    {
        // Returns 0 for any category other than the three boost categories, and also when
        // effect_value_sub is 0 or below.
        int factor = 0;

        if (
            category_id == ConsumableItemCategory.BoostExp ||
            category_id == ConsumableItemCategory.BoostGill ||
            category_id == ConsumableItemCategory.BoostClassPoint
            )
        {
            if( effect_value_sub > 0 ) {
                // The constant name is built from effect_value_sub. For example, a value of 2
                // reads BOOST_FACTOR_2, so a matching constant must exist for every positive value
                // used.
                factor = Database<GameConstantDatabase, GameConstantData>.Get( "BOOST_FACTOR_" + effect_value_sub ).IntValue;
            }
        }
        return factor;
    }

	/// <summary>
	/// ブースト対象を返す。
	/// </summary>
    internal UserBoostCategory GetUserBoostCategory()
    {
        // Categories other than the three boost kinds fall through and get Exp, so a caller cannot
        // tell them apart from BoostExp by this result alone.
        UserBoostCategory category = UserBoostCategory.Exp;
        switch( this.category_id ) {
			case ConsumableItemCategory.BoostExp:
				category = UserBoostCategory.Exp;
				break;
			case ConsumableItemCategory.BoostGill:
				category = UserBoostCategory.Gill;
				break;
			case ConsumableItemCategory.BoostClassPoint:
				category = UserBoostCategory.ClassPoint;
				break;
		}
		return category;
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if(!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) {
			return;
		}

        // These fields come after every CommonItemData field in the stream, and Deserialize reads
        // them back in the same order.
        writer.Write((int)Convert.ChangeType( category_id, typeof(int) ));
        writer.Write((int)Convert.ChangeType( daily, typeof(int) ));
		writer.Write((float)effect_value);
		writer.Write((int)effect_value_sub);
		writer.Write((int)priority);
    }

    private static void checkBaseClassType(ref System.Type baseClassType)
    {
        if(baseClassType != null && typeof(ConsumableItemData) == baseClassType) {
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
        // DatabaseData StartDeserialize
        category_id = (ConsumableItemCategory)reader.ReadInt32();
        daily = (Bool)reader.ReadInt32();
        effect_value = reader.ReadSingle();
        effect_value_sub = reader.ReadInt32();
        priority = reader.ReadInt32();
        // DatabaseData EndDeserialize
    }

    /// <summary>
    /// Each field is read from a fixed column index, so the order of these calls does not matter.
    /// Columns for enum and Bool fields are parsed into tempInt32 first and then cast.
    /// </summary>
    override internal void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;

        // ItemData
        tryParse( columns, ref tempInt32, "tempInt32", 5 ); category_id = (ConsumableItemCategory)tempInt32;
        tryParse( columns, ref tempInt32, "tempInt32", 10 ); daily = (Bool)tempInt32;
        tryParse( columns, ref effect_value, "effect_value", 17 );
        tryParse( columns, ref effect_value_sub, "effect_value_sub", 18 );
        tryParse( columns, ref priority, "priority", 19 );
        
        tryParse( columns, ref id, "id", 1 );
        tryParse( columns, ref name, "name", -1, new int[]{ -1, 2, 3 } );
        tryParse( columns, ref name_ja, "name_ja", 2 );
        tryParse( columns, ref description, "description", -1, new int[]{ -1, 6, 7 } );
        tryParse( columns, ref image_id, "image_id", 8 );
        tryParse( columns, ref rarity, "rarity", 9 );

        tryParse( columns, ref tempInt32, "tempInt32", 11 ); can_trade = (Bool)tempInt32;
        tryParse( columns, ref tempInt32, "tempInt32", 12 ); can_sell = (Bool)tempInt32;
        tryParse( columns, ref sell_price, "sell_price", 13 );
        tryParse( columns, ref sell_silver_symbol_count, "sell_silver_symbol_count", 14 );
        tryParse( columns, ref sell_gold_symbol_count, "sell_gold_symbol_count", 15 );
        tryParse( columns, ref sell_platinum_symbol_count, "sell_platinum_symbol_count", 16 );
    }
}
