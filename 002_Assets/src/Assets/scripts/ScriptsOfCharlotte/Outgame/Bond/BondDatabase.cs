/*
 * Registers the bonds table and checks after loading that each NPC has exactly one first bond. It
 * also answers lookups of an NPC's bond stages for a given bond value.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class BondDatabase : Database<BondDatabase, BondData>
{
	internal BondDatabase() : base("bonds", 1)
	{
	}

	/// <summary>
	/// The dictionary holds, for each npc_id, that NPC's first bond, or null while none has been
	/// seen. A second first bond for one NPC throws, and any NPC still null at the end throws.
	/// Example: NPC 5 with a 100-threshold row followed by a first row ends valid; with only the
	/// 100-threshold row it throws.
	/// </summary>
	public override void AfterSetup()
	{
		Dictionary<int, BondData> dictionary = new Dictionary<int, BondData>();
		foreach (BondData bondData in Database<BondDatabase, BondData>.AllData)
		{
			if (!dictionary.ContainsKey(bondData.npc_id))
			{
				dictionary.Add(bondData.npc_id, (!bondData.IsFirstBond()) ? null : bondData);
			}
			else if (bondData.IsFirstBond())
			{
				BondData bondData2 = dictionary[bondData.npc_id];
				if (bondData2 != null)
				{
					throw new Exception(string.Concat(new object[]
					{
						"初期状態指定の絆情報が複数存在します. id1=",
						bondData.id,
						" id2=",
						bondData2.id,
						" npc_id[",
						bondData.npc_id,
						"]"
					}));
				}
				dictionary[bondData.npc_id] = bondData;
			}
		}
		foreach (KeyValuePair<int, BondData> keyValuePair in dictionary)
		{
			if (keyValuePair.Value == null)
			{
				throw new Exception("初期状態指定の絆情報が存在しません. npc_id=" + keyValuePair.Key + string.Empty);
			}
		}
	}

	/// <summary>
	/// Scans only the rows of npc_id. buffCurrBond becomes the met row with the highest threshold,
	/// keeping the earlier row on ties. buffNextBond becomes the unmet row with the lowest
	/// threshold, taking the later row on ties. With rows first, 100, 200 and 300 and a bond of
	/// 150, current is the 100 row and next is the 200 row; with a bond of 300 or more, next is
	/// null. An NPC with no rows gives null for both.
	/// </summary>
	internal static void SearchData(int npc_id, int bond, out BondData buffCurrBond, out BondData buffNextBond)
	{
		buffCurrBond = null;
		buffNextBond = null;
		foreach (BondData bondData in Database<BondDatabase, BondData>.AllData)
		{
			if (bondData.npc_id == npc_id)
			{
				if (bondData.IsMeetRequrement(bond))
				{
					if (buffCurrBond != null)
					{
						if (bondData.IsHigherBond(buffCurrBond))
						{
							buffCurrBond = bondData;
						}
					}
					else
					{
						buffCurrBond = bondData;
					}
				}
				else if (buffNextBond != null)
				{
					if (!bondData.IsHigherBond(buffNextBond))
					{
						buffNextBond = bondData;
					}
				}
				else
				{
					buffNextBond = bondData;
				}
			}
		}
	}

	/// <summary>
	/// True as soon as any row has this npc_id.
	/// </summary>
	internal static bool IsBond(int npc_id)
	{
		foreach (BondData bondData in Database<BondDatabase, BondData>.AllData)
		{
			if (bondData.npc_id == npc_id)
			{
				return true;
			}
		}
		return false;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		BondData bondData = new BondData();
		bondData.Deserialize(reader, false, null);
		return bondData;
	}
}
