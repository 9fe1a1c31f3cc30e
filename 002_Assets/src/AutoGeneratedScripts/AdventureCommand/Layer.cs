internal enum Layer
{
	/// <summary>背景 (キャラクターの後ろ).</summary>
	BG = 9,
}
