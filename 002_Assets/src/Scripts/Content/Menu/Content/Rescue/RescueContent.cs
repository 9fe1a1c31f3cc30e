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
