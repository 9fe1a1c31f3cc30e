using System;

internal abstract partial class Message
{
	/// <summary>結果の種類 (旧名)</summary>
	internal enum ExceptionCode
	{
		OK,
		Error,
	}

	//============================================================
	// 送信の指定 (旧名)
	//============================================================

	internal bool isRetry { get; set; }
	internal bool Revision { get; set; }
	internal bool RestrictionOfRevision { get; set; }
	internal bool sendSetDummyData { get; set; }
	internal bool yhp { get; set; }
	internal bool isLoadingOn { get; set; }
	internal bool isDispIndicator { get; set; }
	internal bool disableProgressView { get; set; }
	internal bool isForceSend { get; set; }
	internal bool isMenuNoWait { get; set; }
	internal bool isUpdateClearQuest { get; set; }
	internal bool isReReinforceItem { get; set; }
	internal bool isBackground { get; set; }

	/// <summary>失敗してもエラーのポップアップを出さない</summary>
	internal bool ignoreError
	{
		get { return IsNotErroPopup; }
		set { IsNotErroPopup = value; IsAutoErrorDialog = !value; }
	}

	//============================================================
	// 受信 (旧名)
	//============================================================

	internal DataBasis MessageRecieveDataIns { get { return Property_Receive; } }
	internal DataBasis messageResult { get { return Property_Receive; } }

	internal T GetRecieveData<T>() where T : DataBasis
	{
		return Property_Receive as T;
	}

	/// <summary>返事を受けて成功として処理したか</summary>
	internal bool responseHandled { get { return Property_Success; } }
	/// <summary>通信エラーの種類</summary>
	internal MessageErrorType err { get { return Property_Error; } }
	internal bool isSendResult { get { return Property_Success; } }
	internal bool result { get { return Property_Success; } }

	internal ExceptionCode exceptionCode
	{
		get { return (Property_Success && Property_Result == MessageResultCode.Success) ? ExceptionCode.OK : ExceptionCode.Error; }
	}
}
