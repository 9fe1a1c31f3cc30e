using System;

/// <summary>
/// メール 1 通 (サーバから). 受け取ったメール (MailSendData) と送ったメール (MailRecipientData) の共通部分.
/// </summary>
[Serializable]
internal abstract class MailData : DataBasis
{
	internal int id;
	internal MailMessageType type = MailMessageType.Normal;
	internal string message;
	internal UnixTimeForServer created_at = new UnixTimeForServer();

	/// <summary>相手のユーザID.</summary>
	internal abstract int userId { get; }

	/// <summary>相手の名前.</summary>
	internal abstract string userName { get; }
}

/// <summary>
/// 受け取ったメール (送り主付き).
/// </summary>
[Serializable]
internal sealed class MailSendData : MailData
{
	internal int from_user_id;
	internal string from_user_name;

	internal override int userId { get { return from_user_id; } }

	internal override string userName { get { return from_user_name; } }
}

/// <summary>
/// 送ったメール (宛先付き).
/// </summary>
[Serializable]
internal sealed class MailRecipientData : MailData
{
	internal int to_user_id;
	internal string to_user_name;

	internal override int userId { get { return to_user_id; } }

	internal override string userName { get { return to_user_name; } }
}
