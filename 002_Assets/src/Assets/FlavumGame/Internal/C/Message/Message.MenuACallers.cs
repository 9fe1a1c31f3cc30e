// Message, more of its other half (missing from the first commit, written from its callers in the home, profile,
// shop, mail, friend, SNS, serial code and login bonus screens): older names of the request options, of the
// received data and of the result. As in Message.MenuCallers.cs, the options are kept on the message (this client
// sends every request the same way); the ones that turn the error popup off stand for ignoreError.
using System.Collections;

internal abstract partial class Message
{
	//============================================================
	// 送信の指定 (旧名)
	//============================================================

	internal bool UseCache { get; set; }
	internal bool isNextReady { get; set; }
	internal bool keepActionPoint { get; set; }
	internal bool isDispAllFinishAfterCloseFinished { get; set; }
	internal bool isForce { get; set; }
	internal bool isMenuMessage { get; set; }
	internal bool networkErrorRetry { get; set; }
	internal bool IsShopContent { get; set; }

	/// <summary>送信中は画面の操作を止める (isLoadingOn)</summary>
	internal void SetSystemBlind()
	{
		isLoadingOn = true;
	}

	/// <summary>失敗してもエラーのポップアップを出さない (呼ぶ側が結果を見る)</summary>
	internal bool suppressDefaultError
	{
		get { return ignoreError; }
		set { ignoreError = value; }
	}

	internal bool isManualErrorHandling
	{
		get { return ignoreError; }
		set { ignoreError = value; }
	}

	/// <summary>失敗したらエラーのポップアップを出す</summary>
	internal bool isApiErrorDisplayEnabled
	{
		get { return !ignoreError; }
		set { ignoreError = !value; }
	}

	/// <summary>エラーのポップアップを出さずに送る</summary>
	internal IEnumerator ExcludeErrorHandlingRun()
	{
		ignoreError = true;
		return Send();
	}

	//============================================================
	// 受信・結果 (旧名)
	//============================================================

	internal DataBasis recv { get { return Property_Receive; } }
	internal DataBasis recvData { get { return Property_Receive; } }
	internal DataBasis returnData { get { return Property_Receive; } }
	internal DataBasis Response { get { return Property_Receive; } }
	internal DataBasis Reply { get { return Property_Receive; } }

	internal bool apiResult { get { return Property_Success; } }
	internal bool IsSucceeded { get { return Property_Success; } }
	internal bool isCompleted { get { return Property_Success; } }
	internal bool isError { get { return !Property_Success; } }
}
