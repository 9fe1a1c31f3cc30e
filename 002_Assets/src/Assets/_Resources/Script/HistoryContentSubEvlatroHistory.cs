/*
 * Builds the list of unlocked history entries for this screen and replays the entry the user
 * picks. RunInit reads all history and chapter data and skips locked entries. For regular entries
 * it also skips episodes that are neither current nor in the user's episode history, and events
 * not yet cleared. It inserts a chapter divider before a record whenever the chapter number
 * changes. A click either starts a raid mission, pushes a tutorial content, or hides the history
 * content, plays the event and restores the list through EndPlayEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 履歴コンテンツ - 店「ペリステリウム」サブ
[System.Serializable]
class HistoryContentSubEvlatroHistory : MenuContentSubBase
{
	[SerializeField] HistoryContentChapterEvlatroHistory chapterSourcePrefab;
	[SerializeField] HistoryContentRecordEvlatroHistory recordSourcePrefab;
	[SerializeField] GameObject groupDetail;
	[SerializeField] MenuTween menuTweenDetailTitle;
	[SerializeField] MenuTween menuTweenDetailDescription;
	[SerializeField] GameObject objTitleParent;
	[SerializeField] UILabel labelDetailDescription;

	HistoryContent historyContent;


	//--------------------------------
	// 初期化する.
	//--------------------------------
	internal override IEnumerator RunInit()
	{
		// Cached once. The cast yields null if the current content is not a HistoryContent.
		if(historyContent == null) {
			historyContent =
				ContentManager.NowContent as HistoryContent;
		}

		groupDetail.SetActive(false);

		yield return StartCoroutine(base.RunInit());

		// Sets up the scrolling list and scroll bar that recordListOutside is used through below.
		yield return StartCoroutine(
			RunRecordListInit(
				this.gameObject           ,
				113f                      ,
				// rectList
				new Rect(0, 96, 768, 544),
				// rectScrollBar
				new Rect(300, -145, 11, 367)
			)
		);

		HistoryData[] listHistoryData =
			Database<HistoryDatabase, HistoryData>.AllDataToArray;
		HistoryChapterData[] listHistoryChapterData =
			Database<HistoryChapterDatabase, HistoryChapterData>.AllDataToArray;

		recordListOutside.SetStringRecordNone(string.Empty);

		UserData userData = GameManager.UserData.Value;

		// Starts at -1, so the first shown entry gets a divider unless a chapter is numbered -1.
		int iChapterNum = -1;
		HistoryContentRecordEvlatroHistory recordLast = null;

		foreach(HistoryData data1 in listHistoryData) {
			Debug.Log(data1);

			if(!data1.IsUnlocked) {
				continue;
			}

			// A tutorial_id of 0 marks a regular entry. Tutorial entries skip both the episode
			// check and the event-clear check.
			if(data1.tutorial_id == 0) {
				if(data1.episode_id != userData.episode_id) {
					// 進行エピソード以外は、
					// 表示のチェックをする.
					// 越えたエピソード以外は読めない.
					bool blEventRead = false;
					foreach(int readed in userData.episode_histories) {
						Debug.Log(readed);

						if(data1.episode_id == readed) {
							blEventRead = true;
							break;
						}
					}
					if(!blEventRead) {
						continue;
					}
				}

				// イベントをクリアしていない場合は、
				// 読めない.
				if(!GameManager.EventStatuses.ReferenceListItemAtType(data1.event_id).IsCleared) {
					continue;
				}
			}

			// チャプターが変わるので区切りを描画する.
			if(iChapterNum != data1.chapter_number) {
				// If no chapter data matches, no divider is added and iChapterNum is left
				// unchanged. The search then repeats for the next record of that chapter.
				foreach(HistoryChapterData data2 in listHistoryChapterData) {
					if(data2.chapter_number == data1.chapter_number) {
						iChapterNum = data1.chapter_number;

						GameObject goDivider = Utility.Instantiate(null,
							   chapterSourcePrefab.gameObject);
						recordListOutside.AddRecord(goDivider);
						HistoryContentChapterEvlatroHistory component =
							goDivider.GetComponent<HistoryContentChapterEvlatroHistory>();
						component.Init(data2);

						break;
					}
				}
			}

			GameObject go = Utility.Instantiate(null,
				recordSourcePrefab.gameObject);
			recordListOutside.AddRecord(go);
			HistoryContentRecordEvlatroHistory record =
				go.GetComponent<HistoryContentRecordEvlatroHistory>();

			record.Init(this.gameObject, data1);

			// Remembered so that only the final record gets the Y offset below.
			recordLast = record;
		}

		// Skipped when every entry was filtered out and the list is empty.
		if(recordLast != null) {
			recordLast.SetGroupPosY(-14f);
		}

		// Returns the freshly filled list to its start.
		recordListOutside.ReqScrollMin(0);
	}


	//--------------------------------
	// 終了する.
	//--------------------------------
	internal override IEnumerator RunEnd()
	{
		Debug.Log("HistoryContentSubEvlatroHistory.RunEnd() S");

		yield return StartCoroutine(base.RunEnd());

		Debug.Log("HistoryContentSubEvlatroHistory.RunEnd() E");
	}

	//--------------------------------
	// 破棄する.
	//--------------------------------
	public void OnDestroy()
	{
		// Drops the prefab references when this object is destroyed.
		chapterSourcePrefab = null;
		recordSourcePrefab = null;
	}

	//--------------------------------
	// 表示を要求する.
	//--------------------------------
	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);

		// The detail tweens are only driven out here. IsDispOutEnd then waits for them.
		if(!blIn) {
			menuTweenDetailTitle.ReqDispOut();
			menuTweenDetailDescription.ReqDispOut();
		}
	}

	//--------------------------------
	// 表示処理が完了したか.
	//--------------------------------
	public override bool IsDispInEnd()
	{
		bool blRet = base.IsDispInEnd();
		return blRet;
	}

	//--------------------------------
	// 非表示処理が完了したか.
	//--------------------------------
	public override bool IsDispOutEnd()
	{
		bool blRet = base.IsDispOutEnd();
		// Hiding counts as finished only when the base content and both detail tweens have ended.
		blRet &= menuTweenDetailTitle.IsDispOutEnd();
		blRet &= menuTweenDetailDescription.IsDispOutEnd();
		return blRet;
	}

	//--------------------------------
	// リストのレコードをクリックされた.
	//--------------------------------
	internal IEnumerator OnClickRecordEvlatroHistory(
		HistoryContentRecordEvlatroHistory record
	)
	{
		Debug.Log("HistoryContentSubEvlatroHistory.OnClickRecordEvlatroHistory() S");

		// Raid entries go straight to a mission content rather than replaying a talk event.
		if(record.historyData.tutorial_id == HistoryTutorialType.Behemoth) {
			// ベヒーモスイベント

			// ミッション開始要求データを生成
			var recieveData = new MissionController.MissionStartRecieveData();
			recieveData.raidExtraData = new MissionController.RaidExtraData();
			recieveData.raidExtraData.user = GameManager.UserData.Value;
			recieveData.raidExtraData.raid_id = 90165;
			recieveData.raidExtraData.user_raid = null;
			recieveData.raidExtraData.job_abilities = new List<RaidJobAbilityStatusData>();
			recieveData.raidExtraData.team_members = new List<RaidTeamMemberData>();
			recieveData.raidExtraData.in_cooltime = false;
			// Tells the mission which content to return to when it exits.
			recieveData.raidExtraData.exitContent = typeof(HistoryContent);

			// シーン遷移
			ContentManager.ReqChangeContentFromClass(typeof(OpeningRaidMissionContent), new RaidMissionContentDelivery(recieveData), null);
		}
		else if(record.historyData.tutorial_id == HistoryTutorialType.AceNurse) {
			// エースのエピローグイベント
			var deliveryTutorialHomeContent_EventSho_AceNurse =
				new TutorialHomeContentDelivery(ContentManager.NowContent, ((isSuccess) =>
				{
					// The list is restored only when the tutorial reports success.
					if(isSuccess) {
						StartCoroutine(EndPlayEvent());
					}
				}));

			ContentManager.ReqPushContentFromClass(typeof(TutorialHomeContent), deliveryTutorialHomeContent_EventSho_AceNurse, null);
		}
		else if(record.historyData.eventData != null || record.historyData.tutorial_id != 0) {
			// Input stays off while the history screen fades out. The loop polls each frame until
			// the fade is done, then hides the screen.
			content.SetControl(false);
			historyContent.DispOutAll();

			while(true) {
				if(historyContent.IsDispOutAllEnd()) {
					historyContent.LocalVisible = false;

					Debug.Log("イベント再生 開始");
					if(record.historyData.eventData == null &&
						record.historyData.tutorial_id == 0)
					{
						break;
					}

					SaveData saveData = SaveDataManager.SaveData;

					bool waitLoad;
					// With talk animation enabled, the coroutine waits for the map to load and
					// lifts the map object 330 units up if it is found.
					if(saveData.IsEnableEventTalkAnimation())
					{
						waitLoad = false;
						MapManager.Load("tutorial2_sch04_06", gameObject, () =>
						{
							waitLoad = true;

							var go = GameObject.Find("Map_sch04_06(Clone)");
							if(go != null) {
								go.gameObject.transform.localPosition = Vector3.up * 330;
							}
						});

						while(true)
						{
							if(waitLoad)
							{
								break;
							}
							yield return null;
						}
					}

					bool isPlaying = false;
					long eventId = 0;

					// The prologue has no event data of its own and uses a fixed event id. Other
					// entries take the id from their event data.
					if(record.historyData.tutorial_id == HistoryTutorialType.AcePrologue) {
						eventId = EventDefinition.AcePrologueEventId;
					}
					else {
						eventId = record.historyData.eventData.id;
					}

					// The callback sets isPlaying. The loop below polls each frame until it is
					// set, then restores the list.
					QuestManager.StartEvent(eventId, () =>
					{
						if(saveData.IsEnableEventTalkAnimation())
						{
							MapManager.Load("sho01_01", gameObject, null);
						}
						isPlaying = true;
					});
					content.RetControl();

					while(true)
					{
						if(isPlaying == true)
						{
							break;
						}

						yield return null;
					}

					// Started as a separate coroutine, so this click handler ends right away.
					StartCoroutine(EndPlayEvent());

					break;
				}

				yield return null;
			}
		}

		Debug.Log("HistoryContentSubEvlatroHistory.OnClickRecordEvlatroHistory() E");
	}

	//--------------------------------
	// イベントの再生が終了した.
	//--------------------------------
	internal IEnumerator EndPlayEvent()
	{
		Debug.Log("HistoryContentSubEvlatroHistory.EndPlayEvent() S");

		Debug.Log("イベント再生 終了");

		// Removes the raid HP bar and mission objective objects if they remain in the scene after
		// the event.
		RaidBoss_HP_Bar bossBar;
		bossBar = GameObject.FindObjectOfType<RaidBoss_HP_Bar>();
		if(bossBar != null) {
			GameObject.Destroy(bossBar.gameObject);
		}

		MissionObjective objective = GameObject.FindObjectOfType<MissionObjective>();
		if(objective != null) {
			GameObject.Destroy(objective.gameObject);
		}

		// Input stays off until the history screen has fully faded back in.
		content.SetControl(false);
		historyContent.LocalVisible = true;
		historyContent.DispInAll();

		while(true) {
			if(historyContent.IsDispInAllEnd()) {
				content.RetControl();
				break;
			}

			yield return null;
		}

		Debug.Log("HistoryContentSubEvlatroHistory.EndPlayEvent() E");
	}

}
