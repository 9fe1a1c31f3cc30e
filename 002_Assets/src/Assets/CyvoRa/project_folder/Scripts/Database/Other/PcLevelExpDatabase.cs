using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>
/// PccLevelExp data
/// </summary>
[Serializable]
sealed class PcLevelExpData : DatabaseData
{
	internal int id;
	/// <summary>
	/// Starts at 1, the lowest value AfterSetup accepts.
	/// </summary>
	internal int level = 1;	// the level.
	internal int exp;	// the exp.

	internal PcLevelExpData() {}
	PcLevelExpData(SerializationInfo info, StreamingContext context)
	{
		// convert PcLevelExpData
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Call this after creating and parameter setting.
	/// </summary>
	public override void AfterSetup ()
	{
		// Both level and exp must be at least 1. A zero or negative value fails setup, and the
		// message names the row id.
		if (level < 1)
		{
			throw new Exception("invalid level "
				+ " id=" + id
				+ " level=[" + level + "]");
		}
		if (exp < 1)
		{
			throw new Exception("invalid exp "
				+ " id=" + id
				+ " exp=[" + exp + "]");
		}
	}

	/// <summary>
	/// BinaryWriter wrapper.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		// The binary order id, level, exp must match Deserialize and the TSV columns 1 to 3.
		writer.Write(id);
		writer.Write(level);
		writer.Write(exp);
	}

	/// <summary>
	/// Adjust baseClassType.
	/// This function is called before deserialize and serialize
	/// because there are cases where it is necessary to serialize the derived class up to.
	/// </summary>
	static void checkBaseClassType (ref Type baseClassType)
	{
		if (baseClassType != null && typeof(PcLevelExpData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>
	/// BinaryReader wrapper.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		id = reader.ReadInt32();
		level = reader.ReadInt32();
		exp = reader.ReadInt32();
	}

	/// <summary>
	/// Deserialize the tsv file column information.
	/// </summary>
	internal override void Deserialize (List<string> columns)
	{
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref this.level, "level", 2);
		tryParse(columns, ref this.exp, "exp", 3);
	}
}

/// <summary>
/// PcLevelExp database.
/// </summary>
sealed class PcLevelExpDatabase : Database<PcLevelExpDatabase, PcLevelExpData>
{
	internal PcLevelExpDatabase() : base("pc_level_exps", 1)
	{
	}

	/// <summary>
	/// Gets the next experience.
	/// </summary>
	/// <returns>The next experience.</returns>
	/// <param name="level">Level.</param>
	internal static int GetNextExp(int level)
	{
		// Returns 0 when no row has the level, for example above the highest one. Since AfterSetup
		// rejects an exp below 1, 0 marks a missing level. With duplicate rows the last one wins.
		int returnValue = 0;
		PcLevelExpData[] data = AllDataToArray;
		foreach(PcLevelExpData pc in data)
		{
			if(level == pc.level)
			{
				returnValue = pc.exp;
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Deserialize the binary file.
	/// </summary>
	/// <param name="reader">Reader.</param>
	internal override DatabaseData Create(BinaryReader reader)
	{
		PcLevelExpData data = new PcLevelExpData();
		data.Deserialize(reader);
		return data;
	}
}
