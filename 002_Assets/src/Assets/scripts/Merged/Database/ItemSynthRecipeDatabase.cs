/*
 * Recipe master: Create builds each ItemSynthRecipeData record from a binary reader.
 */
using System.IO;

/// <summary>
/// 素材→アイテム合成レシピのマスター。
/// </summary>
sealed class ItemSynthRecipeDatabase : Database<ItemSynthRecipeDatabase, ItemSynthRecipeData>
{
    internal ItemSynthRecipeDatabase()
        : base("item_synth_recipes", 1)
    {
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new ItemSynthRecipeData();
        // Reads the base-class fields first, then the recipe fields, in the order Serialize writes
        // them.
        data.Deserialize(reader);
        return data;
    }
}
