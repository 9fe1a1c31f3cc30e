using System;
using System.Collections.Generic;

/// <summary>
/// ユーザーのレイドの状態
/// </summary>
[Serializable]
internal sealed class RaidUserStatusData : DataBasis
{
	internal int user_id;
	internal Job job_id;
	internal int raid_level;
	internal int raid_level_middle;
	internal int raid_level_high;
	internal int raid_level_overtop;
	internal int raid_exp;
	internal int raid_exp_middle;
	internal int raid_exp_high;
	internal int job_ability_count;
}

/// <summary>
/// GameManager.RaidStatusData が持つレイドの状態
/// </summary>
[Serializable]
internal sealed class RaidStatusData : DataBasis
{
	internal RaidUserStatusData user_raid = new RaidUserStatusData();

	public RaidStatusData()
	{
	}

	/// <summary>
	/// 受信データ (raid/get_status などの MessageRecieveData) の同じ名前のフィールドから作る
	/// </summary>
	internal RaidStatusData(object src)
	{
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		foreach (System.Reflection.FieldInfo field in GetType().GetFields(flags))
		{
			System.Reflection.FieldInfo from = src.GetType().GetField(field.Name, flags);
			if (from != null && field.FieldType.IsAssignableFrom(from.FieldType))
			{
				field.SetValue(this, from.GetValue(src));
			}
		}
	}
}

/// <summary>
/// レイドのチームのメンバー
/// </summary>
[Serializable]
internal sealed class RaidTeamMemberData : DataBasis
{
	internal int user_id;
	internal string char_name;
	internal Sex sex;
	internal int level;
	internal SchoolClass class_id;
	internal Job job_id;
	internal int job_level;
	internal string comment;
	internal UnixTimeForServer battled_at;

	/// <summary>
	/// 一覧の並びのキー (RaidContentSubPlatoonMemberList が大きい順に出す)：最後に戦った時刻 (UNIX 秒)、同じならユーザーID。
	/// </summary>
	internal long sortKey
	{
		get { return ((battled_at != null) ? battled_at.ToInt64() : 0L) * 1000000000L + user_id; }
	}
}

/// <summary>
/// レイドのチームのメンバーが持つジョブアビリティ
/// </summary>
[Serializable]
internal sealed class RaidJobAbilityStatusData : DataBasis
{
	internal string id;
	internal int user_id;
	internal int ability_id;
}
