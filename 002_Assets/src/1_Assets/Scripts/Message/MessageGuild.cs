/// <summary>
/// Base for the guild requests. It hands the base class one shared static predicate that decides
/// which result codes count as supported errors for guild operations. The predicate logs the
/// incoming code and its decision.
/// </summary>
[System.Serializable]
class MessageGuild : MenuMessageBase
{
	internal MessageGuild(FinishedCallback onFinished)
		: base((resultCode) => IsErrorSupport(resultCode), onFinished)
	{
	}

	/// <summary>
	/// Returns true only for the seventeen guild codes listed in the switch. Any other code yields
	/// false, and that includes Success. For example, Guild_Not_Found returns true, while
	/// Friend_Failed_To_Add returns false.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageGuild.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;

		switch(resultCode)
		{
		case MessageResultCode.Guild_Enough_Member_Num1:					// 900.ギルド最小人数に達していません
		case MessageResultCode.Guild_Enough_Member_Num2:					// 901.ギルド最大人数に達しています
		case MessageResultCode.Guild_Not_Found:								// 902.ギルドが見つからない
		case MessageResultCode.Guild_Wrong_User_State:						// 903.対象ユーザの状態が不正
		case MessageResultCode.Guild_SubLeader_Num_Over:					// 904.サブリーダー人数が上限に達しています
		case MessageResultCode.Guild_Has_Already_Ban_Time:					// 905.対象ユーザにはすでにBAN時間が設定されています
		case MessageResultCode.Guild_Wrong_BanTime_Cancel_Right:			// 906.禁止時間を解除する権限がありません
		case MessageResultCode.Guild_Wrong_BanTime_Cancel_State:			// 907.禁止時間を解除する状態ではありません
		case MessageResultCode.Guild_Over_Ban_Time:							// 908.禁止時間が最大に達しているため変更できません
		case MessageResultCode.Guild_Not_Cancel_Guild_Manager:				// 909.意見が多数決で決まらないのでギルドは解散できません
		case MessageResultCode.Guild_Already_Set_SubLeader:					// 910.すでにサブリーダーに設定されています
		case MessageResultCode.Guild_Not_Permit_SubLeader:					// 911.サブリーダーが決まっていないのでリーダーへの委任ができません
		case MessageResultCode.Guild_Not_Exist_Guild_Manage:				// 912.ギルドの管理者がいないので操作ができません
		case MessageResultCode.Guild_Low_Pooling_GP:						// 913.積極性が不足しています
		case MessageResultCode.Guild_Not_Found_Setting_User:				// 914.指定ユーザがみつからない
		case MessageResultCode.Guild_Guild_Level_Maximum:					// 915.ギルドレベルが最大のためギルド経験値は取得できません
		case MessageResultCode.Guild_Low_Guild_Level:						// 916.ギルドが作成できるレベルではありません
			ret = true;
			break;
		}

		Debug.Log("MessageGuild.IsErrorSupport() E Ret:" + ret);
		return ret;
	}
}
