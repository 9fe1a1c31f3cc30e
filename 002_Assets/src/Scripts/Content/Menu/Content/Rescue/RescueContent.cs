// Stand-in for the game's RescueContent (missing from the first commit), written from its callers
// (RescueContentDelivery in Content/Menu/Content/Raid/RaidContent.cs): only its sub-scene names.

/// <summary>
/// 救援メニュー
/// </summary>
internal class RescueContent
{
	internal enum SubScene
	{
		RescueCandidate,
	}
}
