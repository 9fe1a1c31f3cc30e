/*
 * Sends a batch withdraw for a list of user ids and counts how many the server reports as
 * successful. The request count comes from the send list at construction. The success count is
 * rebuilt from the per-user result map in the finish hook, before the base hook runs. The error
 * count is the difference between the two.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageFriendWithdraw : MessageFriend
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/withdraw";

	private int requestCount = 0;
	/// <summary>
	/// Starts at -1, so until a reply is handled GetErrorCount returns requestCount + 1; for three
	/// ids that is 4.
	/// </summary>
	private int successCount = -1;

	internal MessageFriendWithdraw(MessageSendData sendData, FinishedCallback onFinished)
		: base(onFinished)
	{
		this.SendData = sendData;
		requestCount = sendData.target_user_ids.Count;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		this.successCount = 0;
		if(success)
		{
			MessageRecieveData recvData = this.RecieveData as MessageRecieveData;
			Dictionary<int, int> result = recvData.results;
			foreach(KeyValuePair<int, int> kvp in result)
			{
				MessageResultCode resultCode2 = (MessageResultCode)kvp.Value;
				if(resultCode2 == MessageResultCode.Success)
				{
					this.successCount++;
				}
				else
				{
					// Each failing entry overwrites resultCode, so the last failure enumerated is
					// the code passed on to the base hook.
					resultCode = resultCode2;
				}
			}
		}

		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		Debug.Log(string.Concat("MessageFriendWithdraw.OnNetworkFinishedContent() Count req:", this.requestCount, " O:",
				this.successCount, " X:", this.GetErrorCount()));

		return ret;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	// リクエスト数
	internal int GetRequestCount()
	{
		return requestCount;
	}

	// 成功数
	internal int GetSuccessCount()
	{
		return successCount;
	}

	// エラー数
	internal int GetErrorCount()
	{
		return this.GetRequestCount() - this.GetSuccessCount();
	}

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal List<int> target_user_ids = new List<int>();
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	Dictionary<int, int> results = new Dictionary<int, int>();
	}
}
