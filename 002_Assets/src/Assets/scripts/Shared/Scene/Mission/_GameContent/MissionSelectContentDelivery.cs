/*
 * Carries the requested sub scene and the area, mission and cleared mission ids into
 * MissionSelectContent, and the constructor sets all four fields.
 */
using UnityEngine;

internal class MissionSelectContentDelivery
{
	internal MissionSelectContent.SubScene reqMode;

	internal int selectAreaId = GlobalDefinition.INVALID_ID;

	internal int selectMissionId = GlobalDefinition.INVALID_ID;

	internal int clearMissionId = GlobalDefinition.INVALID_ID;

	internal MissionSelectContentDelivery(MissionSelectContent.SubScene reqMode, int areaId, int missionId, int clearMissionId)
	{
		this.reqMode = reqMode;
		selectAreaId = areaId;
		selectMissionId = missionId;
		this.clearMissionId = clearMissionId;
	}
}
