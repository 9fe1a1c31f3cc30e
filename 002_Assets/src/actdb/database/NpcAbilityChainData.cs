/*
 * Holds one row of an NPC ability chain: an id, a description and up to five ability id and level
 * pairs. A row is filled from the binary stream by Deserialize(BinaryReader), from a text row by
 * Deserialize(List<string>), or by the serialization constructor. Serialize writes the same fields
 * back in the order Deserialize reads them. AfterSetup then runs over the filled row and looks up
 * each ability id that is set in the ability database.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;

/// <summary>
/// モンスター能力チェーンデータ
/// </summary>

[Serializable]
sealed class NpcAbilityChainData : DatabaseData
{
    internal int id;                                  // [ !int+ダウンロード ]
    internal string description;
    /// <summary>
    /// Each ability slot is an id and level pair. A slot whose id equals
    /// GlobalDefinition.INVALID_INT_ID is skipped by AfterSetup, but its level is still written and
    /// read like any other field.
    /// </summary>
    internal int ability_1_id;                        // [ !int+ダウンロード ]
    internal int ability_1_level;                     // [ !int+ダウンロード ]
    internal int ability_2_id;                        // [ !int+ダウンロード ]
    internal int ability_2_level;                     // [ !int+ダウンロード ]
    internal int ability_3_id;                        // [ !int+ダウンロード ]
    internal int ability_3_level;                     // [ !int+ダウンロード ]
    internal int ability_4_id;                        // [ !int+ダウンロード ]
    internal int ability_4_level;                     // [ !int+ダウンロード ]
    internal int ability_5_id;                        // [ !int+ダウンロード ]
    internal int ability_5_level;                     // [ !int+ダウンロード ]

    /// <summary>
    /// 初期化します.
    /// </summary>
    internal NpcAbilityChainData() {}

    /// <summary>
    /// デシリアライズ前の初期化処理です.
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="context">Context.</param>
    NpcAbilityChainData(SerializationInfo info, StreamingContext context)
        : this()
    {
        // Fills the fields from the serialization info through the shared helper, after the
        // parameterless constructor has run.
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// 初期化後の処理を行います.
    /// </summary>
    public override void AfterSetup()
    {
        // Each set ability id is looked up in the ability database. The returned data is not
        // stored, so this step adds only whatever Get itself does with the id.
        if (ability_1_id != GlobalDefinition.INVALID_INT_ID)
        {
            Database<AbilityDatabase, AbilityData>.Get(ability_1_id);
        }

        if (ability_2_id != GlobalDefinition.INVALID_INT_ID)
        {
            Database<AbilityDatabase, AbilityData>.Get(ability_2_id);
        }

        if (ability_3_id != GlobalDefinition.INVALID_INT_ID)
        {
            Database<AbilityDatabase, AbilityData>.Get(ability_3_id);
        }

        if (ability_4_id != GlobalDefinition.INVALID_INT_ID)
        {
            Database<AbilityDatabase, AbilityData>.Get(ability_4_id);
        }

        if (ability_5_id != GlobalDefinition.INVALID_INT_ID)
        {
            Database<AbilityDatabase, AbilityData>.Get(ability_5_id);
        }
    }

    /// <summary>
    /// バイナリシリアライズします.
    /// </summary>
    /// <param name="writer">Writer.</param>
    /// <param name="isDeclaredOnly">If set to <c>true</c> is declared only.</param>
    /// <param name="baseClassType">Base class type.</param>
    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // If the caller names this class as the base type, the value is cleared so that this
        // class's own fields are written below. Any other non-null type stops after the base part.
        checkBaseClassType(ref baseClassType);

        if (! isDeclaredOnly)
        {
            // Base-class fields are written first, so a reader must read them in the same order
            // before this class's fields.
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        if (baseClassType != null)
        {
            return;
        }

        // The field order here is the binary layout and must match Deserialize exactly: id, then
        // description, then ten 4-byte ints, which is 40 bytes after the string.
        writer.Write(id);

        writeStringWithNull(writer, description);

        writer.Write(ability_1_id);
        writer.Write(ability_1_level);
        writer.Write(ability_2_id);
        writer.Write(ability_2_level);
        writer.Write(ability_3_id);
        writer.Write(ability_3_level);
        writer.Write(ability_4_id);
        writer.Write(ability_4_level);
        writer.Write(ability_5_id);
        writer.Write(ability_5_level);
    }

    /// <summary>
    /// チェックベースクラスタイプ
    /// </summary>
    /// <param name="baseClassType">Base class type.</param>
    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null)
        {
            // Only an exact type match clears the value, and a null argument stays null.
            if (typeof(NpcAbilityChainData) == baseClassType)
            {
                baseClassType = null;
            }
        }
    }

    /// <summary>
    /// バイナリデシリアライズします.
    /// </summary>
    /// <param name="reader">Reader.</param>
    /// <param name="isDeclaredOnly">If set to <c>true</c> is declared only.</param>
    /// <param name="baseClassType">Base class type.</param>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // Uses the same base-type handling as Serialize, so a stream written with the same flags
        // is read back field for field.
        checkBaseClassType(ref baseClassType);

        if (! isDeclaredOnly)
        {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }

        if (baseClassType != null)
        {
            return;
        }

        id = reader.ReadInt32();

        description = readStringWithNull(reader);

        ability_1_id = reader.ReadInt32();
        ability_1_level = reader.ReadInt32();
        ability_2_id = reader.ReadInt32();
        ability_2_level = reader.ReadInt32();
        ability_3_id = reader.ReadInt32();
        ability_3_level = reader.ReadInt32();
        ability_4_id = reader.ReadInt32();
        ability_4_level = reader.ReadInt32();
        ability_5_id = reader.ReadInt32();
        ability_5_level = reader.ReadInt32();
    }

    /// <summary>
    /// 文字列を用いてデシリアライズする.
    /// </summary>
    /// <param name="columns">Columns.</param>
    internal override void Deserialize(List<string> columns)
    {
        // Columns follow the field order starting at 1. Ability slot n reads its id from column
        // 2n+1 and its level from column 2n+2, so slot 5 uses columns 11 and 12.
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref description, "description", 2);
        tryParse(columns, ref ability_1_id, "ability_1_id", 3);
        tryParse(columns, ref ability_1_level, "ability_1_level", 4);
        tryParse(columns, ref ability_2_id, "ability_2_id", 5);
        tryParse(columns, ref ability_2_level, "ability_2_level", 6);
        tryParse(columns, ref ability_3_id, "ability_3_id", 7);
        tryParse(columns, ref ability_3_level, "ability_3_level", 8);
        tryParse(columns, ref ability_4_id, "ability_4_id", 9);
        tryParse(columns, ref ability_4_level, "ability_4_level", 10);
        tryParse(columns, ref ability_5_id, "ability_5_id", 11);
        tryParse(columns, ref ability_5_level, "ability_5_level", 12);
    }
}
