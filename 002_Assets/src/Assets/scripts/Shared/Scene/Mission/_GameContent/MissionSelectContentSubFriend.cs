using UnityEngine;
using System;
using System.Collections;

[Serializable]
internal class MissionSelectContentSubFriend : MenuContentSubBase
{
	/// <summary>
	/// 同行メンバー選択
	/// </summary>
	[SerializeField]
	internal MemberSelect memberSelect;

	/// <summary>
	/// 絆メンバー選択
	/// </summary>
	[SerializeField]
	internal BondMemberSelect bondMemberSelect;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		MissionSelectContent missionSelect = this.content as MissionSelectContent;
		if (missionSelect != null)
		{
			yield return StartCoroutine(missionSelect.RunMessageMissionGetCandidates());
		}
		MenuContentMemberSelectBase memberContent = (MenuContentMemberSelectBase)this.content;
		if (memberSelect != null)
		{
			yield return StartCoroutine(memberSelect.RunInit(memberContent.gameObject, memberContent.listFriend, memberContent.listTeam, memberContent.listGuest, memberContent.atlas));
			if (missionSelect != null)
			{
				memberSelect.SetupMissionData(missionSelect.selectStageMissionData);
			}
		}
	}
}
