/*
 * Describes a home-screen banner shown during a time window. The start and end times are stored
 * and serialized as text, and AfterSetup parses them into DateTime fields that IsValid compares
 * against GameManager.ServerTime. Serialize and Deserialize(BinaryReader) keep the same field
 * order. AfterSetup must run after any load before IsValid gives meaningful answers.
 */
using System;

[Serializable]
internal sealed class HomeBannerData : DatabaseData
{
	// 各フィールドはこっちに作るだけで解析してくれます.
	// 同名のものがなければエラーが出ます.

	internal int id;

	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string description;

	internal string image_name;
	internal string jump_target;
	internal string start_at;
	internal string end_at;
	/// <summary>
	/// Filled only by AfterSetup from start_at, and never serialized.
	/// </summary>
	[NonSerialized]
	internal DateTime startAt;
	[NonSerialized]
	internal DateTime endAt;
	internal int order;	// 並び順

	internal HomeBannerData() { }
	private HomeBannerData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// The string must match yyyy/MM/dd HH:mm:ss exactly under invariant culture, or ParseExact
		// throws and setup aborts. AssumeUniversal with AdjustToUniversal reads it as UTC and
		// returns a Utc-kind value.
		this.startAt = DateTime.ParseExact(this.start_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
		this.endAt = DateTime.ParseExact(this.end_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		// Equal start and end are accepted, giving a window of a single instant; only a start
		// after the end is rejected.
		if (this.startAt > this.endAt) { throw new Exception("指定の前後関係がおかしい. start_at=[" + this.startAt + "] end_at=[" + this.endAt + "]. id=" + this.id + " name=[" + this.name + "]"); }
	}

	/// <summary>
	/// True only while ServerTime lies between startAt and endAt, inclusive at both ends. Before
	/// AfterSetup both bounds are DateTime.MinValue, so any later time returns false.
	/// </summary>
	internal bool IsValid
	{
		get
		{
			var t = GameManager.ServerTime;
			if (t < this.startAt || this.endAt < t) { return false; }
			return true;
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		// Only the string forms of the dates are written, because startAt and endAt are rebuilt by
		// AfterSetup; the order must match Deserialize(BinaryReader).
		writer.Write(this.id);
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.description);
		writeStringWithNull(writer, this.image_name);
		writeStringWithNull(writer, this.jump_target);
		writeStringWithNull(writer, this.start_at);
		writeStringWithNull(writer, this.end_at);
		writer.Write(this.order);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(HomeBannerData) == baseClassType) { baseClassType = null; }
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		this.id = reader.ReadInt32();
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
		this.image_name = readStringWithNull(reader);
		this.jump_target = readStringWithNull(reader);
		this.start_at = readStringWithNull(reader);
		this.end_at = readStringWithNull(reader);
		this.order = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		// The two LocalizationField fields are the only ones given an index array instead of a
		// single number.
		this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
		this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 4, 5 });
		this.tryParse(columns, ref this.image_name, "image_name", 6);
		this.tryParse(columns, ref this.jump_target, "jump_target", 7);
		this.tryParse(columns, ref this.start_at, "start_at", 8);
		this.tryParse(columns, ref this.end_at, "end_at", 9);
		this.tryParse(columns, ref this.order, "order", 10);
	}
}
