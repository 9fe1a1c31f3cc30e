/*
 * Loads help categories and, after setup, exposes them as a list sorted by ascending
 * sequence_number.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class HelpCategoryDatabase : Database<HelpCategoryDatabase, HelpCategoryData>
{
	internal HelpCategoryDatabase()
		: base(database:"help_categories", version:1)
	{ }

	public override void AfterSetup()
	{
		var list = AllDataToArray;
		// Compares by difference: sequence numbers 3 and 10 give -7, so 3 sorts first.
		Array.Sort(list, (a,b)=> { return a.sequence_number-b.sequence_number; });
		HelpCategoryList = new List<HelpCategoryData>(list);
	}
	internal static List<HelpCategoryData> HelpCategoryList { get; private set; }

	internal override DatabaseData Create(BinaryReader reader)
	{
		HelpCategoryData data = new HelpCategoryData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
