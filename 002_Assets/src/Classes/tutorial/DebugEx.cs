internal static class DebugEx
{
	internal static void Log(object message)
	{
		Debug.Log(message);
	}
}
