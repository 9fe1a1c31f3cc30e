internal enum AdventureSceneManager
{
	Empty,
}
