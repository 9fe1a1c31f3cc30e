/*
 * Sends a like for one user and applies the reply. The returned user record replaces
 * GameManager.UserData, and a point history entry, when present, goes to the front of the
 * like-grant history. A private flag makes ReflectedGame apply the reply at most once.
 * OnClearState clears that flag, so the message can apply again after a state reset.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageFriendLike : MessageFriend
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/like";

	internal MessageFriendLike(int userId, FinishedCallback onFinished)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.user_id = userId;
		this.SendData = sendData;
	}

	protected override void OnClearState()
	{
		base.OnClearState();
		this.IsAlreadyReflected = false;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		if (this.IsAlreadyReflected)
		{
			return;
		}
		this.IsAlreadyReflected = true;

		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;

		GameManager.UserData.Value = recvData.user;
		// いいね履歴
		if (recvData.point_history != null)
		{
			PointHistoryData pointHistory = recvData.point_history;
			GameManager.LikeGrantHistories.InsertListItem(0, pointHistory);
		}
	}

	private bool IsAlreadyReflected { get; set; }

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal	int	user_id;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	UserData				user;

		internal	MessageResultCode		liked_result_code;
		internal	FriendLikePointDetailData	detail;
		internal	FriendLikePointDetailData	target_detail;
		internal	UnixTimeForServer			liked_at = new UnixTimeForServer();
		internal	PointHistoryData		point_history;
		/// <summary>
		/// Replaces a null liked_at with a fresh value, so liked_at is never null after setup.
		/// </summary>
		public override void AfterSetup()
		{
			if (this.liked_at == null)
			{
				this.liked_at = new UnixTimeForServer();
			}
		}
	}
}
