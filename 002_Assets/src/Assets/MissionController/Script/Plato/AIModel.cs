/// <summary>
/// A base for AI models whose Initialize, Start, Reset, Update and debug text all do nothing.
/// </summary>
internal class AIModel
{
	internal virtual void Initialize()
	{
	}

	internal virtual void Start()
	{
	}

	internal virtual void Reset()
	{
	}

	internal virtual void Update(float deltaTime)
	{
	}

	internal virtual string DebugLogText()
	{
		return string.Empty;
	}
}
