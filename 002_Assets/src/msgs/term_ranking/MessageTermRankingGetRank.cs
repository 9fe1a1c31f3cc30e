/*
 * Requests one page of a term ranking. The constructor stores count, offset and term_ranking_id,
 * and OnSendContent writes all three into the URL query. After the response arrives, the two
 * getters read the received rank and a filtered member array from responseData. ReflectedGame
 * applies nothing to game state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：期間ランキング/ランキング取得
/// </summary>
[Serializable]
internal sealed class MessageTermRankingGetRank : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/term_ranking/get_rank";
#pragma warning restore 414

	private int offset = 0;
	private int count = 20;
	private int term_ranking_id = -1;

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageTermRankingGetRank.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// The lower bound compares as ints while the upper bound compares the enum values
		// directly. Enum comparison also uses the underlying values, so the test is still an
		// inclusive range.
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MIN) && (resultCode <= MessageResultCode.ERROR_COMMON_TERM_RANKING_MAX))
		{
			ret = true;
		}
		Debug.Log("MessageTermRankingGetRank.IsErrorSupport() E Ret:"+ret);
		return ret;
	}


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTermRankingGetRank(int count, int offset, int term_ranking_id, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.count=count;
		this.offset=offset;
		this.term_ranking_id=term_ranking_id;
	}

	
	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// All three values are sent every time, including a negative term_ranking_id. Example:
		// count 20, offset 40 and id 5 append "&count=20&offset=40&term_ranking_id=5".
		url += string.Format("&count={0}&offset={1}&term_ranking_id={2}",count,offset,term_ranking_id);
		return true;
	}

	/// <summary>
	/// Makes two passes over members. The first counts entries that are non-null and have a
	/// non-null user; the second copies exactly those, in order, into an array of that size.
	/// Example: [A, null, B with null user, C] gives [A, C]. When no entry qualifies, the result is
	/// null, not an empty array.
	/// </summary>
	internal TermRankingRankData[] getTermRankingRankData(){
		var data = (this.responseData as MessageRecieveData);
		int i=0;
		foreach(TermRankingRankData d in data.members){
			if( d != null && d.user != null ){
				i++;
			}
		}
		int j=0;
		if(0 < i){
			TermRankingRankData[] rda = new TermRankingRankData[i];
			foreach(TermRankingRankData d in data.members){
				if( d != null && d.user != null ){
					rda[j++]=d;
				}
			}
			return rda;
		}else{
			return null;
		}
	}

	internal int getTermRankingRankDataRank()
	{
		var data = (this.responseData as MessageRecieveData);
		return data.rank;
	}

	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int rank;
		internal List<TermRankingRankData> members;
	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
	}
}
