/// <summary>
/// Carries the requested DecisionContent sub-scene, which is DecisionNotice when none is given and
/// cannot change after construction.
/// </summary>
internal class DecisionContentDelivery
{
	private DecisionContent.SubScene reqMode;

	internal DecisionContent.SubScene ReqMode
	{
		get
		{
			return this.reqMode;
		}
	}

	internal DecisionContentDelivery() : this(DecisionContent.SubScene.DecisionNotice)
	{
	}

	internal DecisionContentDelivery(DecisionContent.SubScene reqMode)
	{
		this.reqMode = reqMode;
	}
}
