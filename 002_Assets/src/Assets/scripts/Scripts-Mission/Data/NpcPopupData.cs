/*
 * Describes one NPC popup built from an NPC requirement record. The constructor copies the
 * requirement's NPC, motion, popup point, icon, function and quest group, then resolves the NPC's
 * database entry and status. npcData and npcStatusData are NonSerialized, so they are empty after
 * deserialization until AfterSetup runs again. CompereTo orders popups, and CheckPopup decides
 * whether a new requirement may join an existing list.
 */
using System;
using System.Collections.Generic;


[Serializable]
sealed class NpcPopupData : DataBasis
{
	internal readonly int npcId;
	internal readonly int npcMotionId;
	internal readonly int popupPointId;
	internal readonly NpcPopupIcon popupIconId;
	internal readonly NpcFunctionType functionId;
	internal readonly int questGroupId;
	internal readonly RequirementCommonNpcData requirementData;
	[NonSerialized]
	internal NpcData npcData = null;
	[NonSerialized]
	internal NpcStatusData npcStatusData = null;


	private NpcPopupData() {}
	internal NpcPopupData(RequirementCommonNpcData requirementData)
	{
		this.requirementData = requirementData;
		npcId = requirementData.npc_id;
		npcMotionId = requirementData.npc_motion_id;
		popupPointId = requirementData.popup_point_id;
		popupIconId = requirementData.popup_icon_id;
		functionId = requirementData.function_id;
		questGroupId = requirementData.quest_group_id;
		// Resolves the lookups at once, so a newly built popup needs no separate setup call.
		AfterSetup();
	}
	public override void AfterSetup()
	{
		npcData = Database<NpcDatabase, NpcData>.Get(npcId);
        npcStatusData = GameManager.NpcStatuses.GetListItemAtType(npcId);
	}

	internal bool CallEvent(System.Action onCompleted)
	{
		// Passes the work to the stored requirement, which must not be null.
		return requirementData.CallEvent(onCompleted);
	}

	/// <summary>
	/// Compares by popup point first, then by NPC id on a tie, then by icon id on a second tie.
	/// Only popups equal on all three compare as 0.
	/// </summary>
	internal int CompereTo(NpcPopupData target)
	{
		int result = Utility.IntCompereTo(popupPointId, target.popupPointId);
		if (result == 0) {
			result = Utility.IntCompereTo(npcId, target.npcId);
			if (result == 0) {
				result = Utility.IntCompereTo((int)popupIconId, (int)target.popupIconId);
			}
		}
		return result;
	}

	/// <summary>
	/// Rejects the requirement if any listed popup shares its NPC or its popup point. An empty
	/// table always accepts.
	/// </summary>
	internal static bool CheckPopup(RequirementCommonNpcData requirementData, List<NpcPopupData> table)
	{
		foreach (NpcPopupData data in table) {
			if (data.npcId == requirementData.npc_id) {
				return false;
			}
			if (data.popupPointId == requirementData.popup_point_id) {
				return false;
			}
		}
		return true;
	}
}
