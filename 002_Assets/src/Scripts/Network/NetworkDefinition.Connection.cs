internal static partial class NetworkDefinition
{
	/// <summary>直近の通信が接続エラーだったか</summary>
	internal static bool isConnectError
	{
		get { return NetworkManager.debugErrorMessage != null; }
	}

	internal static bool isRetConnectError
	{
		get { return isConnectError; }
	}

	internal static bool isConnectionClosure
	{
		get { return isConnectError; }
	}
}
