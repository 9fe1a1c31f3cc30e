/*
 * Requests a page of term-ranking group ranks and reads back the player's rank and a list of
 * groups. The constructor stores the paging values, OnSendContent appends them to the request URL,
 * and after a response the getters and ReflectedGame read the payload as MessageRecieveData;
 * ReflectedGame only logs it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageTermRankingGetGroupRank : MenuMessageBase
{

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int rank;
		internal List<TermRankingGroupRankData> raid_groups;
	}

	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/term_ranking/get_group_rank";

	private int offset;
	private int count = 100;
	private int term_ranking_id = -1;


	internal MessageTermRankingGetGroupRank( int count, int offset, int term_ranking_id,  Message.FinishedCallback onFinished )
	:base(IsErrorSupport, onFinished)
	{
		this.count = count;
		this.offset = offset;
		this.term_ranking_id = term_ranking_id;
	}

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log ("MessageTermRankingGetGroupRank.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		// Both bounds are the same code, so only TERM_RANKING_NOT_EXIST is reported as supported.
		if (resultCode >= MessageResultCode.TERM_RANKING_NOT_EXIST && resultCode <= MessageResultCode.TERM_RANKING_NOT_EXIST) {
			ret = true;
		}
		Debug.Log ("MessageTermRankingGetGroupRank.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// count 100, offset 0 and id 5 append "&count=100&offset=0&term_ranking_id=5".
		url += string.Format ("&count={0}&offset={1}&term_ranking_id={2}",
			count,
			offset,
			term_ranking_id
		);
		return true;
	}


	internal TermRankingGroupRankData[] getTermRankingGroupRankData()
	{
		var recieveData = payload as MessageRecieveData;
		// Two passes: the first counts non-null entries to size the array, the second copies them
		// in order. [a, null, b] gives [a, b], and a list with no non-null entries returns null.
		int num_raid_data = 0;
		foreach(var data in recieveData.raid_groups) {
			if ( data != null ) num_raid_data++;
		}
		int count = 0;
		if (0 < num_raid_data) {
			TermRankingGroupRankData[] raid_data = new TermRankingGroupRankData[num_raid_data];
			foreach(var data in recieveData.raid_groups) {
				if ( data != null ) raid_data[count++] = data;
			}
			return raid_data;
		}

		return null;
	}

	internal int getTermRankingGroupRank()
	{
		var recieveData = payload as MessageRecieveData;
		return recieveData.rank;
	}

	internal override void ReflectedGame()
	{
		var recieveData = payload as MessageRecieveData;
		Debug.LogUI("recieveData.rank = "+recieveData.rank);
		int count=0;
		int skipped=0;
		// count includes null entries and skipped counts only the nulls, so the final log shows
		// the total and the number skipped.
		foreach(var data in recieveData.raid_groups) {
			if ( data != null ) {
				Debug.LogUI( "i=" + count + ",p=" + data.class_point + ",r=" + data.rank + ",gn="+ data.group_number);
			} else {
				skipped++;
			}
			count++;
		}

		Debug.LogUI("recieveData.rank end = "+count+", "+skipped);
	}
}
