/*
 * Requests one page of the team-level term ranking. The constructor stores count, offset and
 * term_ranking_id, and OnSendContent appends all three to the URL. Three getters read the team
 * array, rank and team_number from the stored response. ReflectedGame applies nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：期間ランキング/チームランキング取得
/// </summary>
[Serializable]
internal sealed class MessageTermRankingGetRankTeam : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/term_ranking/get_team_rank";
#pragma warning restore 414

	private int offset = 0;
	private int count = 20;
	private int term_ranking_id = -1;

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		// An inclusive range over the term-ranking codes, the same test the other term-ranking
		// messages use.
		Debug.Log("MessageTermRankingGetGroupRank.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MIN) && ((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MAX))
		{
			ret = true;
		}
		Debug.Log("MessageTermRankingGetGroupRank.IsErrorSupport() E Ret:"+ret);
		return ret;
	}


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTermRankingGetRankTeam(int count, int offset, int term_ranking_id, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.count=count;
		this.offset=offset;
		this.term_ranking_id=term_ranking_id;
	}

	/// <summary>
	/// Send
	/// </summary>
	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// All three values are sent every time. Example: count 20, offset 0 and id 3 append
		// "&count=20&offset=0&term_ranking_id=3".
		url += string.Format("&count={0}&offset={1}&term_ranking_id={2}",count,offset,term_ranking_id);
		return true;
	}

	/// <summary>
	/// 受信結果取得
	/// </summary>
	internal TermRankingTeamRankData[] getTermRankingRankTeamData(){
		// Copies the teams list into a new array as received, without dropping null entries. It
		// expects a MessageRecieveData to be held in responseData.
		var data = (this.responseData as MessageRecieveData);
		return data.teams.ToArray();
	}

	/// <summary>
	/// 受信結果取得
	/// </summary>
	internal int getTermRankingRank()
	{
		var data = (this.responseData as MessageRecieveData);
		return data.rank;
	}

	/// <summary>
	/// 受信結果取得
	/// </summary>
	internal int getTermRankingSelfTeamNumber()
	{
		var data = (this.responseData as MessageRecieveData);
		return data.team_number;
	}

	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
#pragma warning disable 414
		internal int rank;
		internal int team_number;
		internal List<TermRankingTeamRankData> teams;
#pragma warning restore 414
	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame() {
	}
}
