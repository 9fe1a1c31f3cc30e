/*
 * Describes a system currency item and reports the player's current balance of it.
 * ConstructorCommon fixes the category to System. GetAmount picks the UserData balance from the
 * item's flags, and GetAmountForInt clamps that balance into the Int32 range. Binary serialization
 * adds no fields of its own, and the column parser maps the shared item fields by index.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
internal sealed class SystemItemData : CommonItemData
{
	internal SystemItemData() {}

	private SystemItemData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeUtility.Constructor( this, info, context );
	}

	/// <summary>
	/// Runs the base construction first, then sets the category so that every row of this type
	/// reports ItemCategory.System.
	/// </summary>
	internal override void ConstructorCommon()
	{
		base.ConstructorCommon();

		this.setItemCategory( ItemCategory.System );
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
	}

	internal Int64 GetAmount( UserData userData )
	{
		Int64 amount;
		// The paid crystal flag is tested first and always reports 0, and free crystal reports
		// TotalCrystal. An item that matches none of the four flags throws.
		if ( this.itemData.IsPaidCrystal ) {
			amount = 0;
		} else if ( this.itemData.IsGill ) {
			amount = userData.gill;
		} else if( this.itemData.IsFriendPoint ) {
			amount = userData.friend_point;
		} else if( this.itemData.IsFreeCrystal ) {
			amount = userData.TotalCrystal;
		} else {
			throw new Exception( "wrong system item=" + this );
		}
		return amount;
	}

	internal Int64 GetAmount()
	{
		// Reads the current user's data from GameManager on each call.
		UserData userData = GameManager.UserData.ReferenceValue;

		Int64 amount = this.GetAmount( userData );
		return amount;
	}

	internal Int32 GetAmountForInt()
	{
		Int64 amount = this.GetAmount();

		Int32 amountForInt = CorrectAmountForInt( amount );
		return amountForInt;
	}

	internal static Int32 CorrectAmountForInt( Int64 amount )
	{
		Int64 correctedAmount = amount;
		Int32 max = Int32.MaxValue;
		Int32 min = Int32.MinValue;
		// Clamps the value before the checked cast so the cast cannot overflow. Example:
		// 3,000,000,000 becomes 2,147,483,647, and -3,000,000,000 becomes -2,147,483,648.
		correctedAmount = System.Math.Min( System.Math.Max( correctedAmount, min ), max );

		Int32 amountForInt = checked( (Int32)correctedAmount );

		return amountForInt;
	}

	/// <summary>
	/// This class declares no serialized fields, so only the base fields reach the stream.
	/// </summary>
	internal override void Serialize( System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		// 基底クラスのシリアライズ処理を呼ぶ
		if ( !isDeclaredOnly ) {
			base.Serialize( writer, isDeclaredOnly, baseClassType );
		}

		if ( baseClassType != null ) {
			return;
		}
	}

	private static void checkBaseClassType( ref System.Type baseClassType )
	{
		if ( ( baseClassType != null ) && ( typeof( SystemItemData ) == baseClassType ) ) {
			baseClassType = null;
		}
	}

	internal override void Deserialize( System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		// 基底クラスのデシリアライズ処理を呼ぶ
		if ( !isDeclaredOnly ) {
			base.Deserialize( reader, isDeclaredOnly, baseClassType );
		}

		if ( baseClassType != null ) {
			return;
		}
	}

	internal override void Deserialize( List<string> columns )
	{
		Int32 tempInt32 = 0;

		base.tryParse( columns, ref this.id, "id", 1 );
		// name is parsed from columns 2 and 3, and name_ja on the next line reads column 2 again.
		base.tryParse( columns, ref this.name, "name", -1, -1, 2, 3 );
		base.tryParse( columns, ref this.name_ja, "name_ja", 2 );
		// description uses columns 5 and 6, and column 4 is not read.
		base.tryParse( columns, ref this.description, "description", -1, -1, 5, 6 );
		base.tryParse( columns, ref this.image_id, "image_id", 7 );
		base.tryParse( columns, ref this.rarity, "rarity", 8 );
		// The flags arrive as integers and are cast to Bool, with the same temporary reused for
		// both.
		base.tryParse( columns, ref tempInt32, "tempInt32", 9 );
		this.can_trade = (Bool)tempInt32;
		base.tryParse( columns, ref tempInt32, "tempInt32", 10 );
		this.can_sell = (Bool)tempInt32;
		base.tryParse( columns, ref this.sell_price, "sell_price", 11 );
		base.tryParse( columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", 12 );
		base.tryParse( columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", 13 );
		base.tryParse( columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", 14 );
	}
}
