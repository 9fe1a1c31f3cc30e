using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

#if UNITY_EDITOR
using UnityEPlugin;
#endif

/// <summary>
/// アイテムマスター。
/// </summary>
sealed class ItemDatabase : Database<ItemDatabase, ItemData>
{
    internal ItemDatabase()
        : base("items", 1)
    {
    }

    public override void AfterSetup()
    {
        Debug.Log("アイテム逆参照チェック - check start");

        var is_anomaly = false;

        var types = new Type[]
        {
            typeof(SystemItemDatabase),
            typeof(ConsumableItemDatabase),
            typeof(EquippableItemDatabase),
            typeof(FigureItemDatabase),
            typeof(AbilityDatabase),
            typeof(MaterialItemDatabase),
            typeof(ItemSynthRecipeDatabase),
            typeof(HouseItemDatabase),
        };

        foreach (var type in types)
        {
            var bindingFlags = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var property = type.GetProperty("AllDataToArray", bindingFlags);
            var list = property.GetValue(null, null) as IList;
            for (var i = 0; i < list.Count; ++i)
            {
                var detailData = list[i] as CommonItemData;

                if (detailData.itemData == null)
                {
                    is_anomaly = true;

                    Debug.LogWarning("各詳細マスターにあるのにアイテムマスターには定義がありません."
                                     +" databas=" + type.Name
                                     + " id=" + detailData.id
                                     + " name=[" + detailData.name + "]");

                    var itemData = ItemDatabase.Get(detailData.id);
                    if (itemData != null && itemData.commonItemData.GetType() != type)
                    {
                        Debug.LogWarning("アイテムマスターでのカテゴリが間違っています。"
                                         + "itemData=" + itemData.commonItemData.GetType()
                                         + " detailData=" + type
                                         + " id=" + detailData.id
                                         + " name=[" + detailData.name + "]");
                    }
                }
            }   
        }

        if (is_anomaly)
        {
            throw new Exception("アイテム逆参照チェック失敗");    
        }
        else
        {
            Debug.Log("アイテム逆参照チェック - check success");    
        }
    }

    internal static RarityCategory GetRarityCategory(int itemId)
    {
        // request  rarity
        var rarity = RarityCategory.Common;
        var itemData = ItemDatabase.Get(itemId);
        if (itemData.commonItemData != null)
        {
            rarity = itemData.commonItemData.rarity.GetRarityCategory();
        }

        return rarity;
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new ItemData();
        data.Deserialize(reader);
        return data;
    }
}
