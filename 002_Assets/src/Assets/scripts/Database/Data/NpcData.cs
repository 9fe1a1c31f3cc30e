/*
 * Holds one NPC record of NpcDatabase, checks its voice references, and builds the path of its
 * model prefab. A record is filled either from a table row through Deserialize(List<string>) or
 * from a binary stream through Deserialize(BinaryReader). Serialize writes the same fields in the
 * order that the binary reader expects. AfterSetup checks the filled record and throws if the
 * lookup key is empty or if any voice key it names cannot be found through NpcVoiceDatabase. The
 * five groups of three expression voice keys feed paired Has and Get methods, which pick one
 * non-empty key at random for each expression.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
internal sealed class NpcData : DatabaseData
{
	/// <summary>
	/// Numeric identifier that appears in every error message of this class; it is the first of
	/// this class's own fields in the binary layout, written after the base fields.
	/// </summary>
	internal int id;
	/// <summary>
	/// Lookup key: NpcDatabase indexes records by it and throws on a duplicate, and AfterSetup
	/// throws when it is null or empty.
	/// </summary>
	internal string key_name;

	/// <summary>
	/// The four fields marked LocalizationField are read from a table row with -1 and an index
	/// array instead of one column index; see Deserialize(List&lt;string&gt;).
	/// </summary>
	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string name_short;

	[LocalizationField]
	internal string description;

	[LocalizationField]
	internal string description_short;

	internal int birth_year;
	internal int birth_month;
	internal int birth_day;
	internal int age;
	/// <summary>
	/// The enum and Bool fields from here on are stored as 32-bit integers in both the table and
	/// the binary stream, so their underlying numeric values must stay stable for stored data to
	/// load correctly.
	/// </summary>
	internal Sex sex;
	internal NpcWeaponCategory weapon_category;
	internal int height;
	internal SchoolClass class_id;
	internal string icon;
	internal Bool exist_t_icon;
	/// <summary>
	/// Relative name under NpcDatabase.RESOURCE_MODEL_ROOT from which the model prefab path is
	/// built.
	/// </summary>
	internal string model_id;
	internal Bool list_flag;
	/// <summary>
	/// Expression voice keys, three per group: in the Has and Get methods below, group a goes with
	/// Normal, b with Smile, c with Laugth, d with Sad and e with Anger. Any slot may be empty, but
	/// a non-empty key must resolve through NpcVoiceDatabase or AfterSetup throws.
	/// </summary>
	internal string expression_voice_a_1;
	internal string expression_voice_a_2;
	internal string expression_voice_a_3;
	internal string expression_voice_b_1;
	internal string expression_voice_b_2;
	internal string expression_voice_b_3;
	internal string expression_voice_c_1;
	internal string expression_voice_c_2;
	internal string expression_voice_c_3;
	internal string expression_voice_d_1;
	internal string expression_voice_d_2;
	internal string expression_voice_d_3;
	internal string expression_voice_e_1;
	internal string expression_voice_e_2;
	internal string expression_voice_e_3;

	/// <summary>
	/// Parameterless constructor that NpcDatabase.Create uses before reading the fields from a
	/// binary stream.
	/// </summary>
	internal NpcData()
	{
	}

	/// <summary>
	/// Constructor with the SerializationInfo signature used by .NET runtime serialization; it
	/// hands all field restoring to SerializeUtility.Constructor.
	/// </summary>
	private NpcData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Validates the record: the base checks run first, then the key check, then the fifteen voice
	/// keys in group order a to e. Each voice test calls IsNullOrEmpty first and short-circuits, so
	/// NpcVoiceDatabase is queried only for keys that are set. A set key whose lookup returns null
	/// throws with the field name, id and name, which means the voice data has to be resolvable
	/// whenever this runs.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		// キー名の存在チェック
		if (string.IsNullOrEmpty(key_name))
		{
			// Thrown before any voice is looked at; a null key and an empty key both end up here.
			throw new Exception("呼び出しキーが未設定. id=" + id + " name=[" + name + "]");
		}

		// ボイスの存在チェック
		if (!string.IsNullOrEmpty(expression_voice_a_1) && NpcVoiceDatabase.GetFromKey(expression_voice_a_1) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_a_1=" + expression_voice_a_1 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_a_2) && NpcVoiceDatabase.GetFromKey(expression_voice_a_2) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_a_2=" + expression_voice_a_2 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_a_3) && NpcVoiceDatabase.GetFromKey(expression_voice_a_3) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_a_3=" + expression_voice_a_3 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_b_1) && NpcVoiceDatabase.GetFromKey(expression_voice_b_1) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_b_1=" + expression_voice_b_1 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_b_2) && NpcVoiceDatabase.GetFromKey(expression_voice_b_2) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_b_2=" + expression_voice_b_2 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_b_3) && NpcVoiceDatabase.GetFromKey(expression_voice_b_3) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_b_3=" + expression_voice_b_3 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_c_1) && NpcVoiceDatabase.GetFromKey(expression_voice_c_1) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_c_1=" + expression_voice_c_1 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_c_2) && NpcVoiceDatabase.GetFromKey(expression_voice_c_2) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_c_2=" + expression_voice_c_2 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_c_3) && NpcVoiceDatabase.GetFromKey(expression_voice_c_3) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_c_3=" + expression_voice_c_3 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_d_1) && NpcVoiceDatabase.GetFromKey(expression_voice_d_1) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_d_1=" + expression_voice_d_1 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_d_2) && NpcVoiceDatabase.GetFromKey(expression_voice_d_2) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_d_2=" + expression_voice_d_2 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_d_3) && NpcVoiceDatabase.GetFromKey(expression_voice_d_3) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_d_3=" + expression_voice_d_3 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_e_1) && NpcVoiceDatabase.GetFromKey(expression_voice_e_1) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_e_1=" + expression_voice_e_1 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_e_2) && NpcVoiceDatabase.GetFromKey(expression_voice_e_2) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_e_2=" + expression_voice_e_2 + "id=" + id + " name=[" + name + "]");
		}
		if (!string.IsNullOrEmpty(expression_voice_e_3) && NpcVoiceDatabase.GetFromKey(expression_voice_e_3) == null)
		{
			throw new Exception("指定されているボイスが存在しません. expression_voice_e_3=" + expression_voice_e_3 + "id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// Combines the model root with model_id; the overload below adds the content-type suffix.
	/// </summary>
	private string GetModelPrefabPath()
	{
		var contentPath = Utility.PathCombine(NpcDatabase.RESOURCE_MODEL_ROOT, model_id);
		return contentPath;
	}
	/// <summary>
	/// Appends the content type's name directly to the combined path with no separator, so it
	/// becomes part of the final file name rather than a folder. NpcDatabase's asynchronous loader
	/// builds its path through this same method.
	/// </summary>
	internal string GetModelPrefabPath(StandardContentType contentType)
	{
		return GetModelPrefabPath() + contentType.GetName();
	}

	/// <summary>
	/// Loads the prefab synchronously from Resources and instantiates it under parent; the as cast
	/// yields null when nothing is found at the path or when the asset is not a GameObject.
	/// </summary>
	internal GameObject InstantiateModel(StandardContentType contentType, GameObject parent)
	{
		var prefab = Resources.Load(GetModelPrefabPath(contentType)) as GameObject;
		return Utility.Instantiate(parent, prefab);
	}
	/// <summary>
	/// Same as the overload above, with a null parent.
	/// </summary>
	internal GameObject InstantiateModel(StandardContentType contentType)
	{
		return InstantiateModel(contentType, null);
	}

	/// <summary>
	/// True when at least one of the three group a keys is non-empty;
	/// GetExpressionRnadomeVoiceNormal relies on this so that it never builds an empty list.
	/// </summary>
	internal bool HasExpressionRnadomeVoiceNormal()
	{
		return !string.IsNullOrEmpty(expression_voice_a_1) || !string.IsNullOrEmpty(expression_voice_a_2) || !string.IsNullOrEmpty(expression_voice_a_3);
	}
	internal bool HasExpressionRnadomeVoiceSmile()
	{
		return !string.IsNullOrEmpty(expression_voice_b_1) || !string.IsNullOrEmpty(expression_voice_b_2) || !string.IsNullOrEmpty(expression_voice_b_3);
	}
	internal bool HasExpressionRnadomeVoiceLaugth()
	{
		return !string.IsNullOrEmpty(expression_voice_c_1) || !string.IsNullOrEmpty(expression_voice_c_2) || !string.IsNullOrEmpty(expression_voice_c_3);
	}
	internal bool HasExpressionRnadomeVoiceSad()
	{
		return !string.IsNullOrEmpty(expression_voice_d_1) || !string.IsNullOrEmpty(expression_voice_d_2) || !string.IsNullOrEmpty(expression_voice_d_3);
	}
	internal bool HasExpressionRnadomeVoiceAnger()
	{
		return !string.IsNullOrEmpty(expression_voice_e_1) || !string.IsNullOrEmpty(expression_voice_e_2) || !string.IsNullOrEmpty(expression_voice_e_3);
	}


	/// <summary>
	/// Picks one of the set group a keys at random, or returns null when none is set. Empty slots
	/// are left out, so every set key has an equal chance. For example, with a_1 empty and a_2 and
	/// a_3 set, the list holds two entries and each is returned about half the time.
	/// </summary>
	internal string GetExpressionRnadomeVoiceNormal()
	{
		if (HasExpressionRnadomeVoiceNormal())
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(expression_voice_a_1))
			{
				list.Add(expression_voice_a_1);
			}
			if (!string.IsNullOrEmpty(expression_voice_a_2))
			{
				list.Add(expression_voice_a_2);
			}
			if (!string.IsNullOrEmpty(expression_voice_a_3))
			{
				list.Add(expression_voice_a_3);
			}
			var count = list.Count;
			// The integer overload of Random.Range excludes its upper bound, so index runs from 0
			// to count - 1; count is at least 1 here because of the Has check above.
			var index = UnityEngine.Random.Range(0, count);
			return list[index];
		}

		return null;
	}
	/// <summary>
	/// Same selection as the Normal version, over the group b keys.
	/// </summary>
	internal string GetExpressionRnadomeVoiceSmile()
	{
		if (HasExpressionRnadomeVoiceSmile())
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(expression_voice_b_1))
			{
				list.Add(expression_voice_b_1);
			}
			if (!string.IsNullOrEmpty(expression_voice_b_2))
			{
				list.Add(expression_voice_b_2);
			}
			if (!string.IsNullOrEmpty(expression_voice_b_3))
			{
				list.Add(expression_voice_b_3);
			}
			var count = list.Count;
			var index = UnityEngine.Random.Range(0, count);
			return list[index];
		}

		return null;
	}
	/// <summary>
	/// Same selection as the Normal version, over the group c keys.
	/// </summary>
	internal string GetExpressionRnadomeVoiceLaugth()
	{
		if (HasExpressionRnadomeVoiceLaugth())
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(expression_voice_c_1))
			{
				list.Add(expression_voice_c_1);
			}
			if (!string.IsNullOrEmpty(expression_voice_c_2))
			{
				list.Add(expression_voice_c_2);
			}
			if (!string.IsNullOrEmpty(expression_voice_c_3))
			{
				list.Add(expression_voice_c_3);
			}
			var count = list.Count;
			var index = UnityEngine.Random.Range(0, count);
			return list[index];
		}

		return null;
	}
	/// <summary>
	/// Same selection as the Normal version, over the group d keys.
	/// </summary>
	internal string GetExpressionRnadomeVoiceSad()
	{
		if (HasExpressionRnadomeVoiceSad())
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(expression_voice_d_1))
			{
				list.Add(expression_voice_d_1);
			}
			if (!string.IsNullOrEmpty(expression_voice_d_2))
			{
				list.Add(expression_voice_d_2);
			}
			if (!string.IsNullOrEmpty(expression_voice_d_3))
			{
				list.Add(expression_voice_d_3);
			}
			var count = list.Count;
			var index = UnityEngine.Random.Range(0, count);
			return list[index];
		}

		return null;
	}
	/// <summary>
	/// Same selection as the Normal version, over the group e keys.
	/// </summary>
	internal string GetExpressionRnadomeVoiceAnger()
	{
		if (HasExpressionRnadomeVoiceAnger())
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(expression_voice_e_1))
			{
				list.Add(expression_voice_e_1);
			}
			if (!string.IsNullOrEmpty(expression_voice_e_2))
			{
				list.Add(expression_voice_e_2);
			}
			if (!string.IsNullOrEmpty(expression_voice_e_3))
			{
				list.Add(expression_voice_e_3);
			}
			var count = list.Count;
			var index = UnityEngine.Random.Range(0, count);
			return list[index];
		}

		return null;
	}

	/// <summary>
	/// Writes the record to a binary stream: the base fields go first unless isDeclaredOnly is set,
	/// then this class's own fields in a fixed order. Deserialize(BinaryReader) reads them back in
	/// the same order, so adding, removing or reordering a write here without the matching read
	/// shifts and corrupts every later field. When baseClassType names some other type, only the
	/// base call writes anything.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// If baseClassType names NpcData, it is cleared here, before the base call, so both the
		// base call and this method write in full.
		checkBaseClassType(ref baseClassType);

		// 派生先クラスのものを先に出力しないといけないのでここで.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// NOTICE:フィールド設定用の保存のみの処理とし、以下には書かない.
		if (baseClassType != null)
		{
			return;
		}

		// Strings are written with writeStringWithNull and read back with readStringWithNull, so
		// the two calls must stay paired field for field.
		writer.Write(id);
		writeStringWithNull(writer, key_name);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, name_short);
		writeStringWithNull(writer, description);
		writeStringWithNull(writer, description_short);
		writer.Write(birth_year);
		writer.Write(birth_month);
		writer.Write(birth_day);
		writer.Write(age);
		// Enum and Bool values are converted to int before writing, which gives each one a fixed
		// four-byte slot that Deserialize casts back.
		writer.Write((int)System.Convert.ChangeType(sex, typeof(int)));
		writer.Write((int)System.Convert.ChangeType(weapon_category, typeof(int)));
		writer.Write(height);
		writer.Write((int)System.Convert.ChangeType(class_id, typeof(int)));
		writeStringWithNull(writer, icon);
		writer.Write((int)System.Convert.ChangeType(exist_t_icon, typeof(int)));
		writeStringWithNull(writer, model_id);
		writer.Write((int)System.Convert.ChangeType(list_flag, typeof(int)));
		writeStringWithNull(writer, expression_voice_a_1);
		writeStringWithNull(writer, expression_voice_a_2);
		writeStringWithNull(writer, expression_voice_a_3);
		writeStringWithNull(writer, expression_voice_b_1);
		writeStringWithNull(writer, expression_voice_b_2);
		writeStringWithNull(writer, expression_voice_b_3);
		writeStringWithNull(writer, expression_voice_c_1);
		writeStringWithNull(writer, expression_voice_c_2);
		writeStringWithNull(writer, expression_voice_c_3);
		writeStringWithNull(writer, expression_voice_d_1);
		writeStringWithNull(writer, expression_voice_d_2);
		writeStringWithNull(writer, expression_voice_d_3);
		writeStringWithNull(writer, expression_voice_e_1);
		writeStringWithNull(writer, expression_voice_e_2);
		writeStringWithNull(writer, expression_voice_e_3);
	}

	/// <summary>
	/// Turns a baseClassType equal to NpcData into null, which means no restriction; any other
	/// non-null type is left unchanged and stops this class from writing or reading its own fields.
	/// </summary>
	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null
		 && typeof(NpcData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>
	/// Mirror of Serialize: it reads the base fields first unless isDeclaredOnly is set, then this
	/// class's fields in exactly the order that Serialize wrote them. Enum and Bool fields are cast
	/// straight from the stored int.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		// 派生先クラスのものを先に設定する必要があるのでここに配置.
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// NOTICE:フィールド設定用の保存のみの処理とし、以下には書かない.
		if (baseClassType != null)
		{
			return;
		}

		id = reader.ReadInt32();
		key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);
		name_short = readStringWithNull(reader);
		description = readStringWithNull(reader);
		description_short = readStringWithNull(reader);
		birth_year = reader.ReadInt32();
		birth_month = reader.ReadInt32();
		birth_day = reader.ReadInt32();
		age = reader.ReadInt32();
		sex = (Sex)reader.ReadInt32();
		weapon_category = (NpcWeaponCategory)reader.ReadInt32();
		height = reader.ReadInt32();
		class_id = (SchoolClass)reader.ReadInt32();
		icon = readStringWithNull(reader);
		exist_t_icon = (Bool)reader.ReadInt32();
		model_id = readStringWithNull(reader);
		list_flag = (Bool)reader.ReadInt32();
		expression_voice_a_1 = readStringWithNull(reader);
		expression_voice_a_2 = readStringWithNull(reader);
		expression_voice_a_3 = readStringWithNull(reader);
		expression_voice_b_1 = readStringWithNull(reader);
		expression_voice_b_2 = readStringWithNull(reader);
		expression_voice_b_3 = readStringWithNull(reader);
		expression_voice_c_1 = readStringWithNull(reader);
		expression_voice_c_2 = readStringWithNull(reader);
		expression_voice_c_3 = readStringWithNull(reader);
		expression_voice_d_1 = readStringWithNull(reader);
		expression_voice_d_2 = readStringWithNull(reader);
		expression_voice_d_3 = readStringWithNull(reader);
		expression_voice_e_1 = readStringWithNull(reader);
		expression_voice_e_2 = readStringWithNull(reader);
		expression_voice_e_3 = readStringWithNull(reader);
	}

	/// <summary>
	/// Fills the record from one table row, where each tryParse gives the field name and a column
	/// index. The column order differs from the field order; for example, the descriptions sit in
	/// columns 15 to 18, between class_id and icon. The indices, not the order of the calls, decide
	/// which column feeds which field.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		// Shared scratch value for the enum and Bool columns: each column is parsed into it and
		// cast into its field at once, before the next parse reuses it.
		int tempInt32 = 0;
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref key_name, "key_name", 2);
		tryParse(columns, ref name, "name", -1, new int[] { -1, 3, 4 });
		tryParse(columns, ref name_short, "name_short", -1, new int[] { -1, 5, 6 });
		tryParse(columns, ref description, "description", -1, new int[] { -1, 15, 16 });
		tryParse(columns, ref description_short, "description_short", -1, new int[] { -1, 17, 18 });
		tryParse(columns, ref birth_year, "birth_year", 7);
		tryParse(columns, ref birth_month, "birth_month", 8);
		tryParse(columns, ref birth_day, "birth_day", 9);
		tryParse(columns, ref age, "age", 10);
		tryParse(columns, ref tempInt32, "tempInt32", 11); sex = (Sex)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 12); weapon_category = (NpcWeaponCategory)tempInt32;
		tryParse(columns, ref height, "height", 13);
		tryParse(columns, ref tempInt32, "tempInt32", 14); class_id = (SchoolClass)tempInt32;
		tryParse(columns, ref icon, "icon", 19);
		tryParse(columns, ref tempInt32, "tempInt32", 20); exist_t_icon = (Bool)tempInt32;
		tryParse(columns, ref model_id, "model_id", 21);
		tryParse(columns, ref tempInt32, "tempInt32", 22); list_flag = (Bool)tempInt32;
		tryParse(columns, ref expression_voice_a_1, "expression_voice_a_1", 23);
		tryParse(columns, ref expression_voice_a_2, "expression_voice_a_2", 24);
		tryParse(columns, ref expression_voice_a_3, "expression_voice_a_3", 25);
		tryParse(columns, ref expression_voice_b_1, "expression_voice_b_1", 26);
		tryParse(columns, ref expression_voice_b_2, "expression_voice_b_2", 27);
		tryParse(columns, ref expression_voice_b_3, "expression_voice_b_3", 28);
		tryParse(columns, ref expression_voice_c_1, "expression_voice_c_1", 29);
		tryParse(columns, ref expression_voice_c_2, "expression_voice_c_2", 30);
		tryParse(columns, ref expression_voice_c_3, "expression_voice_c_3", 31);
		tryParse(columns, ref expression_voice_d_1, "expression_voice_d_1", 32);
		tryParse(columns, ref expression_voice_d_2, "expression_voice_d_2", 33);
		tryParse(columns, ref expression_voice_d_3, "expression_voice_d_3", 34);
		tryParse(columns, ref expression_voice_e_1, "expression_voice_e_1", 35);
		tryParse(columns, ref expression_voice_e_2, "expression_voice_e_2", 36);
		tryParse(columns, ref expression_voice_e_3, "expression_voice_e_3", 37);
	}
}
