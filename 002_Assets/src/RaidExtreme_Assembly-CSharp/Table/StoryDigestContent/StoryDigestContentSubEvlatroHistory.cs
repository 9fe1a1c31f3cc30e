/*
 * Works as the panel that picks and plays the story events behind the digest. GetPlayHistoryData
 * scans the history table against the user's episode histories and the ids the parent has already
 * played. PlayStoryDigest hides the parent content and loads a map when talk animation is on. It
 * then starts the event through QuestManager and waits for its callback, and EndPlayEvent removes
 * leftover HUD objects and shows the parent again. While this runs, playDigest is true, and the
 * parent polls it through isPlayDigest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using m2d;

[System.Serializable]
internal class StoryDigestContentSubEvlatroHistory : MenuContentSubBase
{
	//--------------------------------------------------------------------------
	private StoryDigestContent			storyDigestContent;
	//--------------------------------------------------------------------------
	private bool							playDigest;

	/// <summary>
	/// History entries with this event id are never returned by GetPlayHistoryData.
	/// </summary>
	private static readonly long			OpMovieEventId = 1000009999;

	//--------------------------------------------------------------------------
	// ダイジェスト再生中かどうかの取得
	//--------------------------------------------------------------------------
	public bool isPlayDigest()
	{
		return playDigest;
	}

	//--------------------------------------------------------------------------
	// 初期化処理
	//--------------------------------------------------------------------------
	internal override IEnumerator RunInit()
	{

		// Resolved on the first init from the current content. It stays null if that content is
		// not a StoryDigestContent.
		if (storyDigestContent == null)
		{
			storyDigestContent = ContentManager.NowContent as StoryDigestContent;
		}


		yield return StartCoroutine(base.RunInit());
	}

	//--------------------------------------------------------------------------
	// 終了処理
	//--------------------------------------------------------------------------
	internal override IEnumerator RunEnd()
	{
		Debug.Log("StoryDigestContentSubEvlatroHistory.RunEnd() S");
		yield return StartCoroutine(base.RunEnd());
		Debug.Log("StoryDigestContentSubEvlatroHistory.RunEnd() E");
	}

	//--------------------------------------------------------------------------
	// 破棄されるとき
	//--------------------------------------------------------------------------
	public void OnDestroy()
	{

	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
	}

	//--------------------------------------------------------------------------
	// サブシーン イン表示の終了
	//--------------------------------------------------------------------------
	public override bool IsDispInEnd()
	{
		bool ret = base.IsDispInEnd();

		return ret;
	}

	//--------------------------------------------------------------------------
	// サブシーン アウト表示の終了
	//--------------------------------------------------------------------------
	public override bool IsDispOutEnd()
	{
		bool ret = base.IsDispOutEnd();

		return ret;
	}

	/// <summary>
	/// Returns -1 whatever eventPhase is passed.
	/// </summary>
	private static int GetLastHistoryId(int eventPhase)
	{
		int eventId = -1;
		return eventId;
	}

	internal HistoryData GetPlayHistoryData(int eventPhase, List<long> eventIdList, bool ending_disp)
	{
		HistoryData	ret = null;
		// The whole history table is loaded on every call.
		HistoryData[] historyDataTable = Database<HistoryDatabase, HistoryData>.AllDataToArray;

		UserData userData = GameManager.UserData.Value;

		// The break below leaves only the inner loop. A later episode id with an unplayed match
		// therefore overwrites ret: with episode_histories [3, 5] and matches for both, the entry
		// for 5 is returned.
		foreach (int episodeId in userData.episode_histories)
		{
			Debug.Log(episodeId);

			foreach (HistoryData it in historyDataTable)
			{
				Debug.Log(it);

				//オープニングムービーはスキップ
				if (it.event_id == OpMovieEventId)
				{
					continue;
				}

				if(!it.IsUnlocked)
				{
					continue;	//未解禁記録はスキップ
				}
				if ((episodeId == it.episode_id))
				{
					// List.Find returns default(long), which is 0, when nothing matches. So v == 0
					// means this event id has not been played yet.
					long v = eventIdList.Find((long r) =>
					{
						return (r == it.event_id);
					});
					if (v == 0)
					{
						ret = it;
						break;
					}
					
				}
			}
		}
		return ret;
	}

	internal IEnumerator PlayStoryDigest(HistoryData historyData)
	{
		Debug.Log("StoryDigestContentSubEvlatroHistory.PlayStoryDigest() S");

		// With no event data nothing runs and playDigest stays false, so the parent leaves
		// PlayWait on the next frame.
		if (historyData != null && historyData.eventData != null)
		{

			playDigest = true;

			// Input stays blocked until the parent's display-out ends and the event has been
			// started.
			content.SetControl(false);
			storyDigestContent.DispOutAll();
			while (!storyDigestContent.IsDispOutAllEnd())
			{
				yield return null;
			}
			// The parent is hidden entirely while the event plays.
			storyDigestContent.LocalVisible = false;

			Debug.Log("イベント再生 開始");

			if (historyData.eventData != null)
			{
				SaveData saveData = SaveDataManager.Instance;

				// The map is loaded only when event talk animation is enabled, and playback waits
				// for the load callback.
				if (saveData.IsEnableEventTalkAnimation())
				{
					bool isMapLoadEnd = false;
					MapManager.Load("sch04_06", gameObject, () =>
					{
						isMapLoadEnd = true;
					});

					while (!isMapLoadEnd)
					{
						yield return null;
					}
				}

				bool playEnd = false;
				// The callback reloads a different map under the same setting before marking the
				// end, so the wait below also covers that request.
				QuestManager.StartEvent(historyData.eventData.id, () =>
				{
					if (saveData.IsEnableEventTalkAnimation())
					{
						MapManager.Load("sho01_01", gameObject, null);
					}
					playEnd = true;
				});

				// Control is handed back while the event plays so it can take input.
				content.RetControl();

				while (!playEnd)
				{
					yield return null;
				}

				yield return StartCoroutine(EndPlayEvent());
			}
			// Cleared only after EndPlayEvent has shown the parent again.
			playDigest = false;
		}


		Debug.Log("StoryDigestContentSubEvlatroHistory.PlayStoryDigest() E");
	}
	internal IEnumerator EndPlayEvent()
	{
		Debug.Log("StoryDigestContentSubEvlatroHistory.EndPlayEvent() S");
		Debug.Log("イベント再生 終了");
		// FindObjectOfType returns one instance at most, so one boss HP bar and one mission
		// objective are removed per call.
		RaidBoss_HP_Bar bossHpBar = UnityEngine.Object.FindObjectOfType<RaidBoss_HP_Bar>();
		if (bossHpBar != null)
		{
			UnityEngine.Object.Destroy(bossHpBar.gameObject);
		}

		MissionObjective missionObjective = UnityEngine.Object.FindObjectOfType<MissionObjective>();
		if (missionObjective != null)
		{
			UnityEngine.Object.Destroy(missionObjective.gameObject);
		}

		// Input is blocked again until the parent's display-in finishes.
		content.SetControl(false);
		storyDigestContent.LocalVisible = true;
		storyDigestContent.DispInAll();
		while (!storyDigestContent.IsDispInAllEnd())
		{
			yield return null;
		}

		content.RetControl();
		Debug.Log("StoryDigestContentSubEvlatroHistory.EndPlayEvent() E");
	}
}
