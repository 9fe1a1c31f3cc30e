/*
 * Describes one login bonus: id, running_days, a localized name and description, an icon name and
 * cycle. Rows come from text columns or from a binary stream. Serialize writes the same fields in
 * the order the binary Deserialize reads them. AfterSetup is empty, so no field is checked or
 * derived after loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
sealed class LoginBonusData : DatabaseData
{
	internal int id;
	internal int running_days;
	[LocalizationField]
	internal string name;
	[LocalizationField]
	internal string description;
	internal string icon;
	internal int cycle;

	internal LoginBonusData()
	{
	}

	LoginBonusData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// When the caller passes this class as baseClassType it is cleared, so this call writes
		// its own fields after any base fields.
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		// The order id, running_days, name, description, icon, cycle must match the reads in
		// Deserialize(BinaryReader), or every later field shifts.
		writer.Write((System.Int32)this.id);
		writer.Write((System.Int32)this.running_days);
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.description);
		writeStringWithNull(writer, this.icon);
		writer.Write((System.Int32)this.cycle);
	}

	/// <summary>
	/// Turns a request that stops at this class into a null base type, which lets both Serialize
	/// and Deserialize handle this class's own fields.
	/// </summary>
	static private void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null && typeof(LoginBonusData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		this.id = ((System.Int32)reader.ReadInt32());
		this.running_days = ((System.Int32)reader.ReadInt32());
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
		this.icon = readStringWithNull(reader);
		this.cycle = ((System.Int32)reader.ReadInt32());
	}

	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.running_days, "running_days", 2);
		// Name and description each pass -1, -1 and two column indexes, which pushes icon to
		// column 7 and cycle to 8.
		this.tryParse(columns, ref this.name, "name", -1, -1, 3, 4);
		this.tryParse(columns, ref this.description, "description", -1, -1, 5, 6);
		this.tryParse(columns, ref this.icon, "icon", 7);
		this.tryParse(columns, ref this.cycle, "cycle", 8);
	}
}
