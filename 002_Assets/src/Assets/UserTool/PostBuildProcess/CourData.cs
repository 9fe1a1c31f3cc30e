/*
 * Holds one cour record (id, name and description), written and read in that order in binary and
 * taken from three spreadsheet column positions. AfterSetup does no checks.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// クール情報を保持するデータクラスです.
/// </summary>
[Serializable]
internal sealed class CourData : DatabaseData
{
    /// <summary>
    /// ユニークなID
    /// </summary>
    internal int id;

    /// <summary>
    /// 名称
    /// </summary>
    internal string name;

    /// <summary>
    /// クールの概要説明
    /// </summary>
    internal string description;

    internal CourData()
    {
    }

    private CourData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);

        // Base fields come first in the stream, so Deserialize must call the base at the same
        // point.
        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        // If a base type other than CourData is left here, only the base fields are handled.
        if (baseClassType != null)
        {
            return;
        }
        writer.Write(id);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, description);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        // Naming CourData itself as the base limit clears it, so this class's own fields are
        // included.
        if (baseClassType != null && typeof(CourData) == baseClassType)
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
        name = readStringWithNull(reader);
        description = readStringWithNull(reader);
    }

	// Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        // Unlike the localized texts in other records, name and description each use a single
        // column position here.
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref name, "name", 2);
        tryParse(columns, ref description, "description", 3);
    }
}
