using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#if UNITY_EDITOR
using UnityEPlugin;
#endif

/// <summary>
/// 素材→アイテム合成レシピのデータ。
/// </summary>
[Serializable]
sealed class ItemSynthRecipeData : CommonItemData
{
    internal int cost;
    internal int product_item_id;
    internal int product_item_count;
    internal int probability;
    internal int probability_failure;
    internal int probability_increment;
    internal int probability_increment_max;
    internal int item1_id;
    internal int item1_count;
    internal int item2_id;
    internal int item2_count;
    internal int item3_id;
    internal int item3_count;
    internal int item4_id;
    internal int item4_count;
    internal int item5_id;
    internal int item5_count;
    internal int item6_id;
    internal int item6_count;
    internal int success_min_class_point;
    internal int success_max_class_point;
    internal int failure_min_class_point;
    internal int failure_max_class_point;

    [NonSerialized]
    internal ItemData itemDataProduct;
    [NonSerialized]
    internal ItemData[] itemDataMaterial = new ItemData[6];

    internal ItemSynthRecipeData()
    {
    }

    private ItemSynthRecipeData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    internal override void ConstructorCommon()
    {
        base.ConstructorCommon();
        this.setItemCategory(ItemCategory.ItemSynthRecipe);
    }

    public override void AfterSetup()
    {
        base.AfterSetup();

        if (this.id < 80000 &&
            this.id > 89999)
        {
            throw new Exception("invalid id "
                                + " id=" + this.id);
        }

        if (this.cost < 0)
        {
            throw new Exception("invalid cost "
                                + " id=" + this.id
                                + " cost=[" + this.cost + "]");
        }

        if (this.product_item_count < 0)
        {
            throw new Exception("invalid product_item_count "
                                + " id=" + this.id
                                + " product_item_count=[" + this.product_item_count + "]");
        }
    }

    internal override void ProcessAfterAllDatabasesCreated()
    {
        this.itemDataProduct = ItemDatabase.Get(this.product_item_id);
        if (this.itemDataProduct == null)
        {
            throw new Exception("invalid product_item_id "
                                + " id=" + this.id
                                + " product_item_id=[" + this.product_item_id + "]");
        }
        this.itemDataProduct.CheckInvalidSystem(
            "product_item_id",
            this.id,
            this.name,
            ItemData.CheckInvalidSystemOption.DisableAll);

        if (GlobalDefinition.IsDebug && itemDataProduct.category_id == ItemCategory.House)
        {
            throw new Exception("家具アイテムは未検証のためレシピに指定できません."
                                + "機能はありますが動作検証が必要です "
                                + " item=[" + base.itemData.name + "]"
                                + " id=" + this.id
                                + " name=[" + this.name + "]");
        }

        this.itemDataProduct.CheckInvalidADayLimit("product_item_id", this.id, this.name);

        var ids = new int[] {
            this.item1_id,
            this.item2_id,
            this.item3_id,
            this.item4_id,
            this.item5_id,
            this.item6_id
        };

        var counts = new int[] {
            this.item1_count,
            this.item2_count,
            this.item3_count,
            this.item4_count,
            this.item5_count,
            this.item6_count
        };

        for (var i = 0; i < ids.Length; ++i)
        {
            var id = ids[i];
            var count = counts[i];
            if (id == 0)
            {
                continue;
            }
            
            this.itemDataMaterial[i] = ItemDatabase.Get(id);
            if (this.itemDataMaterial[i] == null)
            {
                throw new Exception("invalid item" + (i + 1) + "_id "
                                    + " id=" + this.id
                                    + " item" + (i + 1) + "_id=[" + id + "]");
            }
            this.itemDataMaterial[i].CheckInvalidSystem(
                "item" + (i + 1) + "_id",
                this.id,
                this.name,
                ItemData.CheckInvalidSystemOption.DisableAll);

            if (GlobalDefinition.IsDebug && itemDataMaterial[i].category_id == ItemCategory.House)
            {
                throw new Exception("item" + (i + 1) + "_id に家具アイテムは指定できません."
                                    + "機能はありますが動作検証が必要です "
                                    + " id=" + this.id
                                    + " item" + (i + 1) + "_id=[" + id + "]");
            }

            this.itemDataMaterial[i].CheckInvalidADayLimit( "item" + (i + 1) + "_id", this.id,  this.name);
    

            if (!this.itemDataMaterial[i].commonItemData.IsStackable)
            {
                throw new Exception("item" + (i + 1) + "_id に非スタックアイテムは指定できません."
                                    + " id=" + this.id
                                    + " item" + (i + 1) + "_id=[" + id + "]");
            }

            if (count < 0)
            {
                throw new Exception("invalid item" + (i + 1) + "_count "
                                    + " id=" + this.id
                                    + " item" + (i + 1) + "_count=[" + count + "]");
            }

            if (!MenuUtility.IsItemStackable(this.itemDataMaterial[i]) &&
                count > 1)
            {
                throw new Exception("invalid item" + (i + 1) + "_count "
                                    + " id=" + this.id
                                    + " item" + (i + 1) + "_count=[" + count + "]");
            }

            this.itemDataMaterial[i].AddSynthItem(this.itemDataProduct);
        }

        if (!MenuUtility.IsItemStackable(this.itemDataProduct))
        {
            if (this.product_item_count > 1)
            {
                throw new Exception("invalid product_item_count "
                                    + " id=" + this.id
                                    + " product_item_count=[" + this.product_item_count + "]");
            }
        }
        else
        {
            var max = OwnedData.GetMaxStackCount();
            if (this.product_item_count > max)
            {
                throw new Exception("invalid product_item_count "
                                    + " id=" + this.id
                                    + " product_item_count=[" + this.product_item_count + "]"
                                    + " max=" + max);
            }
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

        writer.Write(this.cost);
        writer.Write(this.product_item_id);
        writer.Write(this.product_item_count);
        writer.Write(this.probability);
        writer.Write(this.probability_failure);
        writer.Write(this.probability_increment);
        writer.Write(this.probability_increment_max);
        writer.Write(this.item1_id);
        writer.Write(this.item1_count);
        writer.Write(this.item2_id);
        writer.Write(this.item2_count);
        writer.Write(this.item3_id);
        writer.Write(this.item3_count);
        writer.Write(this.item4_id);
        writer.Write(this.item4_count);
        writer.Write(this.item5_id);
        writer.Write(this.item5_count);
        writer.Write(this.item6_id);
        writer.Write(this.item6_count);
        writer.Write(this.success_min_class_point);
        writer.Write(this.success_max_class_point);
        writer.Write(this.failure_min_class_point);
        writer.Write(this.failure_max_class_point);
    }

    static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(ItemSynthRecipeData) == baseClassType)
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

