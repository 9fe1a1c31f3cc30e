/*
 * Holds one player's progress on a mission (success and failure counts, score, clear time) and
 * derives status flags and a rank by comparing it with the mission's master row, looked up by
 * mission_id. Both non-default constructors end in AfterSetup, so missionData is filled before
 * IsCleared, IsUnlocked or GetRank read it. IsUnlocked also consults other missions' statuses and
 * the user's current episode.
 */
using System;

[global::System.Serializable]
internal sealed class MissionStatusData : DataBasis
{
	internal static readonly string KEY_NAME = "mission_id";

	internal readonly int mission_id;
	internal int succeeded_count;
	internal int failed_count;
	internal bool is_played;
	internal int total_score;
	internal int clear_time;
	internal int ability_kill;

	/// <summary>
	/// Excluded from serialization and filled by AfterSetup from mission_id.
	/// </summary>
	[NonSerialized]
	internal MissionData missionData;


	MissionStatusData()
	{
	}

	internal MissionStatusData(int missionId)
	{
		mission_id = missionId;
		succeeded_count = 0;
		AfterSetup();
	}

	internal MissionStatusData(MissionStatusDataForServer serverData)
	{
		mission_id = serverData.mission_id;
		succeeded_count = serverData.succeeded_count;
		failed_count = serverData.failed_count;
		is_played = serverData.is_played;
		total_score = serverData.total_score;
		clear_time = serverData.clear_time;
		ability_kill = serverData.ability_kill;
		AfterSetup();
	}

	public override void AfterSetup()
	{
		missionData = Database<MissionDatabase, MissionData>.Get(mission_id);
	}

	internal bool IsNew
	{
		// New means no recorded attempts: 0 successes and 0 failures gives true, while a single
		// failure gives false.
		get { return succeeded_count + failed_count <= 0; }
	}

	internal bool IsCleared
	{
 		get { return succeeded_count >= missionData.clear_time; }
	}

	internal bool IsBeforeCleared
	{
		// Tests whether the threshold was already met before the latest success: with clear_time
		// 3, succeeded_count 4 gives true but 3 gives false.
		get { return (succeeded_count - 1) >= missionData.clear_time; }
	}

	internal bool IsUnlocked
	{
		get
		{
			int unlockMissionId = missionData.unlock_mission_id;
			// A mission with a prerequisite stays locked until that mission's status counts as
			// cleared.
			if (unlockMissionId != GlobalDefinition.INVALID_VALUE)
			{
				if (!GameManager.MissionStatuses.GetListItemAtType(unlockMissionId).IsCleared)
				{
					return false;
				}
			}

			if (missionData.current_episode_id > GameManager.UserData.ReferenceValue.episode_id)
			{
				return false;
			}

			return true;
		}
	}

	internal MissionData.Rank GetRank()
	{
		// Without a positive clear_time the score is ignored and rank C is returned.
		if (clear_time <= 0)
		{
			return MissionData.Rank.RankC;
		}

		// Thresholds are checked from highest down, so with S 1000, A 500 and B 200, a score of
		// 600 yields A.
		if (total_score >= missionData.rank_s_score)
		{
			return MissionData.Rank.RankS;
		}
		if (total_score >= missionData.rank_a_score)
		{
			return MissionData.Rank.RankA;
		}
		if (total_score >= missionData.rank_b_score)
		{
			return MissionData.Rank.RankB;
		}

		return MissionData.Rank.RankC;
	}
}
