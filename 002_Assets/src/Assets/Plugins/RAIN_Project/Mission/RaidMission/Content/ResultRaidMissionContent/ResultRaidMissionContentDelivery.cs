internal sealed class ResultRaidMissionContentDelivery
{
	internal readonly int raid_id;
	internal readonly IStandardContent popContent;
	internal readonly ContentFinishedCallback onPopFinished;

	internal ResultRaidMissionContentDelivery(int raid_id)
		: this(raid_id, null, null)
	{
	}

	internal ResultRaidMissionContentDelivery(int raid_id, IStandardContent popContent, ContentFinishedCallback onPopFinished)
	{
		this.raid_id = raid_id;
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;
	}
}
