/*
 * Material item master: Create turns each binary record into a MaterialItemData, and the static
 * ids below mark the symbol materials.
 */
using System.IO;

/// <summary>
/// 素材アイテムのマスター。
/// </summary>
sealed class MaterialItemDatabase : Database<MaterialItemDatabase, MaterialItemData>
{
    internal MaterialItemDatabase()
        : base("material_items", 1)
    {
    }
    /// <summary>
    /// ItemData's symbol checks compare commonItemData.id against the silver, gold and agito ids,
    /// only when category_id is Material.
    /// </summary>
    internal static readonly int ID_SILVER_SYMBOL = 72001;
    internal static readonly int ID_GOLD_SYMBOL = 72002;
    internal static readonly int ID_PLATINUM_SYMBOL = 72003;
    internal static readonly int ID_AGITO_SYMBOL = 72004;

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new MaterialItemData();
        data.Deserialize(reader);
        return data;
    }
}
