/*
 * Requests a raid continue and applies the reply's consumable item stack and user data.
 * OnNetworkFinishedContent turns a RAID_NOT_OPEN failure into a success before the base handling
 * and records it in IsAlreadyTimeOver. ReflectedGame checks that flag and then skips writing
 * anything. IsErrorSupport reports true only for DAILY_ITEM_USE_LIMIT_OVER.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageRaidContinuePlay : MenuMessageBase
{
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() {}

		internal string transaction_id;
		internal int continue_count;
		internal RequestMethodType method_id;
		internal int item_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal int continue_count;
		internal UserData user;
		internal OwnedConsumableItemData user_consumable_item_stack;
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/continue_play";

/*------------------------------------------------------------------------------*
	外部プロパティ
 *------------------------------------------------------------------------------*/
	internal bool IsAlreadyTimeOver
	{
		// Set during OnNetworkFinishedContent; true means the raid was reported not open, and the
		// reply is not applied.
		get;
		private set;
	}

/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidContinuePlay(MessageSendData sendData, Message.FinishedCallback onFinished)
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
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageRaidContinuePlay.IsErrorSupport() S resultCode:" + resultCode);

		var ret = false;
		// True only for DAILY_ITEM_USE_LIMIT_OVER; every other code gives false.
		if (resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER)
		{
			ret = true;
		}

		Debug.Log("MessageRaidContinuePlay.IsErrorSupport() E Ret:" + ret);

		return ret;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		// Reset on every completion, so a flag left by an earlier response cannot suppress this
		// one.
		this.IsAlreadyTimeOver = false;

		// Rewritten before the base call, so the base handling sees success with result code
		// Success.
		if( !success && resultCode == MessageResultCode.RAID_NOT_OPEN )
		{
			success				= true;
			resultCode			= MessageResultCode.Success;

			this.IsAlreadyTimeOver = true;
		}
		
		var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return ret;
	}

	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
		// On the RAID_NOT_OPEN path, neither the item stack nor the user data from the reply
		// reaches GameManager.
		if(this.IsAlreadyTimeOver == true)
		{
			//	反映しない
			return;
		}

		// Updates the single consumable stack first, then replaces the whole user data.
		var recieveData = this.messageRecieveData as MessageRecieveData;

		//	消費アイテム更新
		GameManager.UpdateOwnedData(recieveData.user_consumable_item_stack);

		GameManager.UserData.Value = recieveData.user;
	}
}
