/*
 * Asks who beat a raid, sending the raid_id the caller puts in MessageSendData. Its predicate
 * returns false for every result code, and ReflectedGame changes nothing. The reply gives the
 * winner's id and name, the result, and the beaten time as a plain string.
 */
using System;
using System.Reflection;

[Serializable]
sealed class MessageRaidGetBeatenInfo : MenuMessageBase
{
	internal MessageRaidGetBeatenInfo(MessageSendData sendData, FinishedCallback onFinished) : base(IsErrorSupport, onFinished)
	{
		this.sendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/raid/get_raid_beaten_info";

	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageRaidGetBeatenInfo.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		Debug.DebugMessage("MessageRaidGetBeatenInfo.IsErrorSupport() E Ret:" + ret);
		return ret;
	}
	
	internal override void ReflectedGame()
	{
	}

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int raid_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int raid_id;
		internal int winner_user_id;
		internal string raid_enemy_beaten_at;
		internal int result;
		internal string winner_user_name;
	}
}
