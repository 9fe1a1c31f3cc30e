using System.Collections;
using UnityEngine;

/// <summary>
/// クエスト掲示板 (ジャーナル) のリストの定数
/// </summary>
internal static class QuestJournalContentSubList
{
	/// <summary>掲示板のクエストを出す NPC</summary>
	internal const int LIST_QUEST_NPC_ID = GlobalDefinition.INVALID_ID;
	/// <summary>掲示板のクエストのグループ</summary>
	internal const int LIST_QUEST_GROUP_ID = 1;
	/// <summary>報告待ちを数える NPC (掲示板と同じ)</summary>
	internal const int CLEAR_LIST_QUEST_NPC_ID = LIST_QUEST_NPC_ID;
	/// <summary>報告待ちを数えるグループ (掲示板と同じ)</summary>
	internal const int CLEAR_LIST_QUEST_GROUP_ID = LIST_QUEST_GROUP_ID;
}

/// <summary>
/// クエスト掲示板 (ジャーナル) 画面
/// </summary>
internal sealed class QuestJournalContent : MenuContentBase
{
	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/QuestJournalContent/QuestJournalContent";

	private QuestListAdditionalContent questList;

	private QuestClearListAdditionalContent clearList;

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		MenuBgCreate();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		StartCoroutine(RunQuestList());
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		if (questList != null)
		{
			Destroy(questList.gameObject);
			questList = null;
		}
		if (clearList != null)
		{
			Destroy(clearList.gameObject);
			clearList = null;
		}
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// 報告待ちのクエストがあれば先にその一覧 (報告) を出し、次に掲示板のクエスト一覧を出し、閉じられたらホームへ戻る
	/// </summary>
	private IEnumerator RunQuestList()
	{
		if (QuestManager.MakeCompletedList(QuestJournalContentSubList.CLEAR_LIST_QUEST_NPC_ID, QuestJournalContentSubList.CLEAR_LIST_QUEST_GROUP_ID).Length > 0)
		{
			clearList = QuestClearListAdditionalContent.Create();
			yield return StartCoroutine(clearList.Run(QuestJournalContentSubList.CLEAR_LIST_QUEST_NPC_ID, QuestJournalContentSubList.CLEAR_LIST_QUEST_GROUP_ID));
			Destroy(clearList.gameObject);
			clearList = null;
		}
		questList = QuestListAdditionalContent.Create();
		if (questList != null)
		{
			yield return StartCoroutine(questList.Run(QuestJournalContentSubList.LIST_QUEST_NPC_ID, QuestJournalContentSubList.LIST_QUEST_GROUP_ID));
		}
		ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
	}
}
