/*
 * Links one reward item and its quantity to a login bonus through login_bonus_id. AfterSetup
 * resolves both the login bonus and the item and keeps them in fields that are not serialized. It
 * throws when the item is a house item while GlobalDefinition.GIFT_BOX_HOUSE_ITEM_IS_INVALID is
 * set, when quantity is below 1, or when a non-system item goes over the stack cap. Serialize and
 * the binary Deserialize handle the four stored ints in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
sealed class LoginBonusItemData : DatabaseData
{
	internal int id;
	internal int login_bonus_id;
	internal int item_id;
	internal int quantity;
	[NonSerialized]
	internal LoginBonusData loginBonusData;
	[NonSerialized]
	internal ItemData itemData;

	internal LoginBonusItemData()
	{
	}

	LoginBonusItemData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// This is resolved first because every later error message uses its name, so
		// LoginBonusDatabase data has to be loaded before this runs.
		this.loginBonusData = LoginBonusDatabase.Get(this.login_bonus_id);

		this.itemData = ItemDatabase.Get(this.item_id);
		this.itemData.CheckInvalidSystem("item_id", this.id, this.loginBonusData.name, ItemData.CheckInvalidSystemOption.StandardForPresentBox);

		// 家具アイテムはまだ検証未了なので指定不可にしておく.
		if(GlobalDefinition.GIFT_BOX_HOUSE_ITEM_IS_INVALID && this.itemData.category_id == ItemCategory.House)
		{
			throw new Exception(
				"家具アイテムは未検証のため報酬に指定できません.機能はありますが動作検証が必要です item=[" + this.itemData.name + "] id=" + this.id + " name=[" + this.loginBonusData.name + "]");
		}

		if(this.quantity <= 0)
		{
			throw new Exception(
				"個数は１以上必要です. quantity=" + this.quantity + " id=" + this.id + " loginBonus=[" + this.loginBonusData.name + "]");
		}

		// System items skip the cap. For others, if GetMaxStackCount returned 99, a quantity of 99
		// passes and 100 throws.
		if(this.itemData.category_id != ItemCategory.System)
		{
			var maxStackCount = OwnedData.GetMaxStackCount();
			if(this.quantity > maxStackCount)
			{
				throw new Exception(
					"取得個数にスタック上限数以上の個数は指定できません. item=[" + this.itemData.name + "] quantity=" + this.quantity + "/" + maxStackCount + " id="+ this.id + " loginBonus=[" + this.loginBonusData.name + "]");
			}
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		// The order id, login_bonus_id, item_id, quantity must match the reads below.
		// loginBonusData and itemData are not stored.
		writer.Write((System.Int32)this.id);
		writer.Write((System.Int32)this.login_bonus_id);
		writer.Write((System.Int32)this.item_id);
		writer.Write((System.Int32)this.quantity);
	}

	static private void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null && typeof(LoginBonusItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		this.id = ((System.Int32)reader.ReadInt32());
		this.login_bonus_id = ((System.Int32)reader.ReadInt32());
		this.item_id = ((System.Int32)reader.ReadInt32());
		this.quantity = ((System.Int32)reader.ReadInt32());
	}

	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.login_bonus_id, "login_bonus_id", 2);
		this.tryParse(columns, ref this.item_id, "item_id", 3);
		this.tryParse(columns, ref this.quantity, "quantity", 4);
	}
}
