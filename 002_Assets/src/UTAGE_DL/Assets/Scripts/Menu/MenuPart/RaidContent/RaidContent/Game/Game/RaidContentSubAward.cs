/*
 * Fills the raid award screen with a scrolling list of award records grouped under category
 * headers. After the base initialisation, RunInit builds the outside record list. When raid data
 * is present, it adds a header and then one item record per award for each of five groups, in a
 * fixed order: Partake, Early1, Early2, Early3 and Finisher. The three Early headers carry a
 * deadline string that GetLimitTimeText builds from the matching earlyDownAt time. RunEnd only
 * wraps the base teardown in start and end log lines.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
class RaidContentSubAward : MenuContentSubBase
{
	/// <summary>
	/// Prefab cloned once per header row; each copy is set up through Init with a category and, for
	/// the three Early tiers, a deadline text.
	/// </summary>
	[SerializeField]
	RaidContentRecordAwardCategory recordSourceCategory = null;
	/// <summary>
	/// Prefab cloned once per award row and set up from one RaidAwardData.
	/// </summary>
	[SerializeField]
	RaidContentRecordAwardItem     recordSourceItem = null;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		{
			RaidContent raidContent = content as RaidContent;
			RaidData raidData = raidContent.raidData;

			// Waited on before recordListOutside is configured on the next lines.
			yield return StartCoroutine(RunRecordListInit(gameObject));

			recordListOutside.SetMode = RecordList.Mode.IrregularInterval;
			// Shown when no record is added, which is the case whenever raidData is null.
			recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_RAID_AWARD_LIST_EMPTY"));

			// With no raid data the list stays empty and the trailing frame wait is skipped.
			if (raidData != null)
			{
				{
					RaidContentRecordAwardCategory record = UnityEngine.Object.Instantiate(recordSourceCategory) as RaidContentRecordAwardCategory;
					// Each record is added to the list before Init sets its content; every row
					// below follows the same add-then-init order.
					recordListOutside.AddRecord(record);
					record.Init(RaidAwardCategory.Partake);
				}
				// An empty award list still leaves its header in place, so all five headers appear
				// whenever raidData exists.
				foreach (RaidAwardData awardData in raidData.awardsPartake)
				{
					RaidContentRecordAwardItem record = UnityEngine.Object.Instantiate(recordSourceItem) as RaidContentRecordAwardItem;
					recordListOutside.AddRecord(record);
					record.Init(awardData);
				}
				{
					// Each Early tier header shows the deadline from its own earlyDownAt field: 1,
					// 2 and 3 in turn.
					string strText = GetLimitTimeText(raidData.earlyDownAt1);
					{
						RaidContentRecordAwardCategory record = UnityEngine.Object.Instantiate(recordSourceCategory) as RaidContentRecordAwardCategory;
						recordListOutside.AddRecord(record);
						record.Init(RaidAwardCategory.Early1, strText);
					}
				}
				foreach (RaidAwardData awardData in raidData.awardsEarly1)
				{
					RaidContentRecordAwardItem record = UnityEngine.Object.Instantiate(recordSourceItem) as RaidContentRecordAwardItem;
					recordListOutside.AddRecord(record);
					record.Init(awardData);
				}
				{
					string strText = GetLimitTimeText(raidData.earlyDownAt2);
					{
						RaidContentRecordAwardCategory record = UnityEngine.Object.Instantiate(recordSourceCategory) as RaidContentRecordAwardCategory;
						recordListOutside.AddRecord(record);
						record.Init(RaidAwardCategory.Early2, strText);
					}
				}
				foreach (RaidAwardData awardData in raidData.awardsEarly2)
				{
					RaidContentRecordAwardItem record = UnityEngine.Object.Instantiate(recordSourceItem) as RaidContentRecordAwardItem;
					recordListOutside.AddRecord(record);
					record.Init(awardData);
				}
				{
					string strText = GetLimitTimeText(raidData.earlyDownAt3);
					{
						RaidContentRecordAwardCategory record = UnityEngine.Object.Instantiate(recordSourceCategory) as RaidContentRecordAwardCategory;
						recordListOutside.AddRecord(record);
						record.Init(RaidAwardCategory.Early3, strText);
					}
				}
				foreach (RaidAwardData awardData in raidData.awardsEarly3)
				{
					RaidContentRecordAwardItem record = UnityEngine.Object.Instantiate(recordSourceItem) as RaidContentRecordAwardItem;
					recordListOutside.AddRecord(record);
					record.Init(awardData);
				}
				{
					RaidContentRecordAwardCategory record = UnityEngine.Object.Instantiate(recordSourceCategory) as RaidContentRecordAwardCategory;
					recordListOutside.AddRecord(record);
					record.Init(RaidAwardCategory.Finisher);
				}
				foreach (RaidAwardData awardData in raidData.awardsFinisher)
				{
					RaidContentRecordAwardItem record = UnityEngine.Object.Instantiate(recordSourceItem) as RaidContentRecordAwardItem;
					recordListOutside.AddRecord(record);
					record.Init(awardData);
				}

				// Waits one frame after all rows are added before the coroutine completes.
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Builds the deadline label by passing month, day, hour and minute, in that order, to the
	/// C_MENU_RAID_AWARD_LIMIT_TIME text; year and seconds are not passed.
	/// </summary>
	string GetLimitTimeText(DateTime dateTime)
	{
		string str = MenuUtility.GetText("C_MENU_RAID_AWARD_LIMIT_TIME", dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
		return str;
	}

	internal override IEnumerator RunEnd()
	{
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubAward.RunEnd() S");
		yield return StartCoroutine(base.RunEnd());

		UtageUtility.Logger.VisibleDebugLog("RaidContentSubAward.RunEnd() E");
	}
}
