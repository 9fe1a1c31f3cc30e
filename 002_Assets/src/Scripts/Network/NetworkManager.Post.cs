using System.Collections.Generic;

internal sealed partial class NetworkManager
{
	/// <summary>POST 送信 (StartSend と同じ)</summary>
	internal static void Post(object idnt, FinishCallback onFinish, string url, Dictionary<string, string> headers, byte[] postData, string contentType)
	{
		StartSend(idnt, onFinish, url, headers, postData, contentType);
	}

	/// <summary>直近の通信エラーの内容 (なければ null)</summary>
	internal static string exceptionText
	{
		get { return debugErrorMessage; }
	}
}
