// Written from its caller (AdventureCommandAdditionalContent): the render layers an adventure puts its
// additional contents on (Unity user layers; the number is a guess like LayerDefinition's).
internal enum Layer
{
	/// <summary>背景 (キャラクターの後ろ).</summary>
	BG = 9,
}
