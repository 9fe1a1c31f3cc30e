/// <summary>
/// Adds frame time from Init onward and reports its transition value once the total reaches
/// waitTime; for example, waitTime 1 with 0.4-second frames fires on the third Update (1.2).
/// </summary>
internal class AIFsmState_Utility_WaitTime : AIFsmState
{
	private float timer;

	private float waitTime;

	private int setTransitionValue = -1;

	internal AIFsmState_Utility_WaitTime(float waitTime, int setTransitionValue) : base("Utility_WaitTime")
	{
		this.waitTime = waitTime;
		this.setTransitionValue = setTransitionValue;
	}

	internal override void Init()
	{
		base.Init();
		this.timer = 0f;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		this.timer += deltaTime;
		if (this.timer >= this.waitTime)
		{
			this.TransitionValue = this.setTransitionValue;
		}
	}
}
