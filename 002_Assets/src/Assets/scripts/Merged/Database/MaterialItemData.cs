using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#if UNITY_EDITOR
using UnityEPlugin;
#endif

/// <summary>
/// 素材アイテムのデータ。
/// </summary>
[Serializable]
sealed class MaterialItemData : CommonItemData
{
    internal MaterialItemData()
    {
    }

    private MaterialItemData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    internal override void ConstructorCommon()
    {
        base.ConstructorCommon();
        this.setItemCategory(ItemCategory.Material);
    }

    public override void AfterSetup()
    {
        base.AfterSetup();
    }

    internal override bool IsStackable
    {
        get 
        {   
            return true;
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
    }

    static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(MaterialItemData) == baseClassType)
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
    }

    internal override void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;
        this.tryParse(columns, ref this.id, "id", (int)1);
        this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
        this.tryParse(columns, ref this.name_ja, "name_ja", (int)2);
        this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 6, 7 });
        this.tryParse(columns, ref this.image_id, "image_id", (int)8);
        this.tryParse(columns, ref this.rarity, "rarity", (int)9);
        this.tryParse(columns, ref tempInt32, "tempInt32", (int)10);
        this.can_trade = (Bool)tempInt32;
        this.tryParse(columns, ref tempInt32, "tempInt32", (int)11);
        this.can_sell = (Bool)tempInt32;
        this.tryParse(columns, ref this.sell_price, "sell_price", (int)12);
        this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", (int)13);
        this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", (int)14);
        this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", (int)15);
    }
}
