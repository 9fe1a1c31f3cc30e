using System;

/// <summary>
/// [メール]メールページ(送受信)
/// </summary>
[Serializable]
class MessageMail : MenuMessageBase
{
	/// <summary>
	/// Every MessageMail subclass shares the error filter below.
	/// </summary>
	internal MessageMail(FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
	}


	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageMail.IsErrorSupport() S resultCode:" + resultCode );

		bool ret		= false;
		// Only these two codes are claimed for all mail messages. Every other code is left
		// unclaimed.
		if( ( resultCode == MessageResultCode.FRIENDSHIP_NOT_FOUND ) || ( resultCode == MessageResultCode.MAIL_CONTAIN_NG_WORD ) ) {
			ret		= true;
		}

		Debug.Log ( "MessageMail.IsErrorSupport() E Ret:" + ret );
		return ret;
	}
}
