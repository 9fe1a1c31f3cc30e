/// <summary>
/// Carries the mission start data to the raid mission content. It keeps the reference it is given.
/// </summary>
internal class RaidMissionContentDelivery
{
	internal MissionController.MissionStartRecieveData missionData;

	internal RaidMissionContentDelivery(MissionController.MissionStartRecieveData missionData)
	{
		this.missionData = missionData;
	}
}
