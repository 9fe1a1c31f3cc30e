/*
 * Adds badge icons to the home screen's right-side buttons. StartLoad runs as a coroutine on the
 * HomeAdditionalContent instance. It checks new mission areas, the gacha badge state and the gacha
 * count period in turn, and waits for each icon to finish loading before moving to the next check.
 * The quest badge is started last and is not waited on. The area checks read the mission area
 * database, and the gacha checks read the current HomeContent's active gachas at server time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Network;

public class HomeContentHomeRightMenu : MonoBehaviour
{
	[SerializeField]
	private GameObject buttonMission;

	[SerializeField]
	private GameObject buttonGacha;

	[SerializeField]
	private GameObject buttonGachaCount;

	[SerializeField]
	private GameObject buttonQuest;

	private HomeContentLimitedIcon limitedMissionIcon;
	private HomeContentLimitedIcon limitedGachaIcon;
	private HomeContentLimitedIcon limitedCheckIcon;

	private void Start()
	{
		HomeAdditionalContent baseContent = ContentManager.SearchFromClass(typeof(HomeAdditionalContent), false) as HomeAdditionalContent;
		// The coroutine runs on the found content rather than on this component, and that content
		// is also passed on as the runner for every icon load.
		baseContent.StartCoroutine(StartLoad(baseContent));
	}

	// Coroutineは別で書く
	private System.Collections.IEnumerator StartLoad(MonoBehaviour task)
	{
		// A Basic tutorial state other than -1 means the tutorial is in progress. In that case the
		// mission, gacha and count badges are all skipped.
		bool isTutorial = (GameManager.GetTutorialState(TutorialType.Basic) != -1);

		// Newマーク・Limitedマーク表示設定
		if (!isTutorial && IsNewAreaData() == true) {
			if (limitedMissionIcon == null) {
				limitedMissionIcon = null;
				bool isEnd = false;
				task.StartCoroutine(HomeContentLimitedIcon.Create(task, this.buttonMission, (HomeContentLimitedIcon icon_) => {
					limitedMissionIcon = icon_;
					isEnd = true;
				}, "New"));
				// Create always invokes its callback, even with null, so this wait ends once the
				// load finishes.
				while (!isEnd) { yield return null; }
			}
		}

		if (!isTutorial && IsInTimeGachaData() != 0) {
			if (limitedGachaIcon == null) {
				limitedGachaIcon = null;
				bool isEnd = false;
				// A badge value of 1 shows the limited icon and 2 shows the new icon. Any other
				// nonzero value logs an error and ends the whole coroutine, so neither the count
				// badge nor the quest badge is created.
				if (IsInTimeGachaData() == 1) {
					task.StartCoroutine(HomeContentLimitedIcon.Create(task, this.buttonGacha, (HomeContentLimitedIcon icon_) => {
						limitedGachaIcon = icon_;
						isEnd = true;
					}, "Limited"));
				}
				else if (IsInTimeGachaData() == 2) {
					task.StartCoroutine(HomeContentLimitedIcon.Create(task, this.buttonGacha, (HomeContentLimitedIcon icon_) => {
						limitedGachaIcon = icon_;
						isEnd = true;
					}, "New"));
				}
				else {
					Debug.LogError("#Gachas badge_display_flag の値に誤りがあります。");
					yield break;
				}
				while (!isEnd) { yield return null; }
			}
		}
		if (!isTutorial && IsInCountGachaData() == true) {
			if (limitedCheckIcon == null) {
				limitedCheckIcon = null;
				bool isEnd = false;
				task.StartCoroutine(HomeContentLimitedIcon.Create(task, this.buttonGachaCount, (HomeContentLimitedIcon counticon_) => {
					limitedCheckIcon = counticon_;
					isEnd = true;
				}, "Count"));
				while (!isEnd) { yield return null; }
			}
		}
		

		// クエストの New バナー
		task.StartCoroutine(HomeContentLimitedIcon.CheckQuestAndCreate(task, this.buttonQuest, null));
	}

	/// <summary>
	/// 期間限定とかエリアが有効かどうか
	/// </summary>
	/// <returns>有効かどうか</returns>
	internal bool IsInTimeEventAreaData()
	{
		bool isInTimeEventAreaData = false;

		return isInTimeEventAreaData;
	}

	/// <summary>
	/// 期間限定かどうか
	/// レアリティ表示用
	/// </summary>
	internal int IsInTimeGachaData()
	{
		// 0 means no badge. It stays 0 when the current content is not a HomeContent.
		int isInTimeGachaData = 0;

		HomeContent content = ContentManager.NowContent as HomeContent;
		if (content != null) {
			DateTime now = GameManager.ServerTime;
			isInTimeGachaData = GachaDatabase.CheckTermGachaBadgeDisplay(now, content.activeGachas);
		}

		return isInTimeGachaData;
	}

	// 天井カウント表示期間内かどうか
	internal bool IsInCountGachaData() {
		// Stays false when the current content is not a HomeContent. Otherwise GachaDatabase
		// decides from server time and the active gachas.
		bool isInCountGachaData = false;

		HomeContent content = ContentManager.NowContent as HomeContent;
		if (content != null) {
			DateTime now = GameManager.ServerTime;
			isInCountGachaData = GachaDatabase.CheckTermGachaCount(now, content.activeGachas);
		}

		return isInCountGachaData;
	}

	/// <summary>
	/// 新着エリアがあるかどうか
	/// </summary>
	internal bool IsNewAreaData() {
		List<MissionSelectContent.AreaInfo> areaList = new List<MissionSelectContent.AreaInfo>();
		areaList.Clear();

		// 有効期限内のみ
		// エリア取得
		bool tutorialAreaFlag = false;
		foreach (MissionAreaData areaData in Database<MissionAreaDatabase,MissionAreaData>.AllDataToArray) {
			if (!tutorialAreaFlag && areaData.category_id == MissionAreaCategory.Tutorial) {
				continue;
			}
			if (tutorialAreaFlag && areaData.category_id != MissionAreaCategory.Tutorial) {
				continue;
			}

			// Non-event areas are always listed. Event areas are listed only while one of their
			// time windows is open.
			if (areaData.category_id != MissionAreaCategory.Event) {
				areaList.Add(new MissionSelectContent.AreaInfo(areaData));
			}
			else if (IsInTimeEventAreaData(areaData)) {
				areaList.Add(new MissionSelectContent.AreaInfo(areaData));
			}
		}

		// 新着エリアチェック
		bool isNew = false;
		foreach (MissionSelectContent.AreaInfo areaData in areaList) {
			// Only areas whose category is Default, Tutorial, Chapter, Event or Episode count as
			// new. A new area of any other category leaves the result false.
			if (areaData.isNew) {
				// チュートリアル
				if (areaData.areaData.category_id == MissionAreaCategory.Default || areaData.areaData.category_id == MissionAreaCategory.Tutorial)
				{
					isNew = true;
				}
				else if (areaData.areaData.category_id == MissionAreaCategory.Chapter)
				{
					isNew = true;
				}
				else if (areaData.areaData.category_id == MissionAreaCategory.Event) {
					isNew = true;
				}
				else if (areaData.areaData.category_id == MissionAreaCategory.Episode) {
					isNew = true;
				}
			}
		}

		return isNew;
	}

	/// <summary>
	/// 期間限定のエリアが有効かどうか
	/// </summary>
	internal bool IsInTimeEventAreaData(int areaId) {
		// Looks the area up by id and applies the same window check as the overload below.
		MissionAreaData areaData = Database<MissionAreaDatabase, MissionAreaData>.Get(areaId);
		return IsInTimeEventAreaData(areaData);
	}

	/// <summary>
	/// 期間限定のエリアが有効かどうか
	/// </summary>
	internal bool IsInTimeEventAreaData(MissionAreaData areaData) {
		bool isInTimeEventAreaData = false;

		// Any category other than Event counts as active. An Event area is active when any of its
		// three windows has both ends set and start <= now < end. For example, a window from 10:00
		// to 12:00 is closed at 12:00 exactly.
		if (areaData.category_id == MissionAreaCategory.Event) {
			DateTime now = GameManager.ServerTime;
			if (areaData.startAt1 != null && areaData.endAt1 != null &&
				areaData.startAt1 <= now && now < areaData.endAt1) {
				isInTimeEventAreaData = true;
			}
			else if (areaData.startAt2 != null && areaData.endAt2 != null &&
					areaData.startAt2 <= now && now < areaData.endAt2) {
				isInTimeEventAreaData = true;
			}
			else if (areaData.startAt3 != null && areaData.endAt3 != null &&
					areaData.startAt3 <= now && now < areaData.endAt3) {
				isInTimeEventAreaData = true;
			}
		}
		else {
			isInTimeEventAreaData = true;
		}
		return isInTimeEventAreaData;
	}
}
