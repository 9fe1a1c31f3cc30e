/*
 * Holds one class award entry, reads and writes it in binary or from a spreadsheet row, and checks
 * it against the item master in AfterSetup. AfterSetup caches the looked-up item in itemData. It
 * throws on a house item when the global flag forbids one, on an amount below one, or on an amount
 * above the stack limit. The binary order is id, class_awards_group_id, class_id, item_id, amount,
 * name, description, and Serialize and Deserialize must keep it identical.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// ClassAwardDatabase で使用する実際のデータ
/// </summary>
[Serializable]
internal sealed class ClassAwardData : DatabaseData
{
    /// <summary>
    /// ユニークなID
    /// </summary>
    internal int id;

    internal int class_awards_group_id;

    internal SchoolClass class_id;

    internal int item_id;

    internal int amount;

    [LocalizationField]
    internal string name;

    [LocalizationField]
    internal string description;

    /// <summary>シリアライズしないで必要なときにキャッシュする</summary>
    [NonSerialized]
    internal PhaseData phaseData;

    /// <summary>シリアライズしないで必要なときにキャッシュする</summary>
    [NonSerialized]
    internal ItemData itemData;

    internal ClassAwardData()
    {
    }

    private ClassAwardData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        // The item is fetched before any check, because every later test reads itemData.
        itemData = ItemDatabase.Get(item_id);
        itemData.CheckInvalidSystem("item_id", id, name, ItemData.CheckInvalidSystemOption.DisableAll);
        if (GlobalDefinition.DISALLOW_HOUSE_ITEM_REWARD && itemData.category_id == ItemCategory.House)
        {
            throw new Exception("家具アイテムは未検証のため報酬に指定できません.機能はありますが動作検証が必要です item=[" + itemData.name + "] id=" + id + " name=[" + name + "]");
        }

        itemData.CheckInvalidADayLimit("item_id", id, name);

        // Valid amounts run from 1 to GetMaxStackCount inclusive. 0 or a negative value throws
        // here, and a value equal to the maximum passes the next test.
        if (amount <= 0)
        {
            throw new Exception("個数は１以上必要です. amount=" + amount + " id=" + id + " name=[" + name + "]");
        }

        var max = OwnedData.GetMaxStackCount();
        if (amount > max)
        {
            throw new Exception("取得個数にスタック上限数以上の個数は指定できません. item=[" + itemData.name + "] amount=" + amount + "/" + max + " id=" + id + " name=[" + name + "]");
        }
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        // When baseClassType names another type, only base fields are written; see
        // checkBaseClassType.
        if (baseClassType != null)
        {
            return;
        }
        writer.Write(id);
        writer.Write(class_awards_group_id);
        // The class_id enum is stored as a 32-bit int, which matches the cast back to SchoolClass
        // in Deserialize.
        writer.Write((int)Convert.ChangeType(class_id, typeof(int)));
        writer.Write(item_id);
        writer.Write(amount);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, description);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(ClassAwardData) == baseClassType)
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
        class_awards_group_id = reader.ReadInt32();
        class_id = (SchoolClass)reader.ReadInt32();
        item_id = reader.ReadInt32();
        amount = reader.ReadInt32();
        name = readStringWithNull(reader);
        description = readStringWithNull(reader);
    }

	// Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        int temp = 0;
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref class_awards_group_id, "class_awards_group_id", 2);
        // class_id is read through the int temp and then cast, since a ref argument must match the
        // int type exactly.
        tryParse(columns, ref temp, "tempInt32", 3);
            class_id = (SchoolClass)temp;
        tryParse(columns, ref item_id, "item_id", 4);
        tryParse(columns, ref amount, "amount", 5);
        tryParse(columns, ref name, "name", -1, -1, 6, 7);
        tryParse(columns, ref description, "description", -1, -1, 8, 9);
    }
}
