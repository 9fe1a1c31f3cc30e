/*
 * Base for reinforce messages. The constructor gives MenuMessageBase a static predicate that
 * returns true for every result code from EXP_TYPE_ILLEGAL to WARNING_NPC_BOND_MAXIMUM, inclusive,
 * and false for any other code.
 */
using System;

/// <summary>
/// 強化メッセージ親クラス.
/// </summary>
[Serializable]
internal class MessageReinforce : MenuMessageBase
{
	internal MessageReinforce( Message.FinishedCallback onFinished ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageReinforce.IsErrorSupport ), onFinished )
	{
	}

	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		_Log.W("MessageReinforce.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;

		// The check compares enum values, so it only works if the reinforce codes form one
		// unbroken block in MessageResultCode. Any code declared inside that span also matches.
		if (
			resultCode >= MessageResultCode.EXP_TYPE_ILLEGAL &&
			resultCode <= MessageResultCode.WARNING_NPC_BOND_MAXIMUM
			)
		{
			ret = true;
		}

		_Log.W("MessageReinforce.IsErrorSupport() E Ret:" + ret);

		return ret;
	}
}
