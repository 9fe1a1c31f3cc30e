/*
 * Request for a page of point histories, built on MessageFriend. OnSendContent puts the parameters
 * into the URL. The reply is a list of PointHistoryData, and ReflectedGame leaves game state
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
sealed class MessagePointHistoryGet : MessageFriend
{
	private int offset = 0;
	private int count = 0;
	private int type = 1;
	private PointHistoryType action_type;
	
	internal MessagePointHistoryGet(int offset, int count, int type, PointHistoryType action_type, FinishedCallback onFinished) : base(onFinished)
	{
		this.offset = offset;
		this.count = count;
		this.type = type;
		this.action_type = action_type;
	}
	
	internal MessagePointHistoryGet(FinishedCallback onFinished) : base(onFinished)
	{
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/user/get_point_histories";
	
	protected override bool OnSendContent(ref String url, ref IDictionary data)
	{
		// offset and count are left out only when negative, so zero is still sent. Example: the
		// callback-only constructor keeps the defaults and appends
		// &offset=0&count=0&type=1&action_type=0.
		if (this.offset >= 0) {
			url += string.Format("&offset={0}", this.offset);
		}
		if (this.count >= 0) {
			url += string.Format("&count={0}", this.count);
		}
		url += string.Format("&type={0}", this.type);
		url += string.Format("&action_type={0}", (int)this.action_type);
		return true;
	}
	
	internal override void ReflectedGame()
	{
	}
	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<PointHistoryData> point_histories;
	}
}
