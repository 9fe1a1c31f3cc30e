using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal class MissionSelectContentSubAreaStage : MenuContentSubBase
{
	/// <summary>
	/// ステージ一行 (ステージ名のラベル, ボタン: OnClickStage へ)
	/// </summary>
	[SerializeField]
	internal GameObject recordStage;

	private Dictionary<GameObject, MissionData> records = new Dictionary<GameObject, MissionData>();

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		MissionSelectContent missionSelect = (MissionSelectContent)this.content;
		records = new Dictionary<GameObject, MissionData>();
		foreach (MissionData missionData in GetStages(missionSelect.selectAreaId))
		{
			GameObject record = (GameObject)UnityEngine.Object.Instantiate(recordStage);
			record.transform.parent = base.transform;
			record.SetActive(true);
			record.GetComponentInChildren<UILabel>(true).text = missionData.name;
			records.Add(record, missionData);
		}
	}

	internal override IEnumerator RunEnd()
	{
		foreach (GameObject record in records.Keys)
		{
			UnityEngine.Object.Destroy(record);
		}
		records.Clear();
		yield return StartCoroutine(base.RunEnd());
	}

	/// <summary>
	/// エリアのステージ一覧 (エリア未選択: チュートリアル中はチュートリアルのミッション, それ以外は開いている最新ミッションのエリア)
	/// </summary>
	private static List<MissionData> GetStages(int areaId)
	{
		MissionData[] missions = Database<MissionDatabase, MissionData>.AllDataToArray;
		List<MissionData> stages = new List<MissionData>();
		if (areaId == GlobalDefinition.INVALID_ID && GameManager.InTutorial)
		{
			stages.AddRange(Array.FindAll(missions, m => m.category == MissionCategory.Tutorial));
		}
		else
		{
			if (areaId == GlobalDefinition.INVALID_ID)
			{
				MissionData newest = null;
				foreach (MissionData missionData in missions)
				{
					if (IsOpen(missionData) && (newest == null || newest.id < missionData.id))
					{
						newest = missionData;
					}
				}
				areaId = newest != null ? newest.area_id : GlobalDefinition.INVALID_ID;
			}
			stages.AddRange(Array.FindAll(missions, m => m.area_id == areaId && m.category != MissionCategory.Tutorial));
		}
		stages.Sort((a, b) => a.id.CompareTo(b.id));
		return stages;
	}

	/// <summary>
	/// 開いているミッションか (解放条件のミッションがないかクリア済み)
	/// </summary>
	private static bool IsOpen(MissionData missionData)
	{
		object status;
		return missionData.unlock_mission_id == 0
			|| (GameManager.MissionStatuses.TryGetListItem(missionData.unlock_mission_id, out status) && ((MissionStatusData)status).succeeded_count > 0);
	}

	/// <summary>
	/// ステージ選択: 行動力のチェック (足りなければ回復ダイアログ) を通れば同行者選択へ
	/// </summary>
	private void OnClickStage(GameObject record)
	{
		MissionSelectContent missionSelect = (MissionSelectContent)this.content;
		if (!missionSelect.IsControl())
		{
			return;
		}
		missionSelect.selectStageMissionData = records[record];
		missionSelect.StartCoroutine(RunGotoFriend(missionSelect));
	}

	private static IEnumerator RunGotoFriend(MissionSelectContent missionSelect)
	{
		yield return missionSelect.StartCoroutine(missionSelect.RunCheckGotoBattle(missionSelect.selectStageMissionData.action_point));
		if (missionSelect.isGotoBattle)
		{
			yield return missionSelect.StartCoroutine(missionSelect.RunChangeSubScene(MissionSelectContent.SubScene.Friend));
		}
	}
}
