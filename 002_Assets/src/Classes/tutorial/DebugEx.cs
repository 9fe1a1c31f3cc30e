// Written from its caller (AdventurePanel): the adventure's debug log, handed to the game's Debug.
internal static class DebugEx
{
	internal static void Log(object message)
	{
		Debug.Log(message);
	}
}
