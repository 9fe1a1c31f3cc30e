/*
 * Describes one battle NPC dialogue entry: group_id, a plain description, success and failure
 * weights, and four slots that each hold an NPC id, an image id and a localized text. Rows load
 * from text columns or from a binary stream. Serialize writes fields in the same order the binary
 * Deserialize reads them. AfterSetup looks up in NpcDatabase each NPC id that is not
 * GlobalDefinition.INVALID_ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
sealed class BattleNpcDialogueData : DatabaseData
{
	internal int id;
	internal int group_id;
	internal string description;
	internal int success_weight;
	internal int failure_weight;
	internal int npc_1_id;
	internal int image_1_id;
	[LocalizationField]
	internal string text_1;
	internal int npc_2_id;
	internal int image_2_id;
	[LocalizationField]
	internal string text_2;
	internal int npc_3_id;
	internal int image_3_id;
	[LocalizationField]
	internal string text_3;
	internal int npc_4_id;
	internal int image_4_id;
	[LocalizationField]
	internal string text_4;

	// 会話の番号 (text_1..text_4, npc_1_id..npc_4_id)
	internal enum Index
	{
		Text1,
		Text2,
		Text3,
		Text4,
		/// <summary>
		/// Max equals 4, the number of slots from Text1 to Text4.
		/// </summary>
		Max
	}

	internal BattleNpcDialogueData()
	{
	}

	BattleNpcDialogueData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Lookup results are discarded. Only npc ids that are not empty are passed, and image ids
		// and texts get no lookup.
		if(this.npc_1_id != GlobalDefinition.INVALID_ID)
		{
			NpcDatabase.Get(this.npc_1_id);
		}
		if(this.npc_2_id != GlobalDefinition.INVALID_ID)
		{
			NpcDatabase.Get(this.npc_2_id);
		}
		if(this.npc_3_id != GlobalDefinition.INVALID_ID)
		{
			NpcDatabase.Get(this.npc_3_id);
		}
		if(this.npc_4_id != GlobalDefinition.INVALID_ID)
		{
			NpcDatabase.Get(this.npc_4_id);
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// A baseClassType that names this class is cleared here, so the fields below are written.
		// Any other non-null type stops the write after the base part.
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		// After the five header fields, the npc id, image id and text are written as a group four
		// times; Deserialize(BinaryReader) must read them in this order.
		writer.Write((System.Int32)this.id);
		writer.Write((System.Int32)this.group_id);
		writeStringWithNull(writer, this.description);
		writer.Write((System.Int32)this.success_weight);
		writer.Write((System.Int32)this.failure_weight);
		writer.Write((System.Int32)this.npc_1_id);
		writer.Write((System.Int32)this.image_1_id);
		writeStringWithNull(writer, this.text_1);
		writer.Write((System.Int32)this.npc_2_id);
		writer.Write((System.Int32)this.image_2_id);
		writeStringWithNull(writer, this.text_2);
		writer.Write((System.Int32)this.npc_3_id);
		writer.Write((System.Int32)this.image_3_id);
		writeStringWithNull(writer, this.text_3);
		writer.Write((System.Int32)this.npc_4_id);
		writer.Write((System.Int32)this.image_4_id);
		writeStringWithNull(writer, this.text_4);
	}

	static private void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null && typeof(BattleNpcDialogueData) == baseClassType)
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
		this.group_id = ((System.Int32)reader.ReadInt32());
		this.description = readStringWithNull(reader);
		this.success_weight = ((System.Int32)reader.ReadInt32());
		this.failure_weight = ((System.Int32)reader.ReadInt32());
		this.npc_1_id = ((System.Int32)reader.ReadInt32());
		this.image_1_id = ((System.Int32)reader.ReadInt32());
		this.text_1 = readStringWithNull(reader);
		this.npc_2_id = ((System.Int32)reader.ReadInt32());
		this.image_2_id = ((System.Int32)reader.ReadInt32());
		this.text_2 = readStringWithNull(reader);
		this.npc_3_id = ((System.Int32)reader.ReadInt32());
		this.image_3_id = ((System.Int32)reader.ReadInt32());
		this.text_3 = readStringWithNull(reader);
		this.npc_4_id = ((System.Int32)reader.ReadInt32());
		this.image_4_id = ((System.Int32)reader.ReadInt32());
		this.text_4 = readStringWithNull(reader);
	}

	/// <summary>
	/// description is plain text in one column. Each text passes -1, -1 and two indexes, so each
	/// slot spans four columns: slot 1 covers 6 to 9, slot 2 covers 10 to 13, and text_4 ends at 20
	/// and 21.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.group_id, "group_id", 2);
		this.tryParse(columns, ref this.description, "description", 3);
		this.tryParse(columns, ref this.success_weight, "success_weight", 4);
		this.tryParse(columns, ref this.failure_weight, "failure_weight", 5);
		this.tryParse(columns, ref this.npc_1_id, "npc_1_id", 6);
		this.tryParse(columns, ref this.image_1_id, "image_1_id", 7);
		this.tryParse(columns, ref this.text_1, "text_1", -1, -1, 8, 9);
		this.tryParse(columns, ref this.npc_2_id, "npc_2_id", 10);
		this.tryParse(columns, ref this.image_2_id, "image_2_id", 11);
		this.tryParse(columns, ref this.text_2, "text_2", -1, -1, 12, 13);
		this.tryParse(columns, ref this.npc_3_id, "npc_3_id", 14);
		this.tryParse(columns, ref this.image_3_id, "image_3_id", 15);
		this.tryParse(columns, ref this.text_3, "text_3", -1, -1, 16, 17);
		this.tryParse(columns, ref this.npc_4_id, "npc_4_id", 18);
		this.tryParse(columns, ref this.image_4_id, "image_4_id", 19);
		this.tryParse(columns, ref this.text_4, "text_4", -1, -1, 20, 21);
	}
}
