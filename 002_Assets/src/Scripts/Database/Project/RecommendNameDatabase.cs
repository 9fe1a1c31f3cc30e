/*
 * Holds suggested names, each tagged with a Sex value, and builds per-sex name lists from the
 * loaded table. A record is loaded from binary (sex as Int32, then name) or from CSV. The table's
 * AfterSetup builds the list for each sex value from FIRST_INDEX up to 2, so loading fails with an
 * exception when any of them has no names.
 */
using System.Collections.Generic;

/// <summary>推奨名前データ</summary>
[System.Serializable]
internal sealed class RecommendNameData : DatabaseData
{
	internal Sex sex;

	[LocalizationField]
	internal string name;

	internal RecommendNameData()
	{
	}

	RecommendNameData(System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// An empty or null name is only logged; the record stays in the table.
		if (string.IsNullOrEmpty(this.name))
			Debug.LogError("名前データが空か見つかりません");
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		writer.Write((int)System.Convert.ChangeType(this.sex, typeof(int)));
		writeStringWithNull(writer, this.name);
	}

	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
			&& typeof(RecommendNameData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		this.sex = (Sex)reader.ReadInt32();
		this.name = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		int temp32 = 0;

		// Column 1 is parsed as an integer and cast to Sex, so a number outside the enum's
		// declared values is kept as it is.
		tryParse(columns, ref temp32, "tempInt32", 1);
		this.sex = (Sex)temp32;
		tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
	}
}

/// <summary>推奨名前データベース</summary>
internal sealed class RecommendNameDatabase : Database<RecommendNameDatabase, RecommendNameData>
{
	internal RecommendNameDatabase() : base("recommend_names", 1, null)
	{
	}

	/// <summary>全てのデータをセットアップした直後に呼ばれる処理</summary>
	public override void AfterSetup()
	{
		// The built lists are discarded. The loop runs MakeList for each Sex value from
		// FIRST_INDEX to 2 so that its exception fires when a sex has no names.
		for (int i = GlobalDefinition.FIRST_INDEX; i < 3; ++i)
			MakeList((Sex)i);
	}

	/// <summary>性別で絞り込んだリストを作る</summary>
	internal static List<string> MakeList(Sex sex)
	{
		// Builds a new list on every call, in AllData order. Example: records with sex 1 "A", sex
		// 2 "B" and sex 1 "C" give "A", "C" for sex 1.
		var listRecom = new List<string>();
		foreach (var data in AllData)
		{
			if (data.sex == sex)
				listRecom.Add(data.name);
		}
		if (listRecom.Count <= 0)
			throw new System.Exception("not found sex=" + sex);
		return listRecom;
	}

	/// <summary>バイナリから生成</summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new RecommendNameData();
		data.Deserialize(reader);
		return data;
	}
}
