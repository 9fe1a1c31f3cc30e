/*
 * Asks the server to use a parameter-boost item by id. On success, it applies the returned
 * consumable stacks and user record to GameManager. Only SAME_CATEGORY_BOOST_ITEM_IN_USE is passed
 * to the base as a supported error code.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// 通信メッセージクラス：ユーザー/パラメータ使用
/// </summary>
[Serializable]
internal sealed class MessageUserBoostParameter : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/user/boost_parameter";
#pragma warning restore 414
	

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageUserBoostParameter.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// An exact match on a single code, so every other result code returns false.
		if(resultCode == MessageResultCode.SAME_CATEGORY_BOOST_ITEM_IN_USE){ret = true;}
		Debug.Log("MessageUserBoostParameter.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	// 送信リクエストに含める情報
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		internal int item_id;		// 使用アイテムID
#pragma warning restore 414
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageUserBoostParameter(int item_id, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		var sendData = new MessageUserBoostParameter.MessageSendData();
		
		sendData.item_id = item_id;
		
		base.sendData = sendData;
	}


	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
	}


	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
		// Consumables are updated before the user record. The response carries no other item
		// lists, so other owned items are left as they were.
		var data = this.responseData as MessageRecieveData;
		
		// 消費アイテム情報のアップデート
		GameManager.UpdateOwnedDatas(data.user_consumable_item_stacks);

		GameManager.UserData.Value = data.user;
	}
}
