/*
 * Describes one login-bonus campaign: a localized name and description, an optional time window
 * given as text, a banner icon name, and ten day slots that each pair an item id with a count.
 * Fields are filled either from a list of text columns or from a binary stream. Serialize writes
 * them in exactly the order the binary Deserialize reads them, so a field that is added or moved
 * must change in both methods and in the column mapping. AfterSetup reads the loaded fields and
 * parses the window into startAt and endAt. It then throws on the first rule a slot breaks, naming
 * the campaign id and name in the message.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
sealed class LoginBonusCampaignData : DatabaseData
{
	internal int id;
	[LocalizationField]
	internal string name;
	[LocalizationField]
	internal string description;
	/// <summary>
	/// AfterSetup reads this with the exact pattern yyyy/MM/dd HH:mm:ss. A null or empty value
	/// leaves startAt null, and any other text that does not match makes ParseExact throw.
	/// </summary>
	internal string start_at;
	internal string end_at;
	/// <summary>
	/// The ten id/count pairs are checked as slots 1 to 10. An id equal to
	/// GlobalDefinition.INVALID_ID marks the slot as empty, and its count must then not be above
	/// zero.
	/// </summary>
	internal int day_1_item_id;
	internal int day_1_item_cnt;
	internal int day_2_item_id;
	internal int day_2_item_cnt;
	internal int day_3_item_id;
	internal int day_3_item_cnt;
	internal int day_4_item_id;
	internal int day_4_item_cnt;
	internal int day_5_item_id;
	internal int day_5_item_cnt;
	internal int day_6_item_id;
	internal int day_6_item_cnt;
	internal int day_7_item_id;
	internal int day_7_item_cnt;
	internal int day_8_item_id;
	internal int day_8_item_cnt;
	internal int day_9_item_id;
	internal int day_9_item_cnt;
	internal int day_10_item_id;
	internal int day_10_item_cnt;
	/// <summary>
	/// Neither Serialize nor either Deserialize touches this; only AfterSetup sets it. It stays
	/// null until then, and afterwards too whenever start_at is null or empty.
	/// </summary>
	[NonSerialized]
	internal DateTime? startAt;
	[NonSerialized]
	internal DateTime? endAt;
	internal string banner_icon;

	internal LoginBonusCampaignData()
	{
	}

	/// <summary>
	/// Constructor with the runtime-serialization signature; all field setup is handed to
	/// SerializeUtility.Constructor.
	/// </summary>
	LoginBonusCampaignData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Invariant format info makes the date and time separators come out as slash and colon
		// whatever the device culture is, so the same text parses the same on every locale.
		var expectDateTimeFormat = "yyyy/MM/dd HH:mm:ss";
		var dateTimeFormatInfo = System.Globalization.DateTimeFormatInfo.InvariantInfo;
		// AssumeUniversal reads the text as UTC, and AdjustToUniversal keeps the result in UTC
		// with Kind Utc, so the device time zone does not shift the stored times.
		var styles = System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal;
		if(string.IsNullOrEmpty(this.start_at) == false)
		{
			this.startAt = DateTime.ParseExact(this.start_at, expectDateTimeFormat, dateTimeFormatInfo, styles);
		}

		if(string.IsNullOrEmpty(this.end_at) == false)
		{
			this.endAt = DateTime.ParseExact(this.end_at, expectDateTimeFormat, dateTimeFormatInfo, styles);
		}

		// The order check needs both ends; with only one end set nothing is compared. Equal start
		// and end pass, because only a start later than the end throws.
		if(this.startAt != null && this.endAt != null)
		{
			if(this.startAt > this.endAt)
			{
				throw new Exception(
					"指定の前後関係がおかしい. start_at=[" + this.startAt + "] end_at=[" + this.endAt + "]. id=" + this.id + " name=[" + this.name + "]");
			}
		}

		// idArray and cntArray are built in the same day order, so index i in both is day i+1. A
		// new day slot must be added to both arrays, the fields, both Deserialize methods and
		// Serialize.
		int[] idArray = new int[] {
			this.day_1_item_id,
			this.day_2_item_id,
			this.day_3_item_id,
			this.day_4_item_id,
			this.day_5_item_id,
			this.day_6_item_id,
			this.day_7_item_id,
			this.day_8_item_id,
			this.day_9_item_id,
			this.day_10_item_id
		};

		int[] cntArray = new int[] {
			this.day_1_item_cnt,
			this.day_2_item_cnt,
			this.day_3_item_cnt,
			this.day_4_item_cnt,
			this.day_5_item_cnt,
			this.day_6_item_cnt,
			this.day_7_item_cnt,
			this.day_8_item_cnt,
			this.day_9_item_cnt,
			this.day_10_item_cnt
		};

		for(int i = 0; i < idArray.Length; ++i)
		{
			int dayIndex = i + 1;
			int id = idArray[ i ];
			int cnt = cntArray[ i ];

			if(id != GlobalDefinition.INVALID_ID)
			{
				// The item is looked up only for a filled slot. The column label (for example
				// day_4_item_id), the campaign id and name go to CheckInvalidSystem with the
				// StandardForPresentBox option.
				var itemData = ItemDatabase.Get(id);
				itemData.CheckInvalidSystem("day_" + dayIndex + "_item_id", this.id, this.name, ItemData.CheckInvalidSystemOption.StandardForPresentBox);
				// A filled slot needs a count of at least 1; a count of 0 or below throws.
				if(cnt <= 0)
				{
					throw new Exception(
						"アイテムが指定されているのに個数が指定されていません. day_" + dayIndex + "_item_cnt=[" + cnt + "] id=" + this.id + " name=[" + this.name + "]");
				}
				// Items in ItemCategory.System skip the stack cap. For any other item, if
				// GetMaxStackCount returned 99, a count of 99 passes and 100 throws.
				if(itemData.category_id != ItemCategory.System)
				{
					var maxStackCount = OwnedData.GetMaxStackCount();
					if(cnt > maxStackCount)
					{
						throw new Exception(
							"取得個数にスタック上限数以上の個数は指定できません. day_" + dayIndex + "_item_id=[" + id + ":" + itemData.name + "] day_" + dayIndex + "_item_cnt=[" + cnt + "/" + maxStackCount + "] id="+ this.id + " name=[" + this.name + "]");
					}
				}
			}
			else
			{
				// This is the reverse case: an empty slot with a count of 1 or more throws, while
				// 0 or a negative count is accepted.
				if(cnt > 0)
				{
					throw new Exception(
						"アイテムが指定されていないのに個数が指定されています. day_" + dayIndex + "_item_cnt=[" + cnt + "] id=" + this.id + " name=[" + this.name + "]");
				}
			}
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// When the caller passes this class itself as baseClassType, it becomes null here, and
		// that makes this call write its own fields below.
		checkBaseClassType(ref baseClassType);

		// Base-class fields go first in the stream, unless isDeclaredOnly asks for this class's
		// fields alone.
		if(isDeclaredOnly == false)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// A baseClassType that is still set names some other type. Only the base call's output is
		// then written, and this class's fields are skipped.
		if(baseClassType != null)
		{
			return;
		}
		// Order and widths must mirror Deserialize(BinaryReader) exactly: id, name, description,
		// start_at, end_at, the ten id/count pairs as 32-bit ints, then banner_icon. startAt and
		// endAt are never stored.
		writer.Write((System.Int32)this.id);
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.description);
		writeStringWithNull(writer, this.start_at);
		writeStringWithNull(writer, this.end_at);
		writer.Write((System.Int32)this.day_1_item_id);
		writer.Write((System.Int32)this.day_1_item_cnt);
		writer.Write((System.Int32)this.day_2_item_id);
		writer.Write((System.Int32)this.day_2_item_cnt);
		writer.Write((System.Int32)this.day_3_item_id);
		writer.Write((System.Int32)this.day_3_item_cnt);
		writer.Write((System.Int32)this.day_4_item_id);
		writer.Write((System.Int32)this.day_4_item_cnt);
		writer.Write((System.Int32)this.day_5_item_id);
		writer.Write((System.Int32)this.day_5_item_cnt);
		writer.Write((System.Int32)this.day_6_item_id);
		writer.Write((System.Int32)this.day_6_item_cnt);
		writer.Write((System.Int32)this.day_7_item_id);
		writer.Write((System.Int32)this.day_7_item_cnt);
		writer.Write((System.Int32)this.day_8_item_id);
		writer.Write((System.Int32)this.day_8_item_cnt);
		writer.Write((System.Int32)this.day_9_item_id);
		writer.Write((System.Int32)this.day_9_item_cnt);
		writer.Write((System.Int32)this.day_10_item_id);
		writer.Write((System.Int32)this.day_10_item_cnt);
		writeStringWithNull(writer, this.banner_icon);
	}

	/// <summary>
	/// Clears baseClassType when it names this class, so a request that stops at this class is
	/// treated the same as having no limit at this level.
	/// </summary>
	static private void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null && typeof(LoginBonusCampaignData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Uses the same base-type handling as Serialize, so reads take bytes in the order the
		// writes produced them.
		checkBaseClassType(ref baseClassType);

		if(isDeclaredOnly == false)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if(baseClassType != null)
		{
			return;
		}
		// The read order matches Serialize; one mismatched read would shift every later field.
		this.id = ((System.Int32)reader.ReadInt32());
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
		this.start_at = readStringWithNull(reader);
		this.end_at = readStringWithNull(reader);
		this.day_1_item_id = ((System.Int32)reader.ReadInt32());
		this.day_1_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_2_item_id = ((System.Int32)reader.ReadInt32());
		this.day_2_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_3_item_id = ((System.Int32)reader.ReadInt32());
		this.day_3_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_4_item_id = ((System.Int32)reader.ReadInt32());
		this.day_4_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_5_item_id = ((System.Int32)reader.ReadInt32());
		this.day_5_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_6_item_id = ((System.Int32)reader.ReadInt32());
		this.day_6_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_7_item_id = ((System.Int32)reader.ReadInt32());
		this.day_7_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_8_item_id = ((System.Int32)reader.ReadInt32());
		this.day_8_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_9_item_id = ((System.Int32)reader.ReadInt32());
		this.day_9_item_cnt = ((System.Int32)reader.ReadInt32());
		this.day_10_item_id = ((System.Int32)reader.ReadInt32());
		this.day_10_item_cnt = ((System.Int32)reader.ReadInt32());
		this.banner_icon = readStringWithNull(reader);
	}

	/// <summary>
	/// Plain fields pass one column index. Name and description pass -1, -1 followed by two indexes
	/// (2 and 3, then 4 and 5), so start_at lands at 6 and banner_icon at 28. startAt and endAt are
	/// left for AfterSetup.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.name, "name", -1, -1, 2, 3);
		this.tryParse(columns, ref this.description, "description", -1, -1, 4, 5);
		this.tryParse(columns, ref this.start_at, "start_at", 6);
		this.tryParse(columns, ref this.end_at, "end_at", 7);
		this.tryParse(columns, ref this.day_1_item_id, "day_1_item_id", 8);
		this.tryParse(columns, ref this.day_1_item_cnt, "day_1_item_cnt", 9);
		this.tryParse(columns, ref this.day_2_item_id, "day_2_item_id", 10);
		this.tryParse(columns, ref this.day_2_item_cnt, "day_2_item_cnt", 11);
		this.tryParse(columns, ref this.day_3_item_id, "day_3_item_id", 12);
		this.tryParse(columns, ref this.day_3_item_cnt, "day_3_item_cnt", 13);
		this.tryParse(columns, ref this.day_4_item_id, "day_4_item_id", 14);
		this.tryParse(columns, ref this.day_4_item_cnt, "day_4_item_cnt", 15);
		this.tryParse(columns, ref this.day_5_item_id, "day_5_item_id", 16);
		this.tryParse(columns, ref this.day_5_item_cnt, "day_5_item_cnt", 17);
		this.tryParse(columns, ref this.day_6_item_id, "day_6_item_id", 18);
		this.tryParse(columns, ref this.day_6_item_cnt, "day_6_item_cnt", 19);
		this.tryParse(columns, ref this.day_7_item_id, "day_7_item_id", 20);
		this.tryParse(columns, ref this.day_7_item_cnt, "day_7_item_cnt", 21);
		this.tryParse(columns, ref this.day_8_item_id, "day_8_item_id", 22);
		this.tryParse(columns, ref this.day_8_item_cnt, "day_8_item_cnt", 23);
		this.tryParse(columns, ref this.day_9_item_id, "day_9_item_id", 24);
		this.tryParse(columns, ref this.day_9_item_cnt, "day_9_item_cnt", 25);
		this.tryParse(columns, ref this.day_10_item_id, "day_10_item_id", 26);
		this.tryParse(columns, ref this.day_10_item_cnt, "day_10_item_cnt", 27);
		this.tryParse(columns, ref this.banner_icon, "banner_icon", 28);
	}
}
