/*
 * Groups the quest reward records by quest id after loading and returns each quest's reward list
 * on request. When CANMAKE_AND_COMPLETE is on, AfterSetup also throws if any quest has more than
 * three rewards.
 */
using System;
using System.Collections.Generic;
using System.IO;

// クエスト報酬データ.
internal sealed class QuestAwardDatabase : Database<QuestAwardDatabase, QuestAwardData>
{
	internal QuestAwardDatabase() : base("quest_awards", 1) { }

	// クエスト検索用テーブル.
	static Dictionary<int, List<QuestAwardData>> questToAwardsTable = null;

	public override void AfterSetup()
	{
		base.AfterSetup();

		// ---------------------------------------------------------
		// クエスト検索用テーブル構築.
		questToAwardsTable = new Dictionary<int, List<QuestAwardData>>();
		// Each quest's list keeps the order of AllData; for example, two records with quest_id 10
		// end up together in one list of two.
		foreach (var data in AllData)
		{
			var questId = data.quest_id;
			List<QuestAwardData> dataList;
			if (questToAwardsTable.ContainsKey(questId))
			{
				dataList = questToAwardsTable[questId];
			}
			else
			{
				dataList = new List<QuestAwardData>();
			}
			dataList.Add(data);
			questToAwardsTable[questId] = dataList;
		}

		// 報酬の制限数は１クエスト最大３個まで.
		if (GlobalDefinition.CANMAKE_AND_COMPLETE)
		{
			foreach (var pair in questToAwardsTable)
			{
				if (pair.Value.Count > 3)
				{
					throw new Exception("クエスト報酬は３つまで  id=" + pair.Key);
				}
			}
		}
	}

	// クエストの報酬リストを取得.
	internal static List<QuestAwardData> GetList(int questId)
	{
		List<QuestAwardData> dataList;
		// Returns the stored list itself, so a caller's changes show up in later lookups; a quest
		// with no rewards logs an error and returns null.
		if (!questToAwardsTable.TryGetValue(questId, out dataList))
		{
			Debug.LogError("指定クエストIDの報酬は存在しません. database=" + managerName + " questId=[" + questId + "]");
		}
		return dataList;
	}

	// 継承先クラスのインスタンスを突っ込んでください.
	internal override DatabaseData Create(BinaryReader reader)
	{
		var data = new QuestAwardData();
		data.Deserialize(reader, false, null);
		return data;
	}
}
