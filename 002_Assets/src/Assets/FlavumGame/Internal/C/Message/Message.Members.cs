using System;
using System.Collections;

internal abstract partial class Message
{
	static Message()
	{
		// 要求ハッシュに入れる GET パラメータ (このクライアントは送らない)
		MakeGetParam = () => string.Empty;
	}

	//============================================================
	// 送信データ
	//============================================================

	internal DataBasis SendData { get { return Property_Send; } set { Property_Send = value; } }
	internal DataBasis sendData { get { return Property_Send; } set { Property_Send = value; } }
	internal DataBasis messageSendData { get { return Property_Send; } set { Property_Send = value; } }
	internal DataBasis _sendData { get { return Property_Send; } set { Property_Send = value; } }
	internal DataBasis Request { get { return Property_Send; } set { Property_Send = value; } }

	//============================================================
	// 受信データ
	//============================================================

	internal DataBasis RecieveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis recieveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis ReceiveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis receiveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis receivedData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis RecievedData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis recievedData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis ResponseData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis responseData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis _receiveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis messageRecieveData { get { return Property_Receive; } set { Property_Receive = value; } }
	internal DataBasis payload { get { return Property_Receive; } set { Property_Receive = value; } }

	//============================================================
	// 状態
	//============================================================

	internal bool IsSuccess { get { return Property_Success; } }
	internal bool isSuccess { get { return Property_Success; } }
	internal bool IsSucceed { get { return Property_Success; } }
	internal bool IsOK() { return Property_Success; }
	internal bool IsDone { get { return Property_Finished; } }
	internal MessageErrorType errorType { get { return Property_Error; } }
	internal DataBasis Result { get { return Property_Receive; } }
	internal MessageResultCode LastResultCode { get { return Property_Result; } }

	/// <summary>失敗時のエラーダイアログを Message が出すか (このクライアントでは常に出す)</summary>
	internal bool IsAutoErrorDialog { get; set; } = true;

	/// <summary>同じ要求の前回の受信を使ってよいか (このクライアントは毎回送る: 指定を覚えるだけ)</summary>
	internal bool UseCache { get; set; }

	/// <summary>エラーのポップアップを出さない指定</summary>
	internal bool IsNotErroPopup { get; set; }

	/// <summary>端末識別子を要求に付けるか (課金系)</summary>
	protected bool _NeedDeviceIdentifier { get; set; }

	//============================================================
	// 送信
	//============================================================

	internal IEnumerator RequestConnection()
	{
		return Send();
	}

	/// <summary>接続先ホスト名</summary>
	internal string GetHostName()
	{
		return Property_ServerName();
	}
}
