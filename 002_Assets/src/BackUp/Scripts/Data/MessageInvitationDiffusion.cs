/*
 * Request for spreading an invitation. The caller builds the MessageSendData, including its type.
 * The predicate given to the base returns true for result codes from ERROR_SPREAD_CD to
 * ERROR_SPREAD_CONFIRM inclusive. The reply carries a user value typed only as object.
 */
using System;
using System.Reflection;

[Serializable]
internal class MessageInvitationDiffusion : MenuMessageBase
{
	internal MessageInvitationDiffusion(MessageSendData sendData, FinishedCallback onFinished) : base(IsErrorSupport, onFinished) 
	{
		this.sendData = sendData;
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/invitation/spread";
	
	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageInvitationDiffusion.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		if( (resultCode >= MessageResultCode.ERROR_SPREAD_CD) &&
			(resultCode <= MessageResultCode.ERROR_SPREAD_CONFIRM) ) {
				ret = true;
		}
		Debug.DebugMessage("MessageInvitationDiffusion.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int type;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal object user;
	}
}
