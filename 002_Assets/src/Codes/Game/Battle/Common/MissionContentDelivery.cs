/*
 * Wraps the mission start data that SampleMissionContent.OnInitialize receives as its delivery
 * argument.
 */
using UnityEngine;

internal class MissionContentDelivery
{
	internal MissionController.MissionStartRecieveData missionData;
	
	internal MissionContentDelivery(MissionController.MissionStartRecieveData missionData)
	{
		this.missionData = missionData;
	}
}
