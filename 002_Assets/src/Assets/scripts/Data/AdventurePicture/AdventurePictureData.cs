/*
 * Holds one picture record made of a key, a localized name and a url, and moves it between a
 * binary stream and a list of text columns. Both binary methods run the base class first, then
 * write or read the three strings in the fixed order key, name, url. That order differs from the
 * declaration order and must stay identical on both sides, or every later field shifts. The column
 * overload maps key to column 1, name to the column pair 2 and 3, and url to column 4.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// AdventurePicture
/// </summary>
[Serializable]
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class AdventurePictureData : DatabaseData
{
    /// <summary>
    /// key and url start as empty strings, while name starts as null until a reader or parser fills
    /// it.
    /// </summary>
    internal string key = string.Empty;
    internal string url = string.Empty;

    [LocalizationField]
    internal string name;

    // For Json.
    internal AdventurePictureData() 
    { 
    }

    /// <summary>
    /// Deserialization constructor for SerializationInfo-based loading; all field filling is
    /// delegated to SerializeUtility.Constructor.
    /// </summary>
    private AdventurePictureData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // If the caller named this exact class as the stop point, the type is cleared, so this
        // class's own strings are still written after the base part.
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        // A type still set here names some other class, so only the base part is written and key,
        // name and url are skipped.
        if (baseClassType != null)
        {
            return;
        }

        writeStringWithNull(writer, key);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, url);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(AdventurePictureData) == baseClassType)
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

        key = readStringWithNull(reader);
        name = readStringWithNull(reader);
        url = readStringWithNull(reader);
    }

    internal override void Deserialize(List<string> columns)
    {
        tryParse(columns, ref key, "key", 1);
        tryParse(columns, ref name, "name", -1, -1, 2, 3);
        tryParse(columns, ref url, "url", 4);
    }
}
