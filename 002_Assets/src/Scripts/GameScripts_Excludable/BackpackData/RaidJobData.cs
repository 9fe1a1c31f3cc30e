/*
 * Holds one raid job row: a localized name and description, three ability slots each paired with a
 * cooltime, an initial and a maximum count, and two change item ids. The fields are filled either
 * from binary data or from a column list. Deserialize(BinaryReader) reads them in the exact order
 * Serialize writes them. AfterSetup runs afterwards. It resolves the ability ids through
 * AbilityDatabase into the abilities and cooltimes arrays, and throws on rows whose counts or
 * cooltimes break its rules.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class RaidJobData : DatabaseData
{
	internal int id;

	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string description;

	/// <summary>
	/// ability_id_N and cooltime_N pair up: AfterSetup copies them into index N-1 of abilities and
	/// cooltimes, and a value of GlobalDefinition.INVALID_ID leaves that slot empty.
	/// </summary>
	internal int ability_id_1;

	internal float cooltime_1;

	internal int ability_id_2;

	internal float cooltime_2;

	internal int ability_id_3;

	internal float cooltime_3;

	internal int init_count;

	internal int max_count;

	/// <summary>
	/// RaidJobDatabase.GetChangeJob matches an item id against this field and change_item_id_2.
	/// </summary>
	internal int change_item_id_1;

	internal int change_item_id_2;

	// 外部で使用するフィールド.

	[NonSerialized]
	internal AbilityData[] abilities;

	/// <summary>
	/// Indexed like abilities; an empty slot keeps the default 0.
	/// </summary>
	[NonSerialized]
	internal float[] cooltimes;

	internal RaidJobData()
	{
	}

	/// <summary>
	/// Runtime serialization constructor for the [Serializable] type; all field filling is
	/// delegated to SerializeUtility.Constructor.
	/// </summary>
	private RaidJobData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	// データのセットアップ
	public override void AfterSetup()
	{
		// abilities のセットアップ.

		const int MAX_ABILITY_COUNT = 3;

		// Both arrays always have three slots, even when fewer abilities are set; unset slots stay
		// null in abilities.
		abilities = new AbilityData[MAX_ABILITY_COUNT];

		cooltimes = new float[MAX_ABILITY_COUNT];

		if (GlobalDefinition.INVALID_ID != ability_id_1)
		{
			abilities[0] = AbilityDatabase.Get(ability_id_1);

			cooltimes[0] = cooltime_1;
		}

		if (GlobalDefinition.INVALID_ID != ability_id_2)
		{
			abilities[1] = AbilityDatabase.Get(ability_id_2);

			cooltimes[1] = cooltime_2;
		}

		if (GlobalDefinition.INVALID_ID != ability_id_3)
		{
			abilities[2] = AbilityDatabase.Get(ability_id_3);

			cooltimes[2] = cooltime_3;
		}

		// Example: init_count 0 throws here; init_count 3 with max_count 2 throws at the next
		// check; 2 and 5 pass both checks.
		if ( init_count < 1 )
		{
			throw new Exception("init_count( " + init_count + " )は1以上必要です. id=" + id + " name=[" + name + "]");
		}

		if ( init_count > max_count )
		{
			throw new Exception("max_count( " + max_count + " )はinit_count( " + init_count + " )以上必要です. id=" + id + " name=[" + name + "]");
		}

		// Checks cooltimes[i], not the raw cooltime_N field: a slot holding an ability needs a
		// cooltime of 0 or more, and a null slot must hold exactly 0.
		for (int i = 0; i < abilities.Length; ++i)
		{
			// 1-based, so the message names the matching cooltime_N column.
			var no = i + 1;

			if (null != abilities[i])
			{
				if (cooltimes[i] < 0.0f)
				{
					throw new Exception("cooltime_" + no + "( " + cooltimes[i] + " )は0以上必要です. id=" + id + " name=[" + name + "]");
				}
			}
			else
			{
				if (cooltimes[i] != 0.0f)
				{
					throw new Exception("アビリティ指定がないのにcooltime_" + no + "( " + cooltimes[i] + " )が指定されています. id=" + id + " name=[" + name + "]");
				}
			}
		}
	}

	/// <summary>
	/// isDeclaredOnly skips the base part, and a baseClassType still set after checkBaseClassType
	/// stops the method after the base part. Any field added here must also be read at the same
	/// position in Deserialize(BinaryReader).
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		writer.Write(id);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writer.Write(ability_id_1);
		writer.Write(cooltime_1);
		writer.Write(ability_id_2);
		writer.Write(cooltime_2);
		writer.Write(ability_id_3);
		writer.Write(cooltime_3);
		writer.Write(init_count);
		writer.Write(max_count);
		writer.Write(change_item_id_1);
		writer.Write(change_item_id_2);
	}

	/// <summary>
	/// Clears baseClassType when it names this class, so a call aimed at RaidJobData itself still
	/// writes or reads its own fields.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if ((null != baseClassType) && (baseClassType == typeof(RaidJobData)))
		{
			// 自分で呼ばれているので破棄しておく(無くても正しく動作するとは思う)
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のデシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		id = reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		ability_id_1 = reader.ReadInt32();
		cooltime_1 = reader.ReadSingle();
		ability_id_2 = reader.ReadInt32();
		cooltime_2 = reader.ReadSingle();
		ability_id_3 = reader.ReadInt32();
		cooltime_3 = reader.ReadSingle();
		init_count = reader.ReadInt32();
		max_count = reader.ReadInt32();
		change_item_id_1 = reader.ReadInt32();
		change_item_id_2 = reader.ReadInt32();
	}

	/// <summary>
	/// Numbers are column positions given to tryParse; the localized name and description pass -1
	/// with an index array instead of a single position.
	/// </summary>
	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", -1, new int[] { -1, 2, 3 });
		tryParse(columns, ref description, "description", -1, new int[] { -1, 4, 5 });
		tryParse(columns, ref ability_id_1, "ability_id_1", 6);
		tryParse(columns, ref cooltime_1, "cooltime_1", 7);
		tryParse(columns, ref ability_id_2, "ability_id_2", 8);
		tryParse(columns, ref cooltime_2, "cooltime_2", 9);
		tryParse(columns, ref ability_id_3, "ability_id_3", 10);
		tryParse(columns, ref cooltime_3, "cooltime_3", 11);
		tryParse(columns, ref init_count, "init_count", 12);
		tryParse(columns, ref max_count, "max_count", 13);
		tryParse(columns, ref change_item_id_1, "change_item_id_1", 14);
		tryParse(columns, ref change_item_id_2, "change_item_id_2", 15);
	}
}
