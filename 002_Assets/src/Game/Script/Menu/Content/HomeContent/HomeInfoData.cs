using System;
using System.Collections.Generic;

/// <summary>
/// ホームの情報 (サーバから; GameManager.HomeInfoData に置かれる).
/// </summary>
[Serializable]
internal class HomeInfoData : DataBasis
{
	internal int raid_id;
	internal RaidState raid_state = RaidState.OutsidePeriod;
	internal long raid_enemy_hp;
	internal RaidResult raid_result;
	internal Dictionary<int, int> decision_results;
	internal Bool decision_flg = Bool.False;
	internal List<MaintenanceInfoData> maintenance_info;
	/// <summary>バッジの数 (プレゼント・フレンド申請・新しい履歴・メール・作戦会議の書き込み).</summary>
	internal int delivery_cnt;
	internal int friend_request_cnt;
	internal int new_point_history_count;
	internal int mail_cnt;
	internal int team_board_message_cnt;

	public HomeInfoData()
	{
	}

	/// <summary>ホームの情報も送る返信 (user/get_user_full) から</summary>
	internal HomeInfoData(DataBasis reply)
	{
		ReplyFieldCopy.FieldsByName(this, reply);
	}

	/// <summary>レイドの状態が条件に合うか.</summary>
	internal bool IsConditionRaidStateValid(RequirementRaidState conditionRaidState)
	{
		return RequirementCommonData.IsConditionRaidStateValid(conditionRaidState, raid_id, raid_state, raid_enemy_hp, raid_result);
	}

	/// <summary>期間内のお知らせ (メンテナンス・告知・重要・予定).</summary>
	internal List<MaintenanceInfoData> GetEnableMaintenanceInfoList()
	{
		return GetEnableList(data => data.IsMaintenanceInfo || data.IsAnnouncementInfo || data.IsImportantInfo);
	}

	/// <summary>期間内の予定 (スケジュール).</summary>
	internal List<MaintenanceInfoData> GetEnableScheduleInfoList()
	{
		return GetEnableList(data => data.IsScheduleInfo);
	}

	/// <summary>期間内の重要なお知らせ.</summary>
	internal List<MaintenanceInfoData> GetEnableImportantInfoList()
	{
		return GetEnableList(data => data.IsImportantInfo);
	}

	/// <summary>
	/// place に出すメンテナンス情報のうち一番先に始まるもの (無ければ null).
	/// </summary>
	internal MaintenanceInfoData GetDispEnableTopPriorityMaintenanceInfo(MaintenanceInfoDispPlaceCategory place)
	{
		MaintenanceInfoData top = null;
		foreach (MaintenanceInfoData data in GetEnableList(data => data.IsMaintenanceInfo && data.disp_place == place))
		{
			if (top == null || data.start_at < top.start_at)
			{
				top = data;
			}
		}
		return top;
	}

	private List<MaintenanceInfoData> GetEnableList(Predicate<MaintenanceInfoData> match)
	{
		List<MaintenanceInfoData> list = new List<MaintenanceInfoData>();
		if (maintenance_info == null)
		{
			return list;
		}
		DateTime now = GameManager.ServerTime;
		foreach (MaintenanceInfoData data in maintenance_info)
		{
			if (data != null && data.IsEnable(now) && match(data))
			{
				list.Add(data);
			}
		}
		return list;
	}
}

/// <summary>
/// お知らせ 1 件 (メンテナンス・告知・重要・予定; サーバから).
/// </summary>
[Serializable]
internal sealed class MaintenanceInfoData : DataBasis
{
	internal int id;
	internal MaintenanceInfoCategory category = MaintenanceInfoCategory.Normal;
	internal MaintenanceInfoDispPlaceCategory disp_place = MaintenanceInfoDispPlaceCategory.Menu;
	internal string text;
	internal string url;
	/// <summary>メンテナンスの開始.</summary>
	internal UnixTimeForServer start_at = new UnixTimeForServer();
	/// <summary>お知らせを出す期間.</summary>
	internal UnixTimeForServer disp_start_at = new UnixTimeForServer();
	internal UnixTimeForServer disp_end_at = new UnixTimeForServer();

	internal bool IsMaintenanceInfo
	{
		get { return category == MaintenanceInfoCategory.Normal || category == MaintenanceInfoCategory.Urgency; }
	}

	internal bool IsAnnouncementInfo
	{
		get { return category == MaintenanceInfoCategory.Announcement || category == MaintenanceInfoCategory.AnnouncementEvent; }
	}

	internal bool IsImportantInfo
	{
		get { return category == MaintenanceInfoCategory.Important; }
	}

	internal bool IsScheduleInfo
	{
		get { return category == MaintenanceInfoCategory.Schedule; }
	}

	/// <summary>開始までの時間.</summary>
	internal TimeSpan GetStartTimeLeft
	{
		get { return start_at.ToDateTime() - GameManager.ServerTime; }
	}

	/// <summary>now に出すお知らせか.</summary>
	internal bool IsEnable(DateTime now)
	{
		return disp_start_at.ToDateTime() <= now && now < disp_end_at.ToDateTime();
	}
}
