internal static class Dbg
{
	internal static void Log(object message)
	{
		Debug.Log(message);
	}
}
