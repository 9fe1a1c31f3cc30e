// Written from its callers (EvlatroContent): values of AdventureManager.mainEvent while the Evlatro area opens.
// (AdventureManager itself reads 0 = none and 1, 3, 6, 10 = main events played from the event-quest menu.)
internal static class AdventureEventType
{
	internal const int None = 0;
	/// <summary>エリアを開いてイベントが始まるまで.</summary>
	internal const int BeforeEvent = 4;
}
