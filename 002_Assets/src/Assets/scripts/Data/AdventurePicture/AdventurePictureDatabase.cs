/*
 * Registers AdventurePictureData records under the key field and builds each record from a binary
 * reader by running its full Deserialize, base fields included.
 */
using System.IO;

/// <summary>
/// AdventurePictureDatabase
/// </summary>
internal sealed class AdventurePictureDatabase : Database<AdventurePictureDatabase, AdventurePictureData>
{
    internal AdventurePictureDatabase() : base("adventure_picture", 1, nameof(AdventurePictureData.key))
    {
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new AdventurePictureData();
        data.Deserialize(reader);
        return data;
    }
}
