/*
 * Request classes for the guild invitation board: deleting a message, fetching a filtered page of
 * messages, and posting a message. All three derive from MessageGuildInvitationBoard, which hands
 * the base class a result-code predicate. Delete and post wrap their argument in a MessageSendData
 * object. The fetch keeps its filters in fields and appends them to the URL in OnSendContent. None
 * of them changes game state in ReflectedGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
internal class MessageGuildInvitationBoard : MenuMessageBase
{
	internal MessageGuildInvitationBoard(FinishedCallback onFinished) : base(IsErrorSupport, onFinished)
	{
	}

	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageGuildInvitationBoard.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		// The predicate returns true for any code whose enum value lies between these two codes,
		// inclusive, and false for every other code.
		if( (resultCode >= MessageResultCode.ERROR97_ACTION_PROHIBITED_IN_GUILD_INVITATION_BOARD) &&
			(resultCode <= MessageResultCode.ERROR97_SEND_GUILD_INVITATION_IS_REJECTED_BY_INVITEE) ) {
				ret = true;
		}
		Debug.DebugMessage("MessageGuildInvitationBoard.IsErrorSupport() E Ret:" + ret);
		return ret;
	}
}

[Serializable]
sealed class MessageGuildInvitationBoardDeleteMessage : MessageGuildInvitationBoard
{
	/* GUILD_INVITATION_BOARD-削除するメッセージ取得 */
	internal MessageGuildInvitationBoardDeleteMessage(int message_id, FinishedCallback onFinished) : base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		// Only message_id is carried, wrapped in sendData. The fetch request works differently and
		// puts its filters into the URL.
		sendData.message_id = message_id;
		this.sendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/guild_invitation_board/delete_message";

	internal override void ReflectedGame()
	{
	}

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int message_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}

[Serializable]
sealed class MessageGuildInvitationBoardGetMessages : MessageGuildInvitationBoard
{
	private int offset = 0;
	/// <summary>
	/// Default page size. Both constructors shown overwrite it with the count argument.
	/// </summary>
	private int count = GetCountMax;
	private int guild_category_id;
	private int guild_policy_id;
	private int guild_level;
	private string guild_name;

	/* GUILD_INVITATION_BOARD-メッセージ取得 */
	internal MessageGuildInvitationBoardGetMessages(int offset, int count, int guild_category_id,
		int guild_policy_id, int guild_level, string guild_name, FinishedCallback onFinished) : base(onFinished)
	{
		this.offset = offset;
		this.count = count;
		this.guild_category_id = guild_category_id;
		this.guild_policy_id = guild_policy_id;
		this.guild_level = guild_level;
		this.guild_name = guild_name;
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/guild_invitation_board/get_messages";
	
	internal static readonly int GetCountMax = 20;
	
	protected override bool OnSendContent(ref String url, ref IDictionary data)
	{
		// offset is always appended. Each filter is appended only when positive, or, for the name,
		// when non-null, so zero means no filter. Example: offset 20, count 0, guild_level 3 and
		// guild_name "a b" append &offset=20&guild_level=3&guild_name=a%20b.
		url += String.Format("&offset={0}", this.offset);
		if (this.count > 0) {
			url += String.Format("&count={0}", this.count);
		}
		if (this.guild_category_id > 0) {
			url += String.Format("&guild_category_id={0}", this.guild_category_id);
		}
		if (this.guild_policy_id > 0) {
			url += String.Format("&guild_policy_id={0}", this.guild_policy_id);
		}
		if (this.guild_level > 0) {
			url += String.Format("&guild_level={0}", this.guild_level);
		}
		if (this.guild_name != null) {
			// The name is percent-escaped so spaces, ampersands or non-ASCII text cannot break the
			// query. An empty name is still sent as "&guild_name=".
			url += String.Format("&guild_name={0}", Uri.EscapeDataString(this.guild_name));
		}
		return true;
	}
	
	internal override void ReflectedGame()
	{
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<GuildInvitationBoardMessageData> messages;
	}
}
[Serializable]
sealed class MessageGuildInvitationBoardPostMessage : MessageGuildInvitationBoard
{
	/* GUILD_INVITATION_BOARD-メッセージ投稿 */
	internal MessageGuildInvitationBoardPostMessage(string message, FinishedCallback onFinished) : base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.message = message;
		this.sendData = sendData;
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/guild_invitation_board/post_message";
	
	internal override void ReflectedGame()
	{
	}

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		/// <summary>
		/// Starts as an empty string, but the constructor overwrites it with whatever message it
		/// gets, null included.
		/// </summary>
		internal string message = string.Empty;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
