/*
 * Loads the episode_statuses table and answers questions about a given episode. Each row covers
 * episodes from its start_episode_id up to the next row's start. AfterSetup requires start ids
 * that are unique, positive and strictly ascending in stored order, because GetEpisodeStatusData
 * relies on that order. The NPC-status, age and FINIS helpers all go through that lookup and
 * return a fixed default when no row covers the episode.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// データベース：エピソード状況.
/// </summary>
internal sealed class EpisodeStatusDatabase : Database<EpisodeStatusDatabase, EpisodeStatusData> {
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	internal EpisodeStatusDatabase() : base("episode_statuses", 1) {
	}

	/// <summary>
	/// 全てのデータをDictionaryに書き込んだ後に実施する処理.
	/// </summary>
	public override void AfterSetup() {
		// Holds the start ids accepted so far. It stays sorted because each accepted id must
		// exceed the one before, which keeps BinarySearch valid.
		var ids = new List<int>();
		// Because this starts at 0, the first start_episode_id must be at least 1.
		var prevStartEpisodeId = 0;
		foreach (var data in AllData) {
			// A non-negative result means this start id was already seen. A negative result means
			// it is new.
			var listPos = ids.BinarySearch(data.start_episode_id);
			if(listPos < 0) {
				// A new id must still exceed the previous row's id. Starts 1, 10, 5 fail at 5 even
				// though 5 is not a duplicate.
				if (data.start_episode_id <= prevStartEpisodeId) {
					throw new Exception("エピソードIDが昇順で設定されていません. id=" + data.id
						+ " start_episode_id=[" + data.start_episode_id + "]");
				}
				prevStartEpisodeId = data.start_episode_id;
				ids.Add(data.start_episode_id);
			} else {
				// A repeated start id, as in 1, 10, 10, ends here with its own message.
				throw new Exception("重複したエピソードIDは設定できません. id=" + data.id
					+ " start_episode_id=[" + data.start_episode_id + "]");
			}
		}
	}

	/// <summary>
	/// エピソード状況のデータ検索.
	/// </summary>
	/// <returns>見つかったデータ.見つからない場合はnull.</returns>
	/// <param name="episode_id">エピソードID.</param>
	public static EpisodeStatusData GetEpisodeStatusData(int episode_id) {
		var allData = AllDataToArray;

		EpisodeStatusData targetData = null;

		if (allData != null) {
			/* 条件を満たすデータを検索 */
			foreach (var data in allData) {
				/* エピソードIDが引数のエピソードID以下のデータで一番大きいもの */
				if (data.start_episode_id <= episode_id) {
					// The last match in array order wins. With starts 1, 10, 20, episode 15
					// matches 1 and 10 and returns the row starting at 10. Episode 0 matches
					// nothing and returns null.
					targetData = data;
				}
			}
		}

		return targetData;
	}

	/// <summary>
	/// エピソード状況のデータ検索.
	/// </summary>
	/// <returns>見つかったデータ.見つからない場合はnull.</returns>
	/// <param name="episode_id">エピソードID.</param>
	/// <param name="npc_id">NPCのID.</param>
	public static EpisodeNpcStatus GetEpisodeNpcStatus(int episode_id, int npc_id) {
		// npcIdData and npcStatusData are read as parallel arrays, so the answer is the status at
		// the index of the matching NPC id.
		var targetData = GetEpisodeStatusData(episode_id);
		// This is kept when no row covers the episode or when the row does not list the NPC.
		var answer = EpisodeNpcStatus.Default;
		if (targetData != null){
			for (int i = 0; i < targetData.npcIdData.Length; ++i) {
				if (npc_id == targetData.npcIdData[i]) {
					// The loop does not stop at a match, so if an NPC id is listed twice the later
					// index wins.
					answer = targetData.npcStatusData[i];
				}
			}
		}
		return answer;
	}

	/// <summary>
	/// Returns true only for a valid NPC id that BondDatabase reports as a bond NPC and whose
	/// status is not Finis. An unlisted NPC gets Default and therefore counts as enabled.
	/// </summary>
	public static bool IsEnableBondAbility(int episode_id, int npc_id) {
		var answer = false;
		if (npc_id != GlobalDefinition.INVALID_ID
			&& BondDatabase.IsBond(npc_id)) {
			var npc_status = EpisodeStatusDatabase.GetEpisodeNpcStatus(episode_id, npc_id);
			answer = npc_status != EpisodeNpcStatus.Finis;
		}
		return answer;
	}

	/// <summary>
	/// エピソード状況（経過時間）を元に 経過時間タイプを返す
	/// </summary>
	/// <returns>経過時間タイプ</returns>
	/// <param name="episode_id">エピソードID</param>
	public static AgeId GetAgeId(int episode_id) {
		var statusData = GetEpisodeStatusData(episode_id);
		// Episodes before the first row's start fall back to Age1.
		var answer = AgeId.Age1;
		if (statusData != null) {
			answer = statusData.age_id;
		}
		return answer;
	}

	/// <summary>
	/// FINISの状態を取得する.
	/// </summary>
	/// <returns>ファイナス状態</returns>
	/// <param name="episode_id">FINISが存在しているかを調べたいエピソードID</param>
	public static FinisStatus GetFinisStatus(int episode_id) {
		var statusData = GetEpisodeStatusData(episode_id);
		var answer = FinisStatus.Default;
		if (statusData != null) {
			answer = statusData.finis_status;
		}
		return answer;
	}

	/// <summary>
	/// エピソード状況（ファイナス状態）を元に ファイナスかどうかのフラグを返す
	/// </summary>
	/// <returns>ファイナスフラグ。trueなら、ファイナス状態</returns>
	/// <param name="episode_id">ファイナスが存在しているかを調べたいエピソードID</param>
	public static bool IsFinis(int episode_id) {
		var answer = false;
		var status = GetFinisStatus(episode_id);
		// Both Finis and FinisTerraceBlockade count as FINIS here. IsFinisTerraceBlockade tests
		// only the narrower state.
		answer = status == FinisStatus.Finis || status == FinisStatus.FinisTerraceBlockade;
		return answer;
	}

	/// <summary>
	/// エピソード状況（ファイナス状態）を元に テラス封鎖状態かどうか
	/// </summary>
	/// <returns>trueなら、テラス封鎖状態</returns>
	/// <param name="episode_id">ファイナスが存在しているかを調べたいエピソードID</param>
	public static bool IsFinisTerraceBlockade(int episode_id) {
		var answer = false;
		var status = GetFinisStatus(episode_id);
		answer = status == FinisStatus.FinisTerraceBlockade;
		return answer;
	}

	/// <summary>
	/// データ生成.
	/// </summary>
	/// <returns>生成データ.</returns>
	/// <param name="reader">対象インスタンスを保持しているバイナリ.</param>
	internal override DatabaseData Create(BinaryReader reader) {
		// Called once per record while the table is read. The record reads its own fields from the
		// reader's current position.
		var data = new EpisodeStatusData();
		data.Deserialize(reader);
		return data;
	}
}
