/*
 * Requests the ranking of members within a team for a term ranking. When team_number is -1, only
 * the ranking id is sent; otherwise the given team number is sent as well. The response is kept in
 * responseData rather than applied, and callers read it through rankingDataList or
 * getTermRankingRankInTeamData.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：期間ランキング/チーム内ランキング取得
/// </summary>
[Serializable]
internal sealed class MessageTermRankingGetRankInTeam : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/term_ranking/get_rank_in_team";
#pragma warning restore 414
	
	private int team_number = -1;
	private int term_ranking_id = -1;

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageTermRankingGetRankInTeam.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// Precedence groups this as (inside the term-ranking range) or TEAM_NOT_JOINED, so
		// TEAM_NOT_JOINED also returns true.
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MIN) && ((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MAX) ||
			((int)resultCode == (int)MessageResultCode.TEAM_NOT_JOINED))
		{
			// 不完全な情報なので、特別対応
			ret = true;
		}
		Debug.Log("MessageTermRankingGetRankInTeam.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTermRankingGetRankInTeam(int team_number, int term_ranking_id, FinishedCallback onFinished)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.team_number=team_number;
		this.term_ranking_id=term_ranking_id;
	}

	internal MessageTermRankingGetRankInTeam(int term_ranking_id, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.team_number=-1;
		this.term_ranking_id=term_ranking_id;
	}

	
	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// A negative team_number sends term_ranking_id whatever its value. A team_number of 0 or
		// more sends both parameters only when term_ranking_id is also 0 or more, and sends
		// nothing otherwise. Example: team 4 with id 2 gives "&team_number=4&term_ranking_id=2".
		if( 0 > (team_number) )
		{
			// 自分のチーム情報取得モード
			url += string.Format("&term_ranking_id={0}",this.term_ranking_id);
		}
		else if( 0 <= (term_ranking_id) )
		{
			// チーム情報取得モード
			url += string.Format("&team_number={0}&term_ranking_id={1}",this.team_number,this.term_ranking_id);
		}
		return true;
	}

	
	/// <summary>
	/// Returns null when responseData is not this response type. Otherwise it returns the received
	/// list itself, not a copy.
	/// </summary>
	internal List<TermRankingInTeamRankData> rankingDataList { get { var data = (this.responseData as MessageRecieveData); return data != null ? data.members : null; } }

	internal TermRankingInTeamRankData[] getTermRankingRankInTeamData()
	{
		var data = (this.responseData as MessageRecieveData);
		// Unlike the group and overall getters, this copies the list unfiltered, so null entries
		// stay in the array.
		return data.members.ToArray();
	}
	
	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int team_number;
		internal List<TermRankingInTeamRankData> members;	
	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
		// データ反映はしないでとっておく。
	}
}
