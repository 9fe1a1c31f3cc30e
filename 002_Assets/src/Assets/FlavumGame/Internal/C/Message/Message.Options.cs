// Message's other half, continued (missing from the first commit, written from the menus that use them): more
// names the callers use for the result and the received data (version drift), and the options a menu sets on a
// message before it runs it. Those about the error dialog go to IsAutoErrorDialog; the others (indicator, retry,
// loading screen, dummy data, revision...) only change how the original client showed the exchange or what it
// sent when testing: this client keeps the setting and sends the message the same way.
using System;
using System.Collections;

internal abstract partial class Message
{
	/// <summary>例外コード (通信が正常に終わったか)</summary>
	internal enum ExceptionCode
	{
		OK,
		Connect,
		Error,
	}

	//============================================================
	// 結果 (別名)
	//============================================================

	internal bool isCompleted { get { return Property_Finished; } }
	internal bool isSendResult { get { return Property_Success; } }
	internal bool IsSucceeded { get { return Property_Success; } }
	internal bool apiResult { get { return Property_Success; } }
	internal bool responseHandled { get { return Property_Success; } }
	internal bool isError { get { return !Property_Success; } }
	internal MessageErrorType err { get { return Property_Error; } }

	internal ExceptionCode exceptionCode
	{
		get
		{
			switch (Property_Error)
			{
				case MessageErrorType.Non:
					return ExceptionCode.OK;
				case MessageErrorType.Connect:
					return ExceptionCode.Connect;
				default:
					return ExceptionCode.Error;
			}
		}
	}

	//============================================================
	// 受信データ (別名)
	//============================================================

	internal DataBasis Reply { get { return Property_Receive; } }
	internal DataBasis Response { get { return Property_Receive; } }
	internal DataBasis recvData { get { return Property_Receive; } }
	internal DataBasis recv { get { return Property_Receive; } }
	internal DataBasis returnData { get { return Property_Receive; } }
	internal DataBasis result { get { return Property_Receive; } }
	internal DataBasis aajm { get { return Property_Receive; } }
	internal DataBasis MessageRecieveDataIns { get { return Property_Receive; } }
	internal DataBasis messageResult { get { return Property_Receive; } }

	internal T GetRecieveData<T>() where T : DataBasis
	{
		return Property_Receive as T;
	}

	//============================================================
	// エラーダイアログ
	//============================================================

	internal bool ignoreError { get { return !IsAutoErrorDialog; } set { IsAutoErrorDialog = !value; } }
	internal bool suppressDefaultError { get { return !IsAutoErrorDialog; } set { IsAutoErrorDialog = !value; } }
	internal bool isManualErrorHandling { get { return !IsAutoErrorDialog; } set { IsAutoErrorDialog = !value; } }
	internal bool isApiErrorDisplayEnabled { get { return IsAutoErrorDialog; } set { IsAutoErrorDialog = value; } }

	/// <summary>エラー処理を呼び出し元がする送信</summary>
	internal IEnumerator ExcludeErrorHandlingRun()
	{
		IsAutoErrorDialog = false;
		return Send();
	}

	//============================================================
	// 表示・送信の指定 (覚えるだけ)
	//============================================================

	internal bool isMenuNoWait { get; set; }
	internal bool isMenuMessage { get; set; }
	internal bool isNextReady { get; set; }
	internal bool isBackground { get; set; }
	internal bool isDispIndicator { get; set; }
	internal bool disableProgressView { get; set; }
	internal bool isLoadingOn { get; set; }
	internal bool isDispAllFinishAfterCloseFinished { get; set; }
	internal bool isRetry { get; set; }
	internal bool networkErrorRetry { get; set; }
	internal bool isForce { get; set; }
	internal bool isForceSend { get; set; }
	internal bool sendSetDummyData { get; set; }
	internal bool Revision { get; set; }
	internal bool RestrictionOfRevision { get; set; }
	internal bool isUpdateClearQuest { get; set; }
	internal bool keepActionPoint { get; set; }
	internal bool isReReinforceItem { get; set; }
	internal bool appeal { get; set; }
	internal bool yhp { get; set; }
	internal bool IsShopContent { get; set; }

	/// <summary>画面を隠す (システムのブラインド) 指定</summary>
	internal bool IsSystemBlind { get; private set; }

	internal void SetSystemBlind()
	{
		IsSystemBlind = true;
	}
}
