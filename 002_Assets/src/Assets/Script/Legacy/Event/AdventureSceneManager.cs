// Written from its caller (AdventureManager): the scenes an adventure plays in.
internal enum AdventureSceneManager
{
	Empty,
}
