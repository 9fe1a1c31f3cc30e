/// <summary>
/// Resource kinds run 0 to 4; this is the only public enum among these.
/// </summary>
public enum ResourceCategory
{
	Non,
	BGM,
	SE,
	Voice,
	MP,
	LimitValue
}
