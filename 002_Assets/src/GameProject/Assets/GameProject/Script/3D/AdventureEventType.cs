internal static class AdventureEventType
{
	internal const int None = 0;
	/// <summary>エリアを開いてイベントが始まるまで.</summary>
	internal const int BeforeEvent = 4;
}
