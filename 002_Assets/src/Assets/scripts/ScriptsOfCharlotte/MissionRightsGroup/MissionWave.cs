/*
 * Defines one row of the mission_waves table: a wave belonging to a mission, the wave that follows
 * it, its model, effect, background music and a set of enemy popup ids. The record moves between a
 * binary stream, text columns and fields, and the binary Serialize and Deserialize pair must keep
 * one field order. AfterSetup looks up the linked mission and field map. The check that
 * next_wave_id stays in the same mission is done by MissionWaveDatabase after loading.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
internal sealed class MissionWaveData : DatabaseData
{
	internal int id;

	internal int mission_id;

	/// <summary>
	/// Links waves into a chain, and INVALID_ID ends it. MissionWaveDatabase.AfterSetup requires
	/// the target wave to share this wave's mission_id.
	/// </summary>
	internal int next_wave_id;

	internal int g_model;

	internal int g_effect;

	internal string bgm;

	/// <summary>
	/// The popup ids from here on are written, read and parsed as consecutive ints in declaration
	/// order, at columns 7 to 15.
	/// </summary>
	internal int mission_enemy_popup_id_f;

	internal int mission_enemy_popup_id_1;

	internal int mission_enemy_popup_id_1_p;

	internal int mission_enemy_popup_id_2;

	internal int mission_enemy_popup_id_2_p;

	internal int mission_enemy_popup_id_3;

	internal int mission_enemy_popup_id_3_p;

	internal int mission_enemy_popup_id_campaign;

	internal int mission_enemy_popup_id_campaign_p;

	internal MissionWaveData()
	{
	}

	private MissionWaveData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Unlike the episode lookup in MissionMapData, mission_id and g_model are looked up with
		// no INVALID_ID check, and the results are not kept.
		Database<MissionDatabase, MissionData>.Get(this.mission_id);
		Database<FieldMapDatabase, FieldMapData>.Get(this.g_model);
	}

	internal override void ProcessAfterAllDatabasesCreated()
	{
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Clears baseClassType when it names this class, so only a request for some other type in
		// the hierarchy returns early after the base part.
		MissionWaveData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write(this.mission_id);
		writer.Write(this.next_wave_id);
		writer.Write(this.g_model);
		writer.Write(this.g_effect);
		// bgm is the only string, written with writeStringWithNull between the ints;
		// readStringWithNull must read it at the same position.
		base.writeStringWithNull(writer, this.bgm);
		writer.Write(this.mission_enemy_popup_id_f);
		writer.Write(this.mission_enemy_popup_id_1);
		writer.Write(this.mission_enemy_popup_id_1_p);
		writer.Write(this.mission_enemy_popup_id_2);
		writer.Write(this.mission_enemy_popup_id_2_p);
		writer.Write(this.mission_enemy_popup_id_3);
		writer.Write(this.mission_enemy_popup_id_3_p);
		writer.Write(this.mission_enemy_popup_id_campaign);
		writer.Write(this.mission_enemy_popup_id_campaign_p);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(MissionWaveData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		MissionWaveData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Mirrors Serialize one for one; any mismatch would shift every later field in the stream.
		this.id = reader.ReadInt32();
		this.mission_id = reader.ReadInt32();
		this.next_wave_id = reader.ReadInt32();
		this.g_model = reader.ReadInt32();
		this.g_effect = reader.ReadInt32();
		this.bgm = base.readStringWithNull(reader);
		this.mission_enemy_popup_id_f = reader.ReadInt32();
		this.mission_enemy_popup_id_1 = reader.ReadInt32();
		this.mission_enemy_popup_id_1_p = reader.ReadInt32();
		this.mission_enemy_popup_id_2 = reader.ReadInt32();
		this.mission_enemy_popup_id_2_p = reader.ReadInt32();
		this.mission_enemy_popup_id_3 = reader.ReadInt32();
		this.mission_enemy_popup_id_3_p = reader.ReadInt32();
		this.mission_enemy_popup_id_campaign = reader.ReadInt32();
		this.mission_enemy_popup_id_campaign_p = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		// Column positions 1 to 15 follow the field order; position 0 is not read here.
		base.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.mission_id, "mission_id", 2, null);
		base.tryParse(columns, ref this.next_wave_id, "next_wave_id", 3, null);
		base.tryParse(columns, ref this.g_model, "g_model", 4, null);
		base.tryParse(columns, ref this.g_effect, "g_effect", 5, null);
		base.tryParse(columns, ref this.bgm, "bgm", 6, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_f, "mission_enemy_popup_id_f", 7, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_1, "mission_enemy_popup_id_1", 8, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_1_p, "mission_enemy_popup_id_1_p", 9, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_2, "mission_enemy_popup_id_2", 10, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_2_p, "mission_enemy_popup_id_2_p", 11, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_3, "mission_enemy_popup_id_3", 12, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_3_p, "mission_enemy_popup_id_3_p", 13, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_campaign, "mission_enemy_popup_id_campaign", 14, null);
		base.tryParse(columns, ref this.mission_enemy_popup_id_campaign_p, "mission_enemy_popup_id_campaign_p", 15, null);
	}
}