        this.cost = reader.ReadInt32();
        this.product_item_id = reader.ReadInt32();
        this.product_item_count = reader.ReadInt32();
        this.probability = reader.ReadInt32();
        this.probability_failure = reader.ReadInt32();
        this.probability_increment = reader.ReadInt32();
        this.probability_increment_max = reader.ReadInt32();
        this.item1_id = reader.ReadInt32();
        this.item1_count = reader.ReadInt32();
        this.item2_id = reader.ReadInt32();
        this.item2_count = reader.ReadInt32();
        this.item3_id = reader.ReadInt32();
        this.item3_count = reader.ReadInt32();
        this.item4_id = reader.ReadInt32();
        this.item4_count = reader.ReadInt32();
        this.item5_id = reader.ReadInt32();
        this.item5_count = reader.ReadInt32();
        this.item6_id = reader.ReadInt32();
        this.item6_count = reader.ReadInt32();
        this.success_min_class_point = reader.ReadInt32();
        this.success_max_class_point = reader.ReadInt32();
        this.failure_min_class_point = reader.ReadInt32();
        this.failure_max_class_point = reader.ReadInt32();
    }

    internal override void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;
        this.tryParse(columns, ref this.cost, "cost", (int)15);
        this.tryParse(columns, ref this.product_item_id, "product_item_id", (int)16);
        this.tryParse(columns, ref this.product_item_count, "product_item_count", (int)17);
        this.tryParse(columns, ref this.probability, "probability", (int)18);
        this.tryParse(columns, ref this.probability_failure, "probability_failure", (int)19);
        this.tryParse(columns, ref this.probability_increment, "probability_increment", (int)20);
        this.tryParse(columns, ref this.probability_increment_max, "probability_increment_max", (int)21);
        this.tryParse(columns, ref this.item1_id, "item1_id", (int)22);
        this.tryParse(columns, ref this.item1_count, "item1_count", (int)23);
        this.tryParse(columns, ref this.item2_id, "item2_id", (int)24);
        this.tryParse(columns, ref this.item2_count, "item2_count", (int)25);
        this.tryParse(columns, ref this.item3_id, "item3_id", (int)26);
        this.tryParse(columns, ref this.item3_count, "item3_count", (int)27);
        this.tryParse(columns, ref this.item4_id, "item4_id", (int)28);
        this.tryParse(columns, ref this.item4_count, "item4_count", (int)29);
        this.tryParse(columns, ref this.item5_id, "item5_id", (int)30);
        this.tryParse(columns, ref this.item5_count, "item5_count", (int)31);
        this.tryParse(columns, ref this.item6_id, "item6_id", (int)32);
        this.tryParse(columns, ref this.item6_count, "item6_count", (int)33);
        this.tryParse(columns, ref this.success_min_class_point, "success_min_class_point", (int)34);
        this.tryParse(columns, ref this.success_max_class_point, "success_max_class_point", (int)35);
        this.tryParse(columns, ref this.failure_min_class_point, "failure_min_class_point", (int)36);
        this.tryParse(columns, ref this.failure_max_class_point, "failure_max_class_point", (int)37);
        this.tryParse(columns, ref this.id, "id", (int)1);
        this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
        this.tryParse(columns, ref this.name_ja, "name_ja", (int)2);
        this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 5, 6 });
        this.tryParse(columns, ref this.image_id, "image_id", (int)7);
        this.tryParse(columns, ref this.rarity, "rarity", (int)8);
        this.tryParse(columns, ref tempInt32, "tempInt32", (int)9);
        this.can_trade = (Bool)tempInt32;
        this.tryParse(columns, ref tempInt32, "tempInt32", (int)10);
        this.can_sell = (Bool)tempInt32;
        this.tryParse(columns, ref this.sell_price, "sell_price", (int)11);
        this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", (int)12);
        this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", (int)13);
        this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", (int)14);
    }
}
