/*
 * Loads the quest table and, once every row exists, checks the completion-acceptance links between
 * quests before running each quest's own parameter check. The first pass walks each quest's
 * completedAcceptQuestIds and skips NONE_ID slots. Each listed ID must exist and must not be
 * smaller than the one before it. Each target is then marked as accepting itself, or is linked to
 * the one other quest that lists it. Any broken rule throws, which stops setup.
 */
using System.IO;

/// <summary>
/// クエストテーブル(CSV: quests)
/// </summary>
internal sealed class QuestDatabase : Database<QuestDatabase, QuestData>
{
	internal QuestDatabase() : base("quests", 1)
	{
	}

	public override void AfterSetup()
	{
		// 主にデータ(依存)の検証

		foreach (var data in AllData)
		{
			// 完了時受託に関する処理.
			if (data.IsAcceptCompleted)
			{
				int[] idArray = data.completedAcceptQuestIds;
				// Starting at 0 lets the first real ID pass the order check. Skipped NONE_ID slots
				// do not reset it, so [3, NONE, 2] still throws. Equal IDs pass this check but are
				// caught as duplicates below.
				int prevBigId = 0;
				for (int i = 0; i < idArray.Length; i++)
				{
					// 1-based column suffix for messages, e.g. i=0 reports
					// completed_accept_quest_id_1.
					int j = i + 1;
					int id = idArray[i];

					if (id == GlobalDefinition.NONE_ID)
						continue;

					if (!ContainsId(id))
						throw new System.Exception("指定IDのクエストはありません. completed_accept_quest_id_" + j + "=" + id + ". id=" + data.id + " name=[" + data.name + "]");

					if (prevBigId > id)
						throw new System.Exception("完了時受託のID指定が昇順に並んでいません. completed_accept_quest_id_" + j + "=" + id + " prevId=" + prevBigId + ". id=" + data.id + " name=[" + data.name + "]");
					prevBigId = id;

					QuestData target = Get(id);
					if (target.id == data.id)
					{
						if (target.IsCompletedAcceptSelf)
							throw new System.Exception("同じIDのクエストを完了時受託で複数指定しています. completed_accept_quest_" + j + "=[" + target.id + ":" + target.name + "]. id=" + data.id + " name=[" + data.name + "]");

						target.IsCompletedAcceptSelf = true;
					}
					else
					{
						// A target may be claimed by only one other quest. A repeat by the same
						// quest and a claim from a different quest get different messages.
						QuestData targetAcceptData = target.AcceptCompletedNotSelfQuestData;
						if (targetAcceptData != null)
						{
							if (targetAcceptData.id == data.id)
								throw new System.Exception("同じIDのクエストを完了時受託で複数指定しています. completed_accept_quest_" + j + "=[" + target.id + ":" + target.name + "]. id=" + data.id + " name=[" + data.name + "]");
							else
								throw new System.Exception("指定IDのクエストは既に他のクエストから完了時受託を指定されています. completed_accept_quest_" + j + "=[" + target.id + ":" + target.name + "] from=[" + targetAcceptData.id + ":" + targetAcceptData.name + "]. id=" + data.id + " name=[" + data.name + "]");
						}
						target.AcceptCompletedNotSelfQuestData = data;
					}
				}
			}
		}

		// 各クエストのパラメータ調整
		foreach (var data in AllData)
		{
			// Runs after the whole first loop, so every quest's link fields are already filled.
			data.CheckParam();
		}
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		var data = new QuestData();
		data.Deserialize(reader);
		return data;
	}
}
