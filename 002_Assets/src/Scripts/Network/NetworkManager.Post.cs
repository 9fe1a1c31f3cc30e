// NetworkManager's other half (missing from the first commit, written from its caller Message): Message asks
// for Post and exceptionText; the present NetworkManager has them as StartSend and debugErrorMessage. The menus ask
// whether it is busy (and with which messages).
using System.Collections.Generic;

internal sealed partial class NetworkManager
{
	/// <summary>Post で送信中の要求の識別子 (Message はクラス名を渡す)</summary>
	private static readonly List<object> postingIdnts = new List<object>();

	/// <summary>POST 送信 (StartSend と同じ; 応答までの間 識別子を覚える)</summary>
	internal static void Post(object idnt, FinishCallback onFinish, string url, Dictionary<string, string> headers, byte[] postData, string contentType)
	{
		if (onFinish == null)
		{
			StartSend(idnt, null, url, headers, postData, contentType);
			return;
		}
		postingIdnts.Add(idnt);
		StartSend(idnt, delegate(object finishedIdnt, bool success, string html)
		{
			postingIdnts.Remove(idnt);
			return onFinish(finishedIdnt, success, html);
		}, url, headers, postData, contentType);
	}

	/// <summary>通信中か</summary>
	internal static bool IsBusy
	{
		get { return isRequestBusy; }
	}

	/// <summary>レイドの状態かチーム掲示板を取得中か</summary>
	internal static bool IsMessageRaidGetStatusOrGetTeamBoard
	{
		get
		{
			return postingIdnts.Exists(idnt => idnt is string name
				&& (name.StartsWith("MessageRaidGetStatus", System.StringComparison.Ordinal) || name == "MessageTeamBoardGetMessages"));
		}
	}

	/// <summary>直近の通信エラーの内容 (なければ null)</summary>
	internal static string exceptionText
	{
		get { return debugErrorMessage; }
	}
}
