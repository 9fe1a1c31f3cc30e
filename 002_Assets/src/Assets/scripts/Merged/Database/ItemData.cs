using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#if UNITY_EDITOR
using UnityEPlugin;
#endif

/// <summary>
/// アイテムマスターのデータ。
/// </summary>
[Serializable]
sealed class ItemData : DatabaseData
{
    internal enum CheckInvalidSystemOption
    {
        DisableAll,
        StandardForPresentBox,
        StandardForItemBox,
        EnableOnlyFreeCrystal,
    }

    internal enum CheckInvalidDeleteOption
    {
        Standard,
        StandardAndDisableItemSynthRecipe,
    }

    internal int id;
    internal string name;
    internal ItemCategory category_id;

    [NonSerialized]
    internal CommonItemData commonItemData;
    [NonSerialized]
    internal SystemItemData systemItemData;
    [NonSerialized]
    internal ConsumableItemData consumableItemData;
    [NonSerialized]
    internal EquippableItemData equippableItemData;
    [NonSerialized]
    internal FigureItemData figureItemData;
    [NonSerialized]
    internal AbilityData abilityData;
    [NonSerialized]
    internal MaterialItemData materialItemData;
    [NonSerialized]
    internal ItemSynthRecipeData itemSynthRecipeData;
    [NonSerialized]
    internal HouseItemData houseItemData;

    [NonSerialized]
    internal List<ItemData> synthItems = new List<ItemData>();

    internal ItemData()
    {
    }

    private ItemData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        switch (category_id)
        {
            case ItemCategory.System:
                commonItemData = systemItemData = SystemItemDatabase.Get(id);
                break;
            case ItemCategory.Consumable:
                commonItemData = consumableItemData = ConsumableItemDatabase.Get(id);
                break;
            case ItemCategory.Equippable:
                commonItemData = equippableItemData = EquippableItemDatabase.Get(id);
                break;
            case ItemCategory.Figure:
                commonItemData = figureItemData = FigureItemDatabase.Get(id);
                break;
            case ItemCategory.Ability:
                commonItemData = abilityData = AbilityDatabase.Get(id);
                break;
            case ItemCategory.Material:
                commonItemData = materialItemData = MaterialItemDatabase.Get(id);
                break;
            case ItemCategory.ItemSynthRecipe:
                commonItemData = itemSynthRecipeData = ItemSynthRecipeDatabase.Get(id);
                break;
            case ItemCategory.House:
                commonItemData = houseItemData = HouseItemDatabase.Get(id);
                break;
            default:
                throw new Exception("不正なitem category=" + category_id + " name=" + name + " id=" + id);
        }
    
        if (commonItemData == null)
        {
            throw new Exception("アイテムマスターにあるのに各詳細マスターに定義がありません。"
                                + " category=" + category_id
                                + " name=" + name
                                + " id=" + id);
        }

        commonItemData.itemData = this;

