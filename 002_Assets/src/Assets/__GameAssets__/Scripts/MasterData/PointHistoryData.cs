/*
 * Plain record of one point history entry, naming the other user involved, the action type,
 * several texts, a point breakdown, a read flag and a creation time; AfterSetup does nothing.
 */
using System;

[global::System.Serializable]
internal class PointHistoryData : DataBasis
{
	internal static readonly string KEY_NAME = "id";

	// NOTE : サーバーからもらえないParam はデフォルト値を入れておく
	internal int id;
	internal int type;
	internal string target_user_name = string.Empty;
	internal int target_user_id;
	internal SchoolClass target_user_class_id = SchoolClass.Class12;
	internal int target_user_level;
	internal PointHistoryType action_type;
	internal string identification_key = string.Empty;
	internal string introduction_text = string.Empty;
	internal string greeting_text = string.Empty;
	/// <summary>
	/// Starts as an empty detail object rather than null.
	/// </summary>
	internal PointHistoryDetailData point_detail = new PointHistoryDetailData();
	internal Bool is_read;
	internal UnixTimeForServer created_at = new UnixTimeForServer();

	public PointHistoryData()
	{
	}

	public override void AfterSetup()
	{
	}
}
