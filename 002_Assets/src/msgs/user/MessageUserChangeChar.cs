/*
 * Sends a character-change request that the caller builds as CharChangeData. On success, it
 * applies the returned consumables, figure items and user record. The base class gets a check that
 * accepts only INVALID_CHARACTER_NAME. OnNetworkFinishedContent adds nothing beyond the base
 * handling.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：ユーザー/キャラ鍛冶通信メッセージクラス
/// </summary>
[Serializable]
internal sealed class MessageUserChangeChar : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/user/change_char";
	
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string TEST_RESPONSE = "{\"user\":null,}";
#pragma warning restore 414
	

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageUserChangeChar.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// A single code match, so any other error result returns false.
		if(resultCode == MessageResultCode.INVALID_CHARACTER_NAME){ret = true;}
		Debug.Log("MessageUserChangeChar.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	/// <summary>
	/// 通信成功時の処理委譲
	/// </summary>
	/// <param name='success'>
	/// トリエラー：trueだったら通信成功
	/// </param>
	/// <param name='resultCode'>
	/// 受信結果コード
	/// </param>
	/// <param name='data'>
	/// 受信したJSONデシリアライズ後データ
	/// </param>
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{
		// Forwards to the base unchanged and returns its result; success and resultCode hold
		// whatever the base leaves in them.
		var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
		
		return ret;
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageUserChangeChar(CharChangeData sendData, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		// CharChangeData is stored directly as the request body; this class has no nested
		// MessageSendData of its own.
		base.sendData = sendData;
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal int next_change_time;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedFigureItemData> user_figure_items;
	}

	/// <summary>
	/// キャラ鍛冶通信終了後処理
	/// </summary>
	internal override void ReflectedGame()
	{
		// The consumable and figure lists are applied first, then the user record.
		// next_change_time stays only in responseData.
		var data = this.responseData as MessageRecieveData;
		
		// 消費アイテム情報のアップデート
		GameManager.UpdateOwnedDatas(data.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_figure_items);

		// ユーザー情報
		GameManager.UserData.Value = data.user;
	}
}
