// Game class Dbg (missing from the first commit), written from its callers: the progress dialog traces its steps
// with Dbg.Log, the game's Debug.Log under a short name.
internal static class Dbg
{
	internal static void Log(object message)
	{
		Debug.Log(message);
	}
}
