/*
 * Request that checks an invitation, sending an identification key and a device token that the
 * caller supplies. Its predicate returns true for the same inclusive ERROR_SPREAD_CD to
 * ERROR_SPREAD_CONFIRM range as the spread request. The reply holds a user object and a list of
 * delivery items.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal class MessageInvitationGetID : MenuMessageBase
{
	internal MessageInvitationGetID(MessageSendData sendData, FinishedCallback onFinished) : base(IsErrorSupport, onFinished) 
	{
		this.sendData = sendData;
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/invitation/check_invitation";
	
	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageInvitationGetID.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		if( (resultCode >= MessageResultCode.ERROR_SPREAD_CD) &&
			(resultCode <= MessageResultCode.ERROR_SPREAD_CONFIRM) ) {
				ret = true;
		}
		Debug.DebugMessage("MessageInvitationGetID.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string identification_key;
		internal string device_token;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal object user;

		internal List<DeliveryItemData> user_delivery_items;
	}
}
