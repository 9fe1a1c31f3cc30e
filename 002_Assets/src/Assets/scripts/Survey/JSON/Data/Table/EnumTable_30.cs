internal enum EpisodeNpcStatus
{
	Default = 0,
	Glasses = 1,
	NonGlasses = 2,
	Finis = 3
}
