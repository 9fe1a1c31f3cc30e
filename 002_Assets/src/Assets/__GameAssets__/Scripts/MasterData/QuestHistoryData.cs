/*
 * Record of one cleared quest. It is either built from a quest status and a clear time or read
 * back from a binary stream, and AfterSetup loads the quest master row. Serialize and Deserialize
 * must keep the same field order: id, quest_id, order_npc_id, then cleared_at through the nullable
 * time helpers.
 */
using System;
using System.IO;

[global::System.Serializable]
internal sealed class QuestHistoryData : DynamicMessageBase
{
	internal static readonly string KEY_NAME = "id";

	/// <summary>
	/// Shared across instances, so ids rise by one for each record constructed within a run.
	/// </summary>
	static int testId = 0;
	internal int id;
	internal int quest_id;
	internal int order_npc_id;
	internal UnixTimeForServer cleared_at;

	[NonSerialized]
	internal QuestData questData;


	QuestHistoryData()
	{
	}
	internal QuestHistoryData(QuestStatusData statusData, DateTime clearedTime)
	{
		id = testId++;// NOTE: サーバーが実装されていないので暫定的にクライアントでIDを発行
		quest_id = statusData.quest_id;
		order_npc_id = statusData.order_npc_id;
		cleared_at = new UnixTimeForServer(clearedTime);

		AfterSetup();
	}

	public override void AfterSetup()
	{
		questData = Database<QuestDatabase, QuestData>.Get(quest_id);
	}

	internal override void Serialize(global::System.IO.BinaryWriter writer, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		// When baseClassType names this class it is cleared, so this class's own fields are
		// written; any other non-null type stops after the base call.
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
		writer.Write(quest_id);
		writer.Write(order_npc_id);
		writeUnixTimeForServerWithNull(writer, cleared_at);
	}

	private static void checkBaseClassType(ref global::System.Type baseClassType)
	{
		if (baseClassType != null && typeof(QuestHistoryData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(global::System.IO.BinaryReader reader, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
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
		quest_id = reader.ReadInt32();
		order_npc_id = reader.ReadInt32();
		cleared_at = readUnixTimeForServerWithNull(reader);
	}
}
