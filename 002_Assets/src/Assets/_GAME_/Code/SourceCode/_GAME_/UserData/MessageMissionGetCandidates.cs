/*
 * Fetches the friend, team and guest users a player may take into a mission. IsErrorSupport marks
 * no result code as supported. The static ChangeList overloads convert the returned user lists
 * into MissionGuestData for callers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMissionGetCandidates : MenuMessageBase
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/get_candidates";

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		bool result = false;

		Debug.Log("MessageMissionGetCandidates.IsErrorSupport() S resultCode:" + resultCode);

		Debug.Log("MessageMissionGetCandidates.IsErrorSupport() E Ret:" + result);

		return result;
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<UserListFriendData> friend;

		internal List<UserListData> team;

		internal List<UserListData> guest;
	}

	internal MessageMissionGetCandidates(Message.FinishedCallback onFinished)
	: base(new MenuMessageBase.DelegateIsErrorSupport(IsErrorSupport),
		  onFinished)
	{
	}

	internal static List<MissionGuestData> ChangeList(List<UserListData> srcList, bool isTeamMember)
	{
		// A null source yields an empty list rather than null, so callers can iterate the result
		// directly.
		if (srcList != null)
		{
			int count = srcList.Count;
			List<MissionGuestData> dstList = new List<MissionGuestData>(count);
			for (int i = 0; i < count; i++)
			{
				// The same isTeamMember flag goes to every converted entry, so team and guest
				// lists need separate calls.
				MissionGuestData dst = new MissionGuestData(srcList[i], isTeamMember);
				dstList.Add(dst);
			}

			return dstList;
		}

		return new List<MissionGuestData>();
	}

	internal static List<MissionGuestData> ChangeList(List<UserListFriendData> srcList)
	{
		if (srcList != null)
		{
			int count = srcList.Count;
			List<MissionGuestData> dstList = new List<MissionGuestData>(count);
			for (int i = 0; i < count; i++)
			{
				// Friend entries use the constructor that takes no team flag.
				MissionGuestData dst = new MissionGuestData(srcList[i]);
				dstList.Add(dst);
			}

			return dstList;
		}

		return new List<MissionGuestData>();
	}
}
