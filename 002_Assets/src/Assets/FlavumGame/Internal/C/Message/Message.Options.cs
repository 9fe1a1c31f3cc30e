using System;
using System.Collections;

internal abstract partial class Message
{
	//============================================================
	// 結果 (別名)
	//============================================================

	internal bool isCompleted { get { return Property_Finished; } }
	internal bool IsSucceeded { get { return Property_Success; } }
	internal bool apiResult { get { return Property_Success; } }
	internal bool isError { get { return !Property_Success; } }

	//============================================================
	// 受信データ (別名)
	//============================================================

	internal DataBasis Reply { get { return Property_Receive; } }
	internal DataBasis Response { get { return Property_Receive; } }
	internal DataBasis recvData { get { return Property_Receive; } }
	internal DataBasis recv { get { return Property_Receive; } }
	internal DataBasis returnData { get { return Property_Receive; } }

	//============================================================
	// エラーダイアログ
	//============================================================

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

	internal bool isMenuMessage { get; set; }
	internal bool isNextReady { get; set; }
	internal bool isDispAllFinishAfterCloseFinished { get; set; }
	internal bool networkErrorRetry { get; set; }
	internal bool isForce { get; set; }
	internal bool keepActionPoint { get; set; }
	internal bool appeal { get; set; }
	internal bool IsShopContent { get; set; }

	/// <summary>画面を隠す (システムのブラインド) 指定</summary>
	internal bool IsSystemBlind { get; private set; }

	internal void SetSystemBlind()
	{
		IsSystemBlind = true;
	}
}
