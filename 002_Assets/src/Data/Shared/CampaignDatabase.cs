using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// シリアルコードのキャンペーン（start_at/end_at は Unix 秒）
/// </summary>
[Serializable]
internal sealed class CampaignData : DatabaseData
{
	internal int id;
	internal string name;
	internal long start_at;
	internal long end_at;
	internal int hide;
	/// <summary>バナーの画像 (無ければ空か "-1")</summary>
	internal string icon;

	[NonSerialized]
	internal DateTime startAt;
	[NonSerialized]
	internal DateTime endAt;

	internal CampaignData()
	{
	}

	private CampaignData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		startAt = Utility.UnixTimeToDateTime(start_at);
		endAt = Utility.UnixTimeToDateTime(end_at);
	}


	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(id);
		writeStringWithNull(writer, name);
		writer.Write(start_at);
		writer.Write(end_at);
		writer.Write(hide);
		writeStringWithNull(writer, icon);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(CampaignData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		id = reader.ReadInt32();
		name = readStringWithNull(reader);
		start_at = reader.ReadInt64();
		end_at = reader.ReadInt64();
		hide = reader.ReadInt32();
		icon = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref start_at, "start_at", 3);
		tryParse(columns, ref end_at, "end_at", 4);
		tryParse(columns, ref hide, "hide", 5);
		tryParse(columns, ref icon, "icon", 6);
	}
}

/// <summary>
/// キャンペーン
/// </summary>
internal sealed class CampaignDatabase : Database<CampaignDatabase, CampaignData>
{
	internal CampaignDatabase() : base("campaigns", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		CampaignData data = new CampaignData();
		data.Deserialize(reader);
		return data;
	}
}

/// <summary>
/// キャンペーンでもらえるアイテム
/// </summary>
[Serializable]
internal sealed class CampaignItemData : DatabaseData
{
	internal int id;
	internal int campaign_id;
	internal int item_id;
	internal int item_count;

	internal CampaignItemData()
	{
	}

	private CampaignItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}


	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(id);
		writer.Write(campaign_id);
		writer.Write(item_id);
		writer.Write(item_count);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(CampaignItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		id = reader.ReadInt32();
		campaign_id = reader.ReadInt32();
		item_id = reader.ReadInt32();
		item_count = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref campaign_id, "campaign_id", 2);
		tryParse(columns, ref item_id, "item_id", 3);
		tryParse(columns, ref item_count, "item_count", 4);
	}
}

/// <summary>
/// キャンペーンのアイテム
/// </summary>
internal sealed class CampaignItemDatabase : Database<CampaignItemDatabase, CampaignItemData>
{
	internal CampaignItemDatabase() : base("campaign_items", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		CampaignItemData data = new CampaignItemData();
		data.Deserialize(reader);
		return data;
	}
}
