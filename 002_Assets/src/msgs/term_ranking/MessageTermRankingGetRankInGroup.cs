/*
 * Requests the ranking inside one group of a term ranking. The two constructors decide whether a
 * group number is given, and OnSendContent turns the stored numbers into URL query parameters.
 * getTermRankingRankInGroupData returns the members that have user data. ReflectedGame only writes
 * each member's points, rank and user fields to the log and counts skipped entries; it leaves game
 * state untouched.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：期間ランキング/グループ内ランキング取得
/// </summary>
[Serializable]
internal sealed class MessageTermRankingGetRankInGroup : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/term_ranking/get_rank_in_group";
#pragma warning restore 414

	private int group_number = -1;
	private int term_ranking_id = -1;

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageTermRankingGetRankInGroup.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MIN) && ((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_TERM_RANKING_MAX))
		{
			ret = true;
		}
		Debug.Log("MessageTermRankingGetRankInGroup.IsErrorSupport() E Ret:"+ret);
		return ret;
	}


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTermRankingGetRankInGroup(int group_number, int term_ranking_id, FinishedCallback onFinished)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.group_number=group_number;
		this.term_ranking_id=term_ranking_id;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTermRankingGetRankInGroup(int term_ranking_id, FinishedCallback onFinished)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		// -1 marks the group as absent, which makes OnSendContent send only the ranking id.
		this.group_number=-1;
		this.term_ranking_id=term_ranking_id;
	}

	
	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// There are three outcomes. Both values at 0 or above send both parameters; a negative
		// group with a ranking id of 0 or above sends only term_ranking_id; a negative ranking id
		// sends neither. Example: group 3 with id 7 gives "&group_number=3&term_ranking_id=7", and
		// group -1 with id 7 gives "&term_ranking_id=7".
		if( 0 <= (group_number) && (0 <= term_ranking_id) ){
			url += string.Format("&group_number={0}&term_ranking_id={1}",this.group_number,this.term_ranking_id);
		}else if( 0 <= term_ranking_id ){
			url += string.Format("&term_ranking_id={0}",this.term_ranking_id);
		}
		return true;
	}

	/// <summary>
	/// Uses the same two-pass filter as the overall ranking getter. It keeps non-null members that
	/// have a user, in order, and returns null rather than an empty array when none remain.
	/// </summary>
	internal TermRankingRankData[] getTermRankingRankInGroupData(){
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

	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int group_number;
		internal List<TermRankingRankData> members;

	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
		var recieveData=this.responseData as MessageRecieveData;
		Debug.Log("recieveData.rank");
		int j=0;
		int k=0;
		// j counts every entry and k counts those lacking a member or a user, so the final log
		// line shows the total and skipped counts.
		foreach(TermRankingRankData d in recieveData.members){
			if( d != null && d.user != null ){
				Debug.Log("i="+j+",p="+d.class_point+",r="+d.rank+",id="+d.user.id+",l="+d.user.level+",n="+d.user.char_name);
			}else{
				k++;
			}
			j++;
		}
		Debug.Log("recieveData.rank end = "+j+", "+k);
	}
}
