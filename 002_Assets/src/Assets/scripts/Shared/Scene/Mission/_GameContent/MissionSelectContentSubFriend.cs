// MissionSelectContentSubFriend (missing from the first commit): written from its callers (MenuContentMemberSelectBase,
// RaidContent, RaidContentSubFriend derives from it): the party-select sub-scene holding the member and bond pickers.
using UnityEngine;
using System;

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
}
