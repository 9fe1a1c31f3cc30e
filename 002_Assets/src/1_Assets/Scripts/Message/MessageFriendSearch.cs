/*
 * Searches for users one page at a time. The constructor only stores the offset, count, search
 * type and search text. OnSendContent turns these into query parameters appended to the request
 * URL. Results arrive as a list of candidates, and nothing is applied to game state.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageFriendSearch : MessageFriend
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/search";

	internal static readonly int GetCountMax = 20;

	private int offset;
	private int cnt = GetCountMax;

	private FriendSearchType type;
	private string value;

	internal MessageFriendSearch(int offset, int cnt, FriendSearchType type, string value, FinishedCallback onFinished)
		: base(onFinished)
	{
		this.offset = offset;
		this.cnt = cnt;
		this.type = type;
		this.value = value;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// Offset and cnt are added only when above zero. For example, offset 0 with cnt 20 appends
		// just "&cnt=20"; type and value are always appended.
		if (this.offset > 0)
		{
			url += string.Format("&offset={0}", this.offset);
		}

		if (this.cnt > 0)
		{
			url += string.Format("&cnt={0}", this.cnt);
		}

		url += string.Format("&type={0}", (int)this.type);
		// value must not be null, because EscapeDataString throws on null. Escaping keeps
		// characters such as "&" or spaces in the search text from splitting the query.
		url += string.Format("&value={0}", System.Uri.EscapeDataString(this.value));

		return true;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<UserListData> candidates;
	}
}
