/*
 * Requests the beaten info for one raid by sending its raid_id. ReflectedGame writes nothing to
 * GameManager and IsErrorSupport returns false for every code, so the parsed reply is not applied
 * to game state here.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class MessageRaidGetRaidBeatenInfo : MenuMessageBase
{
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() {}
		
		internal int raid_id;
	}
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal int raid_id;
		internal int winner_user_id;
		/// <summary>
		/// Kept as the string the reply carries; no date parsing happens in this class.
		/// </summary>
		internal string raid_enemy_beaten_at;
		internal int result;
		internal string winner_user_name;
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/get_raid_beaten_info";
/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidGetRaidBeatenInfo(MessageSendData sendData, Message.FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// Stores the send data without any checks.
		this.messageSendData = sendData;
	}

	//=========================================================================
	//	内部メソッド
	//=========================================================================
	//========================================
	//	サーバーが返すエラー時の処理
	//========================================
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageRaidGetRaidBeatenInfo.IsErrorSupport() S resultCode:" + resultCode);
		
		// No result code is reported true.
		var ret = false;

		Debug.Log("MessageRaidGetRaidBeatenInfo.IsErrorSupport() E Ret:" + ret);

		return ret;
	}

	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
	}
}
