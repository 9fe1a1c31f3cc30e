/// <summary>
/// Fades the mission screen out, passing 0.5 when the saved battle speed is Fast and using the
/// default fade otherwise, then reports the transition value given to the constructor.
/// </summary>
internal class AIFsmState_Utility_BattleFadeOut : AIFsmState
{
	private int setTransitionValue = -1;

	internal AIFsmState_Utility_BattleFadeOut(int setTransitionValue) : base("Utility_BattleFadeOut")
	{
		this.setTransitionValue = setTransitionValue;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		MissionController instance = MissionController.Instance;
		if (SaveDataManager.Instance.battleSpeed != BattleSpeed.Fast)
		{
			instance.screen.FadeOut();
		}
		else
		{
			instance.screen.FadeOut(0.5f);
		}
		this.TransitionValue = this.setTransitionValue;
	}
}
