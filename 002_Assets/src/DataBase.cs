/*
 * Defines six kinds of table rows and, for each, a database class that builds rows from a binary
 * stream. The kinds are guild point windows, guild policies, guild titles, history chapters,
 * history entries and icon entries. Each row loads either from a list of text columns through
 * Deserialize(List<string>) or from binary through Create and Deserialize(BinaryReader). Serialize
 * writes the fields in the same order those readers expect. AfterSetup then resolves linked rows
 * and parses the stored date strings into non-serialized DateTime fields. The static queries
 * compare those cached values with GameManager.ServerTime, so the queries depend on AfterSetup
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// A row tying an item to up to four date windows, with two integer amounts stored alongside. The
/// string bounds are the stored form, and AfterSetup fills the nullable DateTime fields below from
/// them.
/// </summary>
[System.Serializable]
internal sealed class GuildPointData : DatabaseData
{
	internal int id;

	internal int item_id;

	internal int guild_point;

	internal int guild_money;

	/// <summary>
	/// Window bounds are text in yyyy/MM/dd HH:mm:ss form, and a null or empty string means the
	/// bound is absent. Pairs 2 to 4 follow the same rules as pair 1.
	/// </summary>
	internal string start_1_at;

	internal string end_1_at;

	internal string start_2_at;

	internal string end_2_at;

	internal string start_3_at;

	internal string end_3_at;

	internal string start_4_at;

	internal string end_4_at;

	/// <summary>
	/// Resolved from item_id in AfterSetup. It is not serialized, so a freshly loaded row has it
	/// only after AfterSetup runs.
	/// </summary>
	[NonSerialized]
	internal ItemData itemData;

	/// <summary>
	/// Parsed copies of the string bounds, left null when the matching string is null or empty.
	/// GuildPointDatabase.GetDataList reads only these, never the strings.
	/// </summary>
	[NonSerialized]
	internal DateTime? startAt1;

	[NonSerialized]
	internal DateTime? endAt1;

	[NonSerialized]
	internal DateTime? startAt2;

	[NonSerialized]
	internal DateTime? endAt2;

	[NonSerialized]
	internal DateTime? startAt3;

	[NonSerialized]
	internal DateTime? endAt3;

	[NonSerialized]
	internal DateTime? startAt4;

	[NonSerialized]
	internal DateTime? endAt4;

	internal GuildPointData()
	{
	}

	/// <summary>
	/// Serialization constructor for the runtime formatter; the field restore is delegated to
	/// SerializeUtility.Constructor.
	/// </summary>
	private GuildPointData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Resolves the item, parses the eight bounds and validates them. It throws on the first
	/// problem found, so a bad row stops setup with an exception that includes its id.
	/// </summary>
	public override void AfterSetup()
	{
		this.itemData = Database<ItemDatabase, ItemData>.Get(this.item_id);
		this.itemData.CheckInvalidADayLimit("item_id", this.id, string.Empty);
		string format = "yyyy/MM/dd HH:mm:ss";
		DateTimeFormatInfo invariantInfo = DateTimeFormatInfo.InvariantInfo;
		// AssumeLocal reads each string as local time and AdjustToUniversal converts it, so the
		// cached values are UTC. On a machine at UTC+9, a bound written as 12:00:00 is stored as
		// 03:00:00 of the same day.
		DateTimeStyles styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal;
		// ParseExact throws FormatException when a non-empty string does not match the format
		// exactly, for example when the seconds part is missing.
		if (!string.IsNullOrEmpty(this.start_1_at))
		{
			this.startAt1 = new DateTime?(DateTime.ParseExact(this.start_1_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.end_1_at))
		{
			this.endAt1 = new DateTime?(DateTime.ParseExact(this.end_1_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.start_2_at))
		{
			this.startAt2 = new DateTime?(DateTime.ParseExact(this.start_2_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.end_2_at))
		{
			this.endAt2 = new DateTime?(DateTime.ParseExact(this.end_2_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.start_3_at))
		{
			this.startAt3 = new DateTime?(DateTime.ParseExact(this.start_3_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.end_3_at))
		{
			this.endAt3 = new DateTime?(DateTime.ParseExact(this.end_3_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.start_4_at))
		{
			this.startAt4 = new DateTime?(DateTime.ParseExact(this.start_4_at, format, invariantInfo, styles));
		}
		if (!string.IsNullOrEmpty(this.end_4_at))
		{
			this.endAt4 = new DateTime?(DateTime.ParseExact(this.end_4_at, format, invariantInfo, styles));
		}
		// A row with all eight bounds missing is rejected here.
		if (this.startAt1 == null && this.endAt1 == null && this.startAt2 == null && this.endAt2 == null && this.startAt3 == null && this.endAt3 == null && this.startAt4 == null && this.endAt4 == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間が指定されていない. id=",
				this.id,
				"]"
			}));
		}
		// Each start must have its end and each end its start. Together with the check above, this
		// means every accepted row has at least one complete window.
		bool flag = this.startAt1 != null;
		if (flag != (this.endAt1 != null))
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間が指定されていない. start_1_at=[",
				this.startAt1,
				"] end_1_at=[",
				this.endAt1,
				"]. id=",
				this.id,
				"]"
			}));
		}
		bool flag2 = this.startAt2 != null;
		if (flag2 != (this.endAt2 != null))
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間が指定されていない. start_2_at=[",
				this.startAt2,
				"] end_2_at=[",
				this.endAt2,
				"]. id=",
				this.id,
				"]"
			}));
		}
		bool flag3 = this.startAt3 != null;
		if (flag3 != (this.endAt3 != null))
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間が指定されていない. start_3_at=[",
				this.startAt3,
				"] end_3_at=[",
				this.endAt3,
				"]. id=",
				this.id,
				"]"
			}));
		}
		bool flag4 = this.startAt4 != null;
		if (flag4 != (this.endAt4 != null))
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間が指定されていない. start_4_at=[",
				this.startAt4,
				"] end_4_at=[",
				this.endAt4,
				"]. id=",
				this.id,
				"]"
			}));
		}
		// A start equal to its end passes this check. Because GetDataList compares inclusively,
		// such a window matches that single instant.
		if (this.startAt1 != null && this.endAt1 != null && this.startAt1 > this.endAt1)
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間指定の前後関係がおかしい. start_1_at=[",
				this.startAt1,
				"] end_1_at=[",
				this.endAt1,
				"]. id=",
				this.id,
				"]"
			}));
		}
		if (this.startAt2 != null && this.endAt2 != null && this.startAt2 > this.endAt2)
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間指定の前後関係がおかしい. start_2_at=[",
				this.startAt2,
				"] end_2_at=[",
				this.endAt2,
				"]. id=",
				this.id,
				"]"
			}));
		}
		if (this.startAt3 != null && this.endAt3 != null && this.startAt3 > this.endAt3)
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間指定の前後関係がおかしい. start_3_at=[",
				this.startAt3,
				"] end_3_at=[",
				this.endAt3,
				"]. id=",
				this.id,
				"]"
			}));
		}
		if (this.startAt4 != null && this.endAt4 != null && this.startAt4 > this.endAt4)
		{
			throw new Exception(string.Concat(new object[]
			{
				"期間指定の前後関係がおかしい. start_4_at=[",
				this.startAt4,
				"] end_4_at=[",
				this.endAt4,
				"]. id=",
				this.id,
				"]"
			}));
		}
	}

	/// <summary>
	/// Writes this row's fields after the base part, in the exact order Deserialize(BinaryReader)
	/// reads them. Adding or reordering a field means changing both methods, or every later value
	/// in the stream is misread.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// When baseClassType names some other type, only the base part is written and this row's
		// fields are skipped. When it names this class, it is cleared, so the fields are written.
		GuildPointData.checkBaseClassType(ref baseClassType);
		// isDeclaredOnly skips the base part, leaving only the fields declared in this class.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write(this.item_id);
		writer.Write(this.guild_point);
		writer.Write(this.guild_money);
		// Strings go out through writeStringWithNull and come back through readStringWithNull, so
		// the two helpers must stay paired.
		base.writeStringWithNull(writer, this.start_1_at);
		base.writeStringWithNull(writer, this.end_1_at);
		base.writeStringWithNull(writer, this.start_2_at);
		base.writeStringWithNull(writer, this.end_2_at);
		base.writeStringWithNull(writer, this.start_3_at);
		base.writeStringWithNull(writer, this.end_3_at);
		base.writeStringWithNull(writer, this.start_4_at);
		base.writeStringWithNull(writer, this.end_4_at);
	}

	/// <summary>
	/// Turns a request naming exactly this class into null, the value that lets Serialize and
	/// Deserialize handle their own fields. Any other type is left unchanged.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(GuildPointData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	/// <summary>
	/// Mirrors Serialize: it applies the same base handling, then reads the fields in the order
	/// they were written. The DateTime caches are left untouched until AfterSetup.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		GuildPointData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.item_id = reader.ReadInt32();
		this.guild_point = reader.ReadInt32();
		this.guild_money = reader.ReadInt32();
		this.start_1_at = base.readStringWithNull(reader);
		this.end_1_at = base.readStringWithNull(reader);
		this.start_2_at = base.readStringWithNull(reader);
		this.end_2_at = base.readStringWithNull(reader);
		this.start_3_at = base.readStringWithNull(reader);
		this.end_3_at = base.readStringWithNull(reader);
		this.start_4_at = base.readStringWithNull(reader);
		this.end_4_at = base.readStringWithNull(reader);
	}

	/// <summary>
	/// Fills the fields from one parsed text row by column position; column index 3 is not read for
	/// this type. The date strings are kept raw here and parsed later in AfterSetup.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1, null);
		this.tryParse(columns, ref this.item_id, "item_id", 2, null);
		this.tryParse(columns, ref this.guild_point, "guild_point", 4, null);
		this.tryParse(columns, ref this.guild_money, "guild_money", 5, null);
		this.tryParse(columns, ref this.start_1_at, "start_1_at", 6, null);
		this.tryParse(columns, ref this.end_1_at, "end_1_at", 7, null);
		this.tryParse(columns, ref this.start_2_at, "start_2_at", 8, null);
		this.tryParse(columns, ref this.end_2_at, "end_2_at", 9, null);
		this.tryParse(columns, ref this.start_3_at, "start_3_at", 10, null);
		this.tryParse(columns, ref this.end_3_at, "end_3_at", 11, null);
		this.tryParse(columns, ref this.start_4_at, "start_4_at", 12, null);
		this.tryParse(columns, ref this.end_4_at, "end_4_at", 13, null);
	}
}
/// <summary>
/// Table of GuildPointData rows, with queries that filter them against the server clock.
/// </summary>
internal sealed class GuildPointDatabase : Database<GuildPointDatabase, GuildPointData>
{
	internal GuildPointDatabase() : base("guild_points", 1)
	{
	}

	/// <summary>
	/// Returns a new list, in AllDataToArray order, of rows with at least one window that contains
	/// GameManager.ServerTime. Both ends count as inside: with window 1 running from 10:00 to
	/// 12:00, a server time of exactly 12:00 still matches. The list is empty when nothing matches.
	/// </summary>
	internal static List<GuildPointData> GetDataList()
	{
		List<GuildPointData> list = new List<GuildPointData>();
		DateTime serverTime = GameManager.ServerTime;
		GuildPointData[] allDataToArray = Database<GuildPointDatabase, GuildPointData>.AllDataToArray;
		for (int i = 0; i < allDataToArray.Length; i++)
		{
			GuildPointData guildPointData = allDataToArray[i];
			bool flag = false;
			// The else-if chain stops at the first matching window, since one match is enough to
			// include the row.
			if (guildPointData.startAt1 != null && guildPointData.endAt1 != null && guildPointData.startAt1.Value <= serverTime && serverTime <= guildPointData.endAt1.Value)
			{
				flag = true;
			}
			else if (guildPointData.startAt2 != null && guildPointData.endAt2 != null && guildPointData.startAt2.Value <= serverTime && serverTime <= guildPointData.endAt2.Value)
			{
				flag = true;
			}
			else if (guildPointData.startAt3 != null && guildPointData.endAt3 != null && guildPointData.startAt3.Value <= serverTime && serverTime <= guildPointData.endAt3.Value)
			{
				flag = true;
			}
			else if (guildPointData.startAt4 != null && guildPointData.endAt4 != null && guildPointData.startAt4.Value <= serverTime && serverTime <= guildPointData.endAt4.Value)
			{
				flag = true;
			}
			if (flag)
			{
				list.Add(guildPointData);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the first active row whose item_id equals SystemItemDatabase.ID_GILL, or null when
	/// no such row is active. It rebuilds the whole active list on every call.
	/// </summary>
	internal static GuildPointData GetDataGill()
	{
		GuildPointData result = null;
		List<GuildPointData> dataList = GuildPointDatabase.GetDataList();
		foreach (GuildPointData guildPointData in dataList)
		{
			if (guildPointData.item_id == SystemItemDatabase.ID_GILL)
			{
				result = guildPointData;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds an empty row and reads it, base part included, from the stream. AfterSetup is not
	/// called here.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader)
	{
		GuildPointData guildPointData = new GuildPointData();
		guildPointData.Deserialize(reader, false, null);
		return guildPointData;
	}
}
/// <summary>
/// A row holding an id and a localized name.
/// </summary>
[Serializable]
internal sealed class GuildPolicyData : DatabaseData
{
	internal int id;

	[LocalizationField]
	internal string name;

	internal GuildPolicyData()
	{
	}

	private GuildPolicyData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		GuildPolicyData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		base.writeStringWithNull(writer, this.name);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(GuildPolicyData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	/// <summary>
	/// Reads the id and then the name, the same order Serialize writes them.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		GuildPolicyData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.name = base.readStringWithNull(reader);
	}

	/// <summary>
	/// The id comes from column 1. The localized name passes -1 and an index array instead of a
	/// single column, as every localized field in this document does.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.name, "name", -1, new int[]
		{
			-1,
			2,
			3
		});
	}
}
internal sealed class GuildPolicyDatabase : Database<GuildPolicyDatabase, GuildPolicyData>
{
	internal GuildPolicyDatabase() : base("guild_policies", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		GuildPolicyData guildPolicyData = new GuildPolicyData();
		guildPolicyData.Deserialize(reader, false, null);
		return guildPolicyData;
	}
}
/// <summary>
/// Same layout, serialization and column positions as GuildPolicyData: an id and a localized name.
/// </summary>
[Serializable]
internal sealed class GuildTitleData : DatabaseData
{
	internal int id;

	[LocalizationField]
	internal string name;

	internal GuildTitleData()
	{
	}

	private GuildTitleData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		GuildTitleData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		base.writeStringWithNull(writer, this.name);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(GuildTitleData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		GuildTitleData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.name = base.readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.name, "name", -1, new int[]
		{
			-1,
			2,
			3
		});
	}
}
internal sealed class GuildTitleDatabase : Database<GuildTitleDatabase, GuildTitleData>
{
	internal GuildTitleDatabase() : base("guild_titles", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		GuildTitleData guildTitleData = new GuildTitleData();
		guildTitleData.Deserialize(reader, false, null);
		return guildTitleData;
	}
}
/// <summary>
/// A chapter row holding an id, a chapter number and two localized names. The binary order is id,
/// number, name, then title name.
/// </summary>
[Serializable]
internal sealed class HistoryChapterData : DatabaseData
{
	internal int id;

	internal int chapter_number;

	[LocalizationField]
	internal string chapter_name;

	[LocalizationField]
	internal string chapter_title_name;

	internal HistoryChapterData()
	{
	}

	private HistoryChapterData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HistoryChapterData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write(this.chapter_number);
		base.writeStringWithNull(writer, this.chapter_name);
		base.writeStringWithNull(writer, this.chapter_title_name);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(HistoryChapterData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HistoryChapterData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.chapter_number = reader.ReadInt32();
		this.chapter_name = base.readStringWithNull(reader);
		this.chapter_title_name = base.readStringWithNull(reader);
	}

	/// <summary>
	/// Columns 1 and 2 hold the integers. The two localized names take separate index arrays, one
	/// ending in 3 and 4 and the other in 5 and 6.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1, null);
		this.tryParse(columns, ref this.chapter_number, "chapter_number", 2, null);
		base.tryParse(columns, ref this.chapter_name, "chapter_name", -1, new int[]
		{
			-1,
			3,
			4
		});
		base.tryParse(columns, ref this.chapter_title_name, "chapter_title_name", -1, new int[]
		{
			-1,
			5,
			6
		});
	}
}
internal sealed class HistoryChapterDatabase : Database<HistoryChapterDatabase, HistoryChapterData>
{
	internal HistoryChapterDatabase() : base("history_chapter", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		HistoryChapterData historyChapterData = new HistoryChapterData();
		historyChapterData.Deserialize(reader, false, null);
		return historyChapterData;
	}
}
/// <summary>
/// A history entry linked to a chapter number, an optional event, an episode and a tutorial type.
/// IsUnlocked compares its episode with the user's progress.
/// </summary>
[Serializable]
internal sealed class HistoryData : DatabaseData
{
	internal int id;

	internal int chapter_number;

	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string chaptername;

	/// <summary>
	/// A value of GlobalDefinition.INVALID_ID means no linked event, and eventData is then left
	/// null.
	/// </summary>
	internal long event_id;

	internal int episode_id;

	internal HistoryTutorialType tutorial_id;

	[NonSerialized]
	internal EventData eventData;

	internal HistoryData()
	{
	}

	private HistoryData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// The event lookup is skipped for INVALID_ID, so only rows that name an event resolve
		// eventData.
		if (this.event_id != GlobalDefinition.INVALID_ID)
		{
			this.eventData = Database<EventDatabase, EventData>.Get(this.event_id);
		}
		Database<EpisodeDatabase, EpisodeData>.Get(this.episode_id);
	}

	/// <summary>
	/// True once the user's episode_id is at or past this entry's episode_id, read fresh from
	/// GameManager.UserData on every call. With the user at episode 12, entries for episode 12 and
	/// earlier are unlocked, and 13 is not.
	/// </summary>
	internal bool IsUnlocked
	{
		get
		{
			return GameManager.UserData.ReferenceValue.episode_id >= this.episode_id;
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HistoryData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write(this.chapter_number);
		base.writeStringWithNull(writer, this.name);
		base.writeStringWithNull(writer, this.chaptername);
		writer.Write(this.event_id);
		writer.Write(this.episode_id);
		// The enum is written as a 32-bit int through Convert.ChangeType and read back with a
		// plain cast, so only its integer value is stored.
		writer.Write((int)Convert.ChangeType(this.tutorial_id, typeof(int)));
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(HistoryData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HistoryData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.chapter_number = reader.ReadInt32();
		this.name = base.readStringWithNull(reader);
		this.chaptername = base.readStringWithNull(reader);
		this.event_id = reader.ReadInt64();
		this.episode_id = reader.ReadInt32();
		this.tutorial_id = (HistoryTutorialType)reader.ReadInt32();
	}

	/// <summary>
	/// The tutorial type is read into a temporary int from column 9 and then cast. An integer with
	/// no named HistoryTutorialType member still loads without error.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		int num = 0;
		this.tryParse(columns, ref this.id, "id", 1, null);
		this.tryParse(columns, ref this.chapter_number, "chapter_number", 2, null);
		base.tryParse(columns, ref this.name, "name", -1, new int[]
		{
			-1,
			3,
			4
		});
		base.tryParse(columns, ref this.chaptername, "chaptername", -1, new int[]
		{
			-1,
			5,
			6
		});
		this.tryParse(columns, ref this.event_id, "event_id", 7, null);
		this.tryParse(columns, ref this.episode_id, "episode_id", 8, null);
		this.tryParse(columns, ref num, "tempInt32", 9, null);
		this.tutorial_id = (HistoryTutorialType)num;
	}
}
internal sealed class HistoryDatabase : Database<HistoryDatabase, HistoryData>
{
	internal HistoryDatabase() : base("histories", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		HistoryData historyData = new HistoryData();
		historyData.Deserialize(reader, false, null);
		return historyData;
	}
}
/// <summary>
/// An icon entry with a category, a content id checked at setup, a linked event or quest id, an
/// optional time range, and navigation and NPC values.
/// </summary>
[Serializable]
internal sealed class HomeIconData : DatabaseData
{
	internal int id;

	/// <summary>
	/// Defaults to Event before any load replaces it.
	/// </summary>
	internal HomeIconCategory category = HomeIconCategory.Event;

	internal string condition_content_id;

	internal long event_quest_id;

	/// <summary>
	/// Empty by default, which AfterSetup treats as no bound.
	/// </summary>
	internal string start_at = string.Empty;

	internal string end_at = string.Empty;

	[LocalizationField]
	internal string description;

	internal int navigation_id;

	internal int npc_id;

	internal int navigation_voice;

	[LocalizationField]
	internal string navigation_text;

	/// <summary>
	/// Set by AfterSetup. When a flag is false, its DateTime stays at default(DateTime), which
	/// GetInTimeLimited treats as the earliest possible start.
	/// </summary>
	[NonSerialized]
	internal bool enableStartAt;

	[NonSerialized]
	internal DateTime startAt;

	[NonSerialized]
	internal bool enableEndAt;

	[NonSerialized]
	internal DateTime endAt;

	internal HomeIconData()
	{
	}

	private HomeIconData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Parses the optional bounds with the same format and UTC conversion as GuildPointData. It
	/// then passes the content id, column name, row id and description to
	/// RequirementCommonData.CheckContentId.
	/// </summary>
	public override void AfterSetup()
	{
		string format = "yyyy/MM/dd HH:mm:ss";
		DateTimeFormatInfo invariantInfo = DateTimeFormatInfo.InvariantInfo;
		DateTimeStyles styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal;
		this.enableStartAt = !string.IsNullOrEmpty(this.start_at);
		if (this.enableStartAt)
		{
			this.startAt = DateTime.ParseExact(this.start_at, format, invariantInfo, styles);
		}
		this.enableEndAt = !string.IsNullOrEmpty(this.end_at);
		if (this.enableEndAt)
		{
			this.endAt = DateTime.ParseExact(this.end_at, format, invariantInfo, styles);
		}
		RequirementCommonData.CheckContentId(false, this.condition_content_id, "content_id", this.id, this.description);
	}

	internal int RequirementNpcId
	{
		get
		{
			// An unset event_quest_id skips every lookup and returns INVALID_ID.
			if (this.event_quest_id != GlobalDefinition.INVALID_ID)
			{
				// For Event, the first normal-event requirement with a matching event_id supplies
				// the NPC. If none matches, the result is INVALID_ID, because the quest searches
				// below are not tried.
				if (this.category == HomeIconCategory.Event)
				{
					RequirementNormalEventData[] allDataToArray = Database<RequirementNormalEventDatabase, RequirementNormalEventData>.AllDataToArray;
					foreach (RequirementNormalEventData requirementNormalEventData in allDataToArray)
					{
						if (requirementNormalEventData.event_id == this.event_quest_id)
						{
							return requirementNormalEventData.npc_id;
						}
					}
				}
				else
				{
					// Every other category first looks for a quest-event requirement whose
					// condition_target_quest_id matches.
					RequirementQuestEventData[] allDataToArray2 = Database<RequirementQuestEventDatabase, RequirementQuestEventData>.AllDataToArray;
					foreach (RequirementQuestEventData requirementQuestEventData in allDataToArray2)
					{
						if (requirementQuestEventData.condition_target_quest_id == this.event_quest_id)
						{
							return requirementQuestEventData.npc_id;
						}
					}
					// Failing that, the quest is searched for in the issue list for
					// LIST_QUEST_GROUP_ID. If its status reports CanAccept, the fixed
					// LIST_QUEST_NPC_ID is returned; a quest that is found but cannot be accepted
					// falls through to INVALID_ID.
					QuestData[] array = QuestManager.MakeIssueList(QuestJournalContentSubList.LIST_QUEST_GROUP_ID);
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j].id == this.event_quest_id)
						{
							QuestStatusData listItemAtType = GameManager.QuestStatuses.GetListItemAtType(array[j].id);
							if (listItemAtType.CanAccept)
							{
								return QuestJournalContentSubList.LIST_QUEST_NPC_ID;
							}
						}
					}
				}
			}
			return GlobalDefinition.INVALID_ID;
		}
	}

	/// <summary>
	/// The category is stored as an int, and the field order must match Deserialize(BinaryReader).
	/// The date caches are not written, so AfterSetup has to run after every load.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HomeIconData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write((int)Convert.ChangeType(this.category, typeof(int)));
		base.writeStringWithNull(writer, this.condition_content_id);
		writer.Write(this.event_quest_id);
		base.writeStringWithNull(writer, this.start_at);
		base.writeStringWithNull(writer, this.end_at);
		base.writeStringWithNull(writer, this.description);
		writer.Write(this.navigation_id);
		writer.Write(this.npc_id);
		writer.Write(this.navigation_voice);
		base.writeStringWithNull(writer, this.navigation_text);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(HomeIconData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		HomeIconData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.category = (HomeIconCategory)reader.ReadInt32();
		this.condition_content_id = base.readStringWithNull(reader);
		this.event_quest_id = reader.ReadInt64();
		this.start_at = base.readStringWithNull(reader);
		this.end_at = base.readStringWithNull(reader);
		this.description = base.readStringWithNull(reader);
		this.navigation_id = reader.ReadInt32();
		this.npc_id = reader.ReadInt32();
		this.navigation_voice = reader.ReadInt32();
		this.navigation_text = base.readStringWithNull(reader);
	}

	/// <summary>
	/// The category comes from column 2 through a temporary int and a cast. The dates stay as raw
	/// strings until AfterSetup.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		int num = 0;
		this.tryParse(columns, ref this.id, "id", 1, null);
		this.tryParse(columns, ref num, "tempInt32", 2, null);
		this.category = (HomeIconCategory)num;
		this.tryParse(columns, ref this.condition_content_id, "condition_content_id", 3, null);
		this.tryParse(columns, ref this.event_quest_id, "event_quest_id", 4, null);
		this.tryParse(columns, ref this.start_at, "start_at", 5, null);
		this.tryParse(columns, ref this.end_at, "end_at", 6, null);
		base.tryParse(columns, ref this.description, "description", -1, new int[]
		{
			-1,
			7,
			8
		});
		this.tryParse(columns, ref this.navigation_id, "navigation_id", 9, null);
		this.tryParse(columns, ref this.npc_id, "npc_id", 10, null);
		this.tryParse(columns, ref this.navigation_voice, "navigation_voice", 11, null);
		base.tryParse(columns, ref this.navigation_text, "navigation_text", -1, new int[]
		{
			-1,
			12,
			13
		});
	}
}
internal sealed class HomeIconDatabase : Database<HomeIconDatabase, HomeIconData>
{
	internal HomeIconDatabase() : base("homeicon", 1)
	{
	}

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Passes isExistCheck, so the search stops at the first qualifying row instead of scanning for
	/// the latest start.
	/// </summary>
	public static bool IsInTimeLimitedData(HomeIconCategory category)
	{
		HomeIconData inTimeLimited = HomeIconDatabase.GetInTimeLimited(category, true);
		return !(inTimeLimited == null);
	}

	/// <summary>
	/// Returns the condition_content_id of the qualifying row with the latest start, or null when
	/// no row of that category qualifies.
	/// </summary>
	public static string IsInTimeLimitedContent(HomeIconCategory category)
	{
		HomeIconData inTimeLimited = HomeIconDatabase.GetInTimeLimited(category, false);
		return (inTimeLimited == null) ? null : inTimeLimited.condition_content_id;
	}

	/// <summary>
	/// Scans every icon row and keeps one of the requested category that is active now and whose
	/// linked quest or event is still open. It prefers the latest startAt, and because the
	/// comparison is &lt;=, ties go to the later row in the array.
	/// </summary>
	public static HomeIconData GetInTimeLimited(HomeIconCategory category, bool isExistCheck = false)
	{
		HomeIconData[] allDataToArray = Database<HomeIconDatabase, HomeIconData>.AllDataToArray;
		HomeIconData result = null;
		// Tracks the latest start seen so far, beginning at tick 0. That value equals
		// DateTime.MinValue, which is also the startAt of rows without a start. Once a dated row
		// is chosen, undated rows no longer qualify.
		DateTime d = new DateTime(0L);
		DateTime serverTime = GameManager.ServerTime;
		if (allDataToArray != null)
		{
			foreach (HomeIconData homeIconData in allDataToArray)
			{
				// The end bound is cut short by HOME_POLLING_TIME seconds: with a value of 60 and
				// an end of 12:00:00, the row stops qualifying at 11:59:00. Quest and
				// ImportantQuest rows need an acceptable quest status, Event and ImportantEvent
				// rows need an uncleared event status, and other categories skip those checks. The
				// status lookups are evaluated before the category comparison, so they also run
				// for rows of other categories.
				if ((!homeIconData.enableStartAt || serverTime >= homeIconData.startAt) && (!homeIconData.enableEndAt || serverTime < homeIconData.endAt.AddSeconds((double)(-(double)Database<GameConstantDatabase, GameConstantData>.Get("HOME_POLLING_TIME").IntValue))) && (homeIconData.category != HomeIconCategory.Quest || GameManager.QuestStatuses.GetListItemAtType(homeIconData.event_quest_id).CanAccept) && (homeIconData.category != HomeIconCategory.Event || !GameManager.EventStatuses.GetListItemAtType(homeIconData.event_quest_id).IsCleared) && (homeIconData.category != HomeIconCategory.ImportantQuest || GameManager.QuestStatuses.GetListItemAtType(homeIconData.event_quest_id).CanAccept) && (homeIconData.category != HomeIconCategory.ImportantEvent || !GameManager.EventStatuses.GetListItemAtType(homeIconData.event_quest_id).IsCleared) && homeIconData.category == category && d <= homeIconData.startAt)
				{
					d = homeIconData.startAt;
					result = homeIconData;
					// With isExistCheck, the first qualifying row is returned at once, and it need
					// not be the one with the latest start.
					if (isExistCheck)
					{
						return result;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Reads a row from the binary stream. Its date caches stay unset until AfterSetup runs.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader)
	{
		HomeIconData homeIconData = new HomeIconData();
		homeIconData.Deserialize(reader, false, null);
		return homeIconData;
	}
}
