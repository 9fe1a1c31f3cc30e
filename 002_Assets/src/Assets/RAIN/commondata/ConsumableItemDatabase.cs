/*
 * Loads consumable item records from the binary stream through Create. It also builds an id list
 * for one category, ordered by priority with the highest first.
 */
using System.Linq;
using System.Collections.Generic;

using System.IO;

sealed internal class ConsumableItemDatabase : Database<ConsumableItemDatabase, ConsumableItemData>
{
	internal ConsumableItemDatabase() : base( "consumable_items", 1 )
	{
	}

	static internal int[] MakeCategoryList(ConsumableItemCategory category)
    {
        // categoryのフィールドだけしか見ない!!!
        var sumList = new List<KeyValuePairByClass<int, int>>();
        foreach (var aData in Database<ConsumableItemDatabase, ConsumableItemData>.AllData) {
            if (aData.category_id != category) {
                continue;
            }
            // Only the category and the priority are checked. Items with the same id are not
            // merged.
            sumList.Add(new KeyValuePairByClass<int, int>(aData.id, aData.priority));
        }

        // priority の値でソート
        var sortedAbilityCount = from pair in sumList orderby pair.Value descending select pair;

        // 出力する
        List<int> sectionArray = new List<int>();
        // Sorted by priority from highest to lowest. OrderByDescending keeps the AllData order for
        // equal priorities, so ids with priorities 5 and 9 come out with the 9 first. No match
        // gives an empty array.
        foreach (var pair in sortedAbilityCount) {
            sectionArray.Add(pair.Key);
        }
        return sectionArray.ToArray();
    }

	internal override DatabaseData Create(BinaryReader reader)
	{
		ConsumableItemData data = new ConsumableItemData();
		data.Deserialize(reader);
		return data;
	}
}
