/*
 * Holds one tutorial tip: an id, a TutorialTipCondition, the name of an image and a wait time. The
 * binary methods run the base class first, then write or read id, condition as a 32-bit int,
 * image_name, and wait_time as a four-byte float, an order both sides must share. The column
 * overload reads the same four values from columns 1 to 4 and parses the condition through a
 * temporary int. TutorialTipDatabase looks these records up by condition.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class TutorialTipData : DatabaseData
{
    internal int id;

    internal TutorialTipCondition condition;

    // 対応する画像
    internal string image_name;

    /// <summary>
    /// Stored as a single-precision float: Serialize writes it with the float overload and
    /// Deserialize reads it back with ReadSingle, so changing its type changes the byte layout.
    /// </summary>
    internal float wait_time;

    // For Json
    internal TutorialTipData()
    {
    }

    private TutorialTipData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// Empty override; this record has no cross-table checks or derived fields to build after
    /// loading.
    /// </summary>
    public override void AfterSetup()
    {
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // A stop type equal to TutorialTipData is cleared, so a caller can stop at this class and
        // still get its fields; any other stop type skips them after the base part.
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
        writer.Write((int)Convert.ChangeType(condition, typeof(int)));
        writeStringWithNull(writer, image_name);
        writer.Write(wait_time);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(TutorialTipData) == baseClassType)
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
        condition = (TutorialTipCondition)reader.ReadInt32();
        image_name = readStringWithNull(reader);
        wait_time = reader.ReadSingle();
    }

    internal override void Deserialize(List<string> columns)
    {
        int tempInt32 = 0;
        tryParse(columns, ref id, "id", 1);

        tryParse(columns, ref tempInt32, "tempInt32", 2);
        condition = (TutorialTipCondition)tempInt32;

        tryParse(columns, ref image_name, "image_name", 3);
        tryParse(columns, ref wait_time, "wait_time", 4);
    }
}
