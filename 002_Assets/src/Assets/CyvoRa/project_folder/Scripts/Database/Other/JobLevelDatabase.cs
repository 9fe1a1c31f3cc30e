/*
 * Holds one row of stat values and required class points per job and job level, plus a static
 * table that answers lookups over those rows. A row is filled either from tsv columns or from a
 * binary stream. Serialize and Deserialize must keep the same field order and widths, because the
 * stream carries no field names. JobLevelDatabase.Create builds an empty row and reads it from the
 * binary reader. The static queries rescan AllData in full on every call, so their cost grows with
 * the row count.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>
/// ジョブレベルデータ.
/// </summary>
[Serializable]
sealed class JobLevelData : DatabaseData
{
	internal int id;
	/// <summary>
	/// Stored as its underlying int in both the binary and the tsv format.
	/// </summary>
	internal Job job_id;
	internal int job_level;
	internal int need_class_point;
	internal int attack;
	internal int accuracy;
	/// <summary>
	/// attack_delay and crit_bonus_rate are the only float fields and travel as 4-byte singles; the
	/// other 32 fields are 4-byte ints, so this class's own part of a row is 136 bytes.
	/// </summary>
	internal float attack_delay;
	internal float crit_bonus_rate;
	internal int magic_attack;
	internal int fire;
	internal int ice;
	internal int thunder;
	internal int wind;
	internal int light;
	internal int dark;
	internal int defense;
	internal int dodge;
	internal int shock_resistance;
	internal int penetration_resistance;
	internal int cut_resistance;
	internal int magic_defense;
	internal int fire_resistance;
	internal int ice_resistance;
	internal int thunder_resistance;
	internal int wind_resistance;
	internal int light_resistance;
	internal int dark_resistance;
	internal int strength;
	internal int dexterity;
	internal int agility;
	internal int vitality;
	internal int intelligence;
	internal int mind;
	internal int hp_plus;

	internal JobLevelData() {}
	JobLevelData(SerializationInfo info, StreamingContext context)
	{
		// JobLevelData型に変換
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Call this after creating and parameter setting.
	/// </summary>
	public override void AfterSetup ()
	{
	}

	/// <summary>
	/// BinaryWriter wrapper.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// A request to stop at JobLevelData itself becomes null, which means this class's fields
		// are written too; any other non-null type ends the method right after the base fields.
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
		{
			// Base-class fields come first in the stream; with isDeclaredOnly set they are skipped
			// and only the 34 fields below are written.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// Example: with baseClassType set to typeof(DatabaseData), the check above leaves it
		// non-null, so only the base part is written and the method returns here.
		if (baseClassType != null) { return; }
		writer.Write(id);
		// Convert.ChangeType turns the enum into its integer value; Deserialize casts the same
		// Int32 back to Job.
		writer.Write((int)Convert.ChangeType(job_id, typeof(int)));
		writer.Write(job_level);
		writer.Write(need_class_point);
		writer.Write(attack);
		writer.Write(accuracy);
		writer.Write(attack_delay);
		writer.Write(crit_bonus_rate);
		writer.Write(magic_attack);
		writer.Write(fire);
		writer.Write(ice);
		writer.Write(thunder);
		writer.Write(wind);
		writer.Write(light);
		writer.Write(dark);
		writer.Write(defense);
		writer.Write(dodge);
		writer.Write(shock_resistance);
		writer.Write(penetration_resistance);
		writer.Write(cut_resistance);
		writer.Write(magic_defense);
		writer.Write(fire_resistance);
		writer.Write(ice_resistance);
		writer.Write(thunder_resistance);
		writer.Write(wind_resistance);
		writer.Write(light_resistance);
		writer.Write(dark_resistance);
		writer.Write(strength);
		writer.Write(dexterity);
		writer.Write(agility);
		writer.Write(vitality);
		writer.Write(intelligence);
		writer.Write(mind);
		writer.Write(hp_plus);
	}

	/// <summary>
	/// Adjust baseClassType.
	/// This function is called before deserialize and serialize
	/// because there are cases where it is necessary to serialize the derived class up to.
	/// </summary>
	static void checkBaseClassType (ref Type baseClassType)
	{
		if (baseClassType != null && typeof(JobLevelData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>
	/// BinaryReader wrapper.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Mirrors Serialize step by step; a change in order or type on one side misaligns every
		// later field on the other.
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		id = reader.ReadInt32();
		job_id = (Job)reader.ReadInt32();
		job_level = reader.ReadInt32();
		need_class_point = reader.ReadInt32();
		attack = reader.ReadInt32();
		accuracy = reader.ReadInt32();
		// ReadSingle must match the float writes of attack_delay and crit_bonus_rate, or the
		// following ints are read from the wrong offsets.
		attack_delay = reader.ReadSingle();
		crit_bonus_rate = reader.ReadSingle();
		magic_attack = reader.ReadInt32();
		fire = reader.ReadInt32();
		ice = reader.ReadInt32();
		thunder = reader.ReadInt32();
		wind = reader.ReadInt32();
		light = reader.ReadInt32();
		dark = reader.ReadInt32();
		defense = reader.ReadInt32();
		dodge = reader.ReadInt32();
		shock_resistance = reader.ReadInt32();
		penetration_resistance = reader.ReadInt32();
		cut_resistance = reader.ReadInt32();
		magic_defense = reader.ReadInt32();
		fire_resistance = reader.ReadInt32();
		ice_resistance = reader.ReadInt32();
		thunder_resistance = reader.ReadInt32();
		wind_resistance = reader.ReadInt32();
		light_resistance = reader.ReadInt32();
		dark_resistance = reader.ReadInt32();
		strength = reader.ReadInt32();
		dexterity = reader.ReadInt32();
		agility = reader.ReadInt32();
		vitality = reader.ReadInt32();
		intelligence = reader.ReadInt32();
		mind = reader.ReadInt32();
		hp_plus = reader.ReadInt32();
	}

	/// <summary>
	/// Deserialize the tsv file column information.
	/// </summary>
	internal override void Deserialize (List<string> columns)
	{
		// The job column is parsed as an int into this local and then cast to Job.
		int tempInt32 = 0;

		// Column indexes run from 1 to 34 in the same field order as the binary layout, and column
		// 0 is not read here.
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref tempInt32, "tempInt32", 2);
		job_id = (Job)tempInt32;
		tryParse(columns, ref this.job_level, "job_level", 3);
		tryParse(columns, ref this.need_class_point, "need_class_point", 4);
		tryParse(columns, ref this.attack, "attack", 5);
		tryParse(columns, ref this.accuracy, "accuracy", 6);
		tryParse(columns, ref this.attack_delay, "attack_delay", 7);
		tryParse(columns, ref this.crit_bonus_rate, "crit_bonus_rate", 8);
		tryParse(columns, ref this.magic_attack, "magic_attack", 9);
		tryParse(columns, ref this.fire, "fire", 10);
		tryParse(columns, ref this.ice, "ice", 11);
		tryParse(columns, ref this.thunder, "thunder", 12);
		tryParse(columns, ref this.wind, "wind", 13);
		tryParse(columns, ref this.light, "light", 14);
		tryParse(columns, ref this.dark, "dark", 15);
		tryParse(columns, ref this.defense, "defense", 16);
		tryParse(columns, ref this.dodge, "dodge", 17);
		tryParse(columns, ref this.shock_resistance, "shock_resistance", 18);
		tryParse(columns, ref this.penetration_resistance, "penetration_resistance", 19);
		tryParse(columns, ref this.cut_resistance, "cut_resistance", 20);
		tryParse(columns, ref this.magic_defense, "magic_defense", 21);
		tryParse(columns, ref this.fire_resistance, "fire_resistance", 22);
		tryParse(columns, ref this.ice_resistance, "ice_resistance", 23);
		tryParse(columns, ref this.thunder_resistance, "thunder_resistance", 24);
		tryParse(columns, ref this.wind_resistance, "wind_resistance", 25);
		tryParse(columns, ref this.light_resistance, "light_resistance", 26);
		tryParse(columns, ref this.dark_resistance, "dark_resistance", 27);
		tryParse(columns, ref this.strength, "strength", 28);
		tryParse(columns, ref this.dexterity, "dexterity", 29);
		tryParse(columns, ref this.agility, "agility", 30);
		tryParse(columns, ref this.vitality, "vitality", 31);
		tryParse(columns, ref this.intelligence, "intelligence", 32);
		tryParse(columns, ref this.mind, "mind", 33);
		tryParse(columns, ref this.hp_plus, "hp_plus", 34);
	}
}

/// <summary>
/// ジョブレベル.
/// </summary>
sealed class JobLevelDatabase : Database<JobLevelDatabase, JobLevelData>
{
	internal JobLevelDatabase() : base("job_levels", 1)
	{
	}

	/// <summary>
	/// 指定のJobIDとレベルの一致したデータを返す
	/// </summary>
	internal static JobLevelData GetData(Job jobId, int jobLevel)
	{
		// Returns the first row that matches both job and level. When no row matches, it throws
		// instead of returning null, so callers must pass a pair that exists.
		foreach (JobLevelData data in AllData)
		{
			if (jobId == data.job_id && jobLevel == data.job_level)
			{
				return data;
			}
		}
		throw new Exception("指定のデータはありません jobId=" + jobId + " jobLevel=" + jobLevel);
	}
	
	/// <summary>
	/// 指定のジョブの、存在する最小レベルを返す
	/// </summary>
	internal static int GetMinLevel(Job jobId)
	{
		// If the job has no rows, the loop never assigns and int.MaxValue is returned instead of
		// an error; for a job with levels 1, 2 and 3 the result is 1.
		int returnValue = int.MaxValue;
		foreach (JobLevelData data in AllData)
		{
			if (jobId == data.job_id)
			{
				if(returnValue > data.job_level)
				{
					returnValue = data.job_level;
				}
			}
		}
		return returnValue;
	}
	
	/// <summary>
	/// 指定のジョブの、存在する最大レベルを返す
	/// </summary>
	internal static int GetMaxLevel(Job jobId)
	{
		// If the job has no rows, int.MinValue is returned; for levels 1, 2 and 3 the result is 3.
		int returnValue = int.MinValue;
		foreach (JobLevelData data in AllData)
		{
			if (jobId == data.job_id)
			{
				if(returnValue < data.job_level)
				{
					returnValue = data.job_level;
				}
			}
		}
		return returnValue;
	}
	
	/// <summary>
	/// 指定のジョブ、指定のレベルの遷移に必要なクラスポイントを返す
	/// </summary>
	internal static int GetNextClassPoint(Job jobId, int level)
	{
		// Unlike GetData, a missing pair returns 0 instead of throwing, and every row is scanned,
		// so a duplicated pair yields the last row's value.
		int returnValue = 0;
		foreach (JobLevelData data in AllData)
		{
			if (jobId == data.job_id && level == data.job_level)
			{
				returnValue = data.need_class_point;
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Deserialize the binary file.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader)
	{
		// Reads one row from the reader's current position using the default arguments, so base
		// fields come first and this class's 34 fields follow.
		JobLevelData data = new JobLevelData();
		data.Deserialize(reader);
		return data;
	}
}
