/*
 * Reports a failed raid transaction with its id and the ability and job ability ids, then writes
 * the reply's user data to GameManager. A RAID_COMPLETED result is handled in two places.
 * IsErrorSupport returns true for it, and OnNetworkFinishedContent rewrites it into a success
 * before the base handling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageRaidSaveTransactionFailed : MenuMessageBase
{
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() { }
		internal string transaction_id;
		/// <summary>
		/// Both lists start empty rather than null, so callers can add ids without creating the
		/// lists.
		/// </summary>
		internal List<int> ability_ids = new List<int>();
		internal List<string> taken_job_ability_ids = new List<string>();
	}
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal UserData user;
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/save_transaction_failed";

/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidSaveTransactionFailed(MessageSendData sendData, Message.FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		this.messageSendData = sendData;
	}

	//=========================================================================
	//	内部メソッド
	//=========================================================================
	//========================================
	//	サーバーが返すエラー時の処理
	//========================================
	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		Debug.Log("MessageRaidSaveTransactionFailed.IsErrorSupport() S resultCode:" + resultCode);
		var ret = false;

        // True only for RAID_COMPLETED; every other code gives false.
        if (resultCode == MessageResultCode.RAID_COMPLETED)
        {
            // レイド情報がなかった(期限切れだったら)は、完了したデータが送られてくるのでスルー.
            ret = true;
        }
        Debug.Log("MessageRaidSaveTransactionFailed.IsErrorSupport() E Ret:" + ret);
        return ret;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		// Checked whatever the success flag holds. The rewrite happens before the base call, so
		// the base handling sees Success.
		if(resultCode == MessageResultCode.RAID_COMPLETED)
		{
			// RAID_COMPLETED時,　遷移させる.
			success = true;
			resultCode = MessageResultCode.Success;
		}

		var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return ret;
	}

	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
		var recieveData = this.messageRecieveData as MessageRecieveData;

		// Replaces the stored user data with the reply's, including on the rewritten
		// RAID_COMPLETED path.
		GameManager.UserData.Value = recieveData.user;
	}
}
