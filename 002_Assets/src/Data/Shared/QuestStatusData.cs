using System;
using System.IO;

/// <summary>
/// クエストの受注状態（サーバーから受け取る形）
/// </summary>
[Serializable]
internal class QuestStatusDataForServer : DynamicMessageBase
{
	internal static readonly string KEY_NAME = "quest_id";

	internal int quest_id;
	internal QuestAcceptStatus accept_status = QuestAcceptStatus.NotAccept;
	internal int cleared_count;
	internal int order_npc_id = GlobalDefinition.INVALID_ID;
	internal int requirement_count_1;
	internal int requirement_count_2;
	internal int requirement_count_3;

	internal QuestStatusDataForServer()
	{
	}

	/// <summary>マスターのクエスト (MessageQuestSaveStatus が受け取った受注状態から引く)</summary>
	internal QuestData questData
	{
		get { return Database<QuestDatabase, QuestData>.Get(quest_id); }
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
		writer.Write(quest_id);
		writer.Write((int)accept_status);
		writer.Write(cleared_count);
		writer.Write(order_npc_id);
		writer.Write(requirement_count_1);
		writer.Write(requirement_count_2);
		writer.Write(requirement_count_3);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(QuestStatusDataForServer) == baseClassType)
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
		quest_id = reader.ReadInt32();
		accept_status = (QuestAcceptStatus)reader.ReadInt32();
		cleared_count = reader.ReadInt32();
		order_npc_id = reader.ReadInt32();
		requirement_count_1 = reader.ReadInt32();
		requirement_count_2 = reader.ReadInt32();
		requirement_count_3 = reader.ReadInt32();
	}
}

/// <summary>
/// クエストの受注状態（クライアントで使う形）
/// </summary>
[Serializable]
internal sealed class QuestStatusData : QuestStatusDataForServer
{
	/// <summary>同時に受注できるクエストの数</summary>
	internal static readonly int LimitAcceptCount = 10;

	/// <summary>クライアントで判定した受注状態（条件を満たしたら Met）</summary>
	internal QuestAcceptStatus client_accept_status = QuestAcceptStatus.NotAccept;

	[NonSerialized]
	internal new QuestData questData;

	internal QuestStatusData()
	{
	}

	internal QuestStatusData(int questId)
	{
		quest_id = questId;
		accept_status = QuestAcceptStatus.NotAccept;
		client_accept_status = accept_status;
		AfterSetup();
	}

	internal QuestStatusData(QuestStatusDataForServer src)
	{
		quest_id = src.quest_id;
		accept_status = src.accept_status;
		cleared_count = src.cleared_count;
		order_npc_id = src.order_npc_id;
		requirement_count_1 = src.requirement_count_1;
		requirement_count_2 = src.requirement_count_2;
		requirement_count_3 = src.requirement_count_3;
		client_accept_status = accept_status;
		AfterSetup();
	}

	internal QuestStatusData(QuestStatusDataForServer src, int clearedCount)
		: this(src)
	{
		cleared_count = clearedCount;
	}

	public override void AfterSetup()
	{
		questData = Database<QuestDatabase, QuestData>.Get(quest_id);
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		if (baseClassType != null && typeof(QuestStatusData) == baseClassType)
		{
			baseClassType = null;
		}
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write((int)client_accept_status);
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		if (baseClassType != null && typeof(QuestStatusData) == baseClassType)
		{
			baseClassType = null;
		}
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		client_accept_status = (QuestAcceptStatus)reader.ReadInt32();
	}

	/// <summary>
	/// 受注できるか（未受注のときだけ）
	/// </summary>
	internal bool CanAccept
	{
		get
		{
			return client_accept_status == QuestAcceptStatus.NotAccept;
		}
	}

	/// <summary>
	/// 条件 no (1～3) の達成数
	/// </summary>
	internal int GetRequirementCount(int no)
	{
		switch (no)
		{
		case 1:
			return requirement_count_1;
		case 2:
			return requirement_count_2;
		case 3:
			return requirement_count_3;
		}
		throw new Exception("wrong requirement no=" + no);
	}

	/// <summary>
	/// すべての条件を満たしているか
	/// </summary>
	internal bool IsConditionValid()
	{
		for (int no = 1; no <= QuestDefinition.REQUIREMENT_COUNT; no++)
		{
			QuestRequirementData requirement = questData.GetRequirementData(no);
			if (requirement != null && requirement.IsConditionValid(this, no) == false)
			{
				return false;
			}
		}
		return true;
	}

	public override string ToString()
	{
		return "QuestStatusData quest_id=" + quest_id + " accept_status=" + accept_status + " client=" + client_accept_status + " cleared=" + cleared_count;
	}
}
