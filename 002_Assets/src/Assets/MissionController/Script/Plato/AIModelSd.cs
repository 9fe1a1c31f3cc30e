/// <summary>
/// An AIModel subclass whose overrides only forward to the base or return empty text.
/// </summary>
internal class AIModelSd : AIModel
{
	internal override void Initialize()
	{
		base.Initialize();
	}

	internal override void Reset()
	{
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
	}

	internal override string DebugLogText()
	{
		return string.Empty;
	}
}
