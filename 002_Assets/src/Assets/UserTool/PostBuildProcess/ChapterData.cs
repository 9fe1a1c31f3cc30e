/*
 * Holds one chapter record and moves it between binary form (Serialize and Deserialize), a
 * spreadsheet row (Deserialize(List<string>)) and a serialization-info constructor. After loading,
 * AfterSetup rejects chapter numbers outside the global range. Serialize and Deserialize must
 * visit the fields in the same order: id, chapter_number, chapter_name, chapter_title_name.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 「章」を保持するデータクラスです
/// </summary>
[Serializable]
internal sealed class ChapterData : DatabaseData
{
    /// <summary>
    /// ユニークなID
    /// </summary>
    internal int id;

    /// <summary>
    /// 章番号
    /// </summary>
    internal int chapter_number;

    /// <summary>
    /// 「章」名
    /// </summary>
    [LocalizationField]
    internal string chapter_name;

    /// <summary>
    /// 章で表示されるタイトル名
    /// </summary>
    [LocalizationField]
    internal string chapter_title_name;

    internal ChapterData()
    {
    }

    private ChapterData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        // Both bounds are inclusive. A chapter_number equal to MIN_CHAPTER_NUMBER or
        // MAX_CHAPTER_NUMBER passes. One below or above throws, and the message carries the id and
        // name.
        if (chapter_number < GlobalDefinition.MIN_CHAPTER_NUMBER || GlobalDefinition.MAX_CHAPTER_NUMBER < chapter_number)
        {
            throw new Exception("章番号が不正. chapter_number=" + chapter_number + ". id=" + id + " chapter_name=[" + chapter_name + "]");
        }
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);

        // Base-class fields are handled first, so in the stream they sit ahead of this class's
        // four fields.
        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        // If baseClassType is still set after checkBaseClassType, it names a different type, so
        // only the base part is written and this class adds nothing.
        if (baseClassType != null)
        {
            return;
        }
        writer.Write(id);
        writer.Write(chapter_number);
        writeStringWithNull(writer, chapter_name);
        writeStringWithNull(writer, chapter_title_name);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        // Passing this class's own type counts as no limit, so its fields are written or read.
        if (baseClassType != null && typeof(ChapterData) == baseClassType)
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
        chapter_number = reader.ReadInt32();
        chapter_name = readStringWithNull(reader);
        chapter_title_name = readStringWithNull(reader);
    }

    // Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref chapter_number, "chapter_number", 2);
        tryParse(columns, ref chapter_name, "chapter_name", -1, -1, 3, 4);
        tryParse(columns, ref chapter_title_name, "chapter_title_name", -1, -1, 5, 6);
    }
}
