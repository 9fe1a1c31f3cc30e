/*
 * Holds one tip record: an id, the episode it requires, a TipCondition, and a localized title and
 * description. Serialize and Deserialize run the base class first, then write or read id,
 * episode_id, condition as a 32-bit int, title and description in that exact order, which both
 * sides must share. The column overload reads columns 1 to 3 as numbers and takes the two
 * localized strings from the column pairs 4–5 and 6–7. TipDatabase later filters these records by
 * condition and by episode_id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// Tip
/// </summary>
[Serializable]
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class TipData : DatabaseData
{
    internal int id;
    internal int episode_id; // 必要なエピソードID
    internal TipCondition condition;
    [LocalizationField]
    internal string title;
    [LocalizationField]
    internal string description;

    // For Json
    internal TipData()
    {
    }

    private TipData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// Only tips that name a real episode id touch EpisodeDatabase; tips holding INVALID_ID skip
    /// the lookup entirely.
    /// </summary>
    public override void AfterSetup()
    {
        if (episode_id != GlobalDefinition.INVALID_ID)
        {
            EpisodeDatabase.Get(episode_id);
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

        writer.Write(id);
        writer.Write(episode_id);
        // The enum is converted to int so it always takes four bytes, matching the ReadInt32 and
        // cast back to TipCondition in Deserialize.
        writer.Write((int)Convert.ChangeType(condition, typeof(int)));
        writeStringWithNull(writer, title); 
        writeStringWithNull(writer, description);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(TipData) == baseClassType)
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
        episode_id = reader.ReadInt32();
        condition = (TipCondition)reader.ReadInt32();
        title = readStringWithNull(reader);
        description = readStringWithNull(reader);    
    }

    internal override void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;

        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref episode_id, "episode_id", 2);

        // The condition column is parsed into a temporary int and then cast to TipCondition, the
        // same int form the binary path uses.
        tryParse(columns, ref tempInt32, "tempInt32", 3);
        condition = (TipCondition)tempInt32;

        // Localized strings use the tryParse form with two column indexes, so title takes columns
        // 4 and 5 and description takes columns 6 and 7.
        tryParse(columns, ref title, "title", -1, -1, 4, 5);
        tryParse(columns, ref description, "description", -1, -1, 6, 7);
    }
}
