/// <summary>
/// Effect size, Normal 0 or Large 1, bounded by LimitValue 2.
/// </summary>
internal enum EffectSizeType
{
	Normal = 0,
	Large = 1,
	LimitValue = 2
}
