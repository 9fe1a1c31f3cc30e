/*
 * Fetches a page of team-board messages. The constructors fix phase_id, offset and count, and
 * OnSendContent appends them to the URL as query parameters rather than placing them in a body.
 * The page comes back as a list of TeamBoardMessageData in MessageRecieveData. ReflectedGame
 * leaves game state untouched.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：チーム掲示板/メッセージ取得
/// </summary>
[Serializable]
internal sealed class MessageTeamBoardGetMessages : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/team_board/get_messages";
#pragma warning restore 414
	

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageTeamBoardGetMessages.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TEAM_BOARD_MIN) && ((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_TEAM_BOARD_MAX))
		{
			ret = true;
		}
		Debug.Log("MessageTeamBoardGetMessages.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	private int phase_id = 0;
	private int offset = 0;
	private int count = GetCountMax;
	/// <summary>
	/// The default page size, used as the initial count by every constructor except the
	/// three-argument one.
	/// </summary>
	internal static readonly int GetCountMax = 20;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTeamBoardGetMessages(FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		phase_id = 0;
		offset = 0;
		count = GetCountMax;
	}
	internal MessageTeamBoardGetMessages(int phase_id, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.phase_id = phase_id;
		offset = 0;
		count = GetCountMax;
	}
	internal MessageTeamBoardGetMessages(int phase_id, int offset, int count, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.phase_id = phase_id;
		this.offset = offset;
		this.count = count;
	}

	/// <summary>
	/// Always appends count and offset, and appends phase_id only when it is above 0, so a phase_id
	/// of 0 or below sends no phase_id parameter at all. Example: new
	/// MessageTeamBoardGetMessages(3) appends "&amp;count=20&amp;offset=0&amp;phase_id=3", while
	/// the no-argument constructor appends "&amp;count=20&amp;offset=0". The data dictionary is
	/// left as passed.
	/// </summary>
	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		url += string.Format("&count={0}", count);
		url += string.Format("&offset={0}", offset);
		if(0 < phase_id) {
			url += string.Format("&phase_id={0}", phase_id);
		}
		return true;
	}

	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<TeamBoardMessageData> messages;
	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
	}
}
