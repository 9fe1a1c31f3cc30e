/*
 * Sends a new character name and, on success, replaces GameManager's user record with the one
 * returned. The base class gets a check that accepts INVALID_CHARACTER_NAME or
 * MAIL_CONTAIN_NG_WORD.
 */
using UnityEngine;

using System;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：ユーザー/キャラ名変更通信メッセージクラス
/// </summary>
[Serializable]
internal sealed class MessageUserChangeCharName : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/user/change_char_name";
#pragma warning restore 414
	

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageUserChangeCharName.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// Either of two codes returns true, which is wider than the character-change message,
		// whose check accepts only INVALID_CHARACTER_NAME.
		if((resultCode == MessageResultCode.INVALID_CHARACTER_NAME) ||
			(resultCode == MessageResultCode.MAIL_CONTAIN_NG_WORD))
		{
			ret = true;
		}
		Debug.Log("MessageUserChangeCharName.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	// 送信リクエストに含める情報
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		internal string char_name;		// ユーザー名
#pragma warning restore 414
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageUserChangeCharName(string charName, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		var sendData = new MessageUserChangeCharName.MessageSendData();
		
		// The name is sent as passed, with no trimming or length check here.
		sendData.char_name = charName;

		base.sendData = sendData;
	}

	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal int next_change_time;
	}

	/// <summary>
	/// キャラ名変更通信終了後処理
	/// </summary>
	internal override void ReflectedGame()
	{
		// Only the user record is applied; next_change_time is received but stays in responseData.
		var data = this.responseData as MessageRecieveData;
		
		// ユーザー情報
		GameManager.UserData.Value = data.user;
	}
}