        if (commonItemData.name_ja != name)
        {
            throw new Exception("アイテムマスターと各詳細マスターとの名前が一致していません."
                                + " id=" + id
                                + " item_name=[" + name + "]"
                                + " category_item_name=[" + commonItemData.name_ja + "]");
        }    
    }

    internal override void ProcessAfterAllDatabasesCreated()
    {
    }

    // 素材を使って作れるアイテムを登録.
    internal void AddSynthItem(ItemData itemData)
    {
        foreach (ItemData i in this.synthItems)
        {
            if (itemData.id == i.id)
            {
                return;
            }
        }

        this.synthItems.Add(itemData);
    }

    #region 各種状態をチェック.

    internal bool IsAnyCrystal
    {
        get
        {
            return this.IsPaidCrystal || this.IsFreeCrystal;
        }
    }

    internal bool IsPaidCrystal
    {
        get 
        {
            return this.category_id == ItemCategory.System && this.commonItemData.id == SystemItemDatabase.ID_PAID_CRYSTAL;
        }
    }

    internal bool IsFreeCrystal
    {
        get 
        {
            return this.category_id == ItemCategory.System && this.commonItemData.id == SystemItemDatabase.ID_FREE_CRYSTAL;
        }
    }

    internal bool IsGill
    {
        get
        {
            return this.category_id == ItemCategory.System && this.commonItemData.id == SystemItemDatabase.ID_GILL;
        }
    }

    internal bool IsFriendPoint
    {
        get
        {
            return this.category_id == ItemCategory.System && this.commonItemData.id == SystemItemDatabase.ID_FRIEND_POINT;
        }
    }

    internal bool IsSilverSymbol
    {
        get
        {
            return this.category_id == ItemCategory.Material && this.commonItemData.id == MaterialItemDatabase.ID_SILVER_SYMBOL;
        }
    }

    internal bool IsGoldSymbol
    {
        get
        {
            return this.category_id == ItemCategory.Material && this.commonItemData.id == MaterialItemDatabase.ID_GOLD_SYMBOL;
        }
    }

    internal bool IsAgitoSymbol
    {
        get
        {
            return this.category_id == ItemCategory.Material && this.commonItemData.id == MaterialItemDatabase.ID_AGITO_SYMBOL;
        }
    }
    #endregion

    #region システムアイテムのチェック.
    internal bool IsValidSystem(CheckInvalidSystemOption option)
    {
        var isValid = true;

        if (this.category_id == ItemCategory.System)
        {
            switch (option)
            {
                case CheckInvalidSystemOption.DisableAll:
                    isValid = false;
                    break;
                case CheckInvalidSystemOption.StandardForPresentBox:
                    if (this.IsPaidCrystal)
                    {
                        isValid = false;
                    }
                    break;
                case CheckInvalidSystemOption.StandardForItemBox:
                    if (this.IsPaidCrystal)
                    {
                        isValid = false;
                    }
                    if (this.IsFriendPoint)
                    {
                        isValid = false;
                    }
                    break;
                case CheckInvalidSystemOption.EnableOnlyFreeCrystal:
                    if (this.IsPaidCrystal)
                    {
                        isValid = false;
                    }
                    if (!this.IsFreeCrystal)
                    {
                        isValid = false;
                    }
                    break;
                default:
                    throw new Exception("wrong opton=" + option);
            }
        }

        return isValid;
    }

    internal void CheckInvalidSystem(string logField, long logId, string logName, CheckInvalidSystemOption option)
    {
        if (!this.IsValidSystem(option))
        {
            throw new Exception("ここにはこのシステムアイテムを指定できません."
                                + " " + logField + "=[" + this.id + ":" + this.name + "]"
                                + " id=" + logId
                                + " name=[" + logName + "]");
        }                            
    }

    internal void CheckInvalidADayLimit(string logField, long logId, string logName = "")
    {
        if (this.category_id == ItemCategory.Consumable && this.consumableItemData.daily.GetSystemBool())
        {
            throw new Exception("ここでの処理は未対応ないし未確認なので本日限定アイテムを指定できません."
                                + " " + logField + "=[" + this.id + ":" + this.name + "]"
                                + " id=" + logId
                                + " name=[" + logName + "]");
        }
    }

    internal void CheckInvalidDelete(string logField, long logId, string logName, CheckInvalidDeleteOption option)
    {
        var isValid = false;
        switch (this.category_id)
        {
            case ItemCategory.Material:
            case ItemCategory.Consumable:
                isValid = true;
                break;
            case ItemCategory.ItemSynthRecipe:
                if (option == CheckInvalidDeleteOption.StandardAndDisableItemSynthRecipe)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
                break;
        }

        if (!isValid)
        {
            throw new Exception("このカテゴリのアイテムには削除ないし消費指定はできません."
                                + " " + logField + "=[" + this.id + ":" + this.name + "]"
                                + " id=" + logId
                                + " name=[" + logName + "]");
        }
    }
    #endregion

    internal static void UpdateItemInfo(
        ref Dictionary<int, int> info, 
        UserData userData,
        CheckInvalidSystemOption option)
    {
        if (userData == null)
        {
            return;
        }

        foreach (SystemItemData data in SystemItemDatabase.AllDataToArray)
        {
            if (!data.itemData.IsValidSystem(option))
            {
                continue;
            }

            var id = data.id;
            var newAmode = data.GetAmount(userData);
            var oldAmount = data.GetAmount(GameManager.UserData.ReferenceValue);
            var change = newAmode - oldAmount;
            var changeAsInt = SystemItemData.CorrectAmountForInt(change);
            UpdateItemInfo(ref info, id, changeAsInt);
        }
    }

    internal static void UpdateItemInfo(
        ref Dictionary<int, int> info, 
        IList ownedDataList)
    {
        if (ownedDataList == null)
        {
            return;
        }

        for (var i = 0; i < ownedDataList.Count; ++i)
        {
            var ownedData = ownedDataList[i] as OwnedData;
            var id = ownedData.ItemData.id;
            var oldCount = GameManager.GetPrevOwnedData(ownedData)?.Count ?? 0;
            var change = ownedData.Count - oldCount;
            UpdateItemInfo(ref info, id, change);
        }
    }

    internal static void UpdateItemInfo(
        ref Dictionary<int, int> info, 
        int itemId,
        int change)
    {
        if (info.ContainsKey(itemId))
        {
            info[itemId] += change;
        }
        else
        {
            info.Add(itemId, change);
        }

        if (info[itemId] == 0)
        {
            info.Remove(itemId);
        }
    }

    internal static void OrganizeItemInfo(ref Dictionary<int, int> info)
    {
        var newInfo = new Dictionary<int, int>();
        foreach (var pair in info)
        {
            var id = pair.Key;
            var count = pair.Value;
            if (count > 0)
            {
                newInfo.Add(id, count);
            }
        }
        info = newInfo;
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

        writer.Write(this.id);
        this.writeStringWithNull(writer, this.name);
        writer.Write((int) Convert.ChangeType(this.category_id, typeof (int)));
    }

    static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(ItemData) == baseClassType)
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

        this.id = reader.ReadInt32();
        this.name = this.readStringWithNull(reader);
        this.category_id = (ItemCategory) reader.ReadInt32();
    }

    internal override void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;
        this.tryParse(columns, ref this.id, "id", (int) 1);
        this.tryParse(columns, ref this.name, "name", (int) 2);
        this.tryParse(columns, ref tempInt32, "tempInt32", (int) 3);
        this.category_id = (ItemCategory) tempInt32;
    }
}
