/*
 * Requests the raid team member list. The constructor stores no send data, and ReflectedGame
 * leaves game state unchanged. OnSendContent adds a team_number query parameter only when the
 * private team_number is positive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageRaidGetMembers : MenuMessageBase
{
	/// <summary>
	/// Read by OnSendContent to decide whether to add the team_number parameter.
	/// </summary>
	private int team_number;

/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal int team_number;
		internal List<RaidTeamMemberData> team_members;
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/get_members";
/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidGetMembers(Message.FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
		// Fixed at 0 here, so instances built by this constructor send no team_number parameter.
		this.team_number = 0;
	}

	//=========================================================================
	//	内部メソッド
	//=========================================================================
	//========================================
	//	サーバーが返すエラー時の処理
	//========================================
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageRaidGetMembers.IsErrorSupport() S resultCode:" + resultCode);
		
		// Returns false for every result code.
		var ret = false;

		Debug.Log("MessageRaidGetMembers.IsErrorSupport() E Ret:" + ret);

		return ret;
	}

	//送信前処理(継承先でオーバーライドすること)
	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data )
	{
		// Zero or negative adds nothing; a value of 2 would append &team_number=2 to the url.
		if (this.team_number > 0)
		{
			url = url + string.Format("&team_number={0}", this.team_number);
		}

		return true;
	}

	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
	}
}
