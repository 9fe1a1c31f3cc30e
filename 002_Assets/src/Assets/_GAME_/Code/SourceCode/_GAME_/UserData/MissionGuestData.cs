/// <summary>
/// ミッションに同行するメンバー（フレンド・チームメンバー・ゲスト）の情報.
/// </summary>
internal class MissionGuestData
{
	internal UserListData user;						// 一覧での情報（ID、名前、レベル、ジョブ…）
	internal UserProfileData userProfileData;		// ミッション開始時に取得するプロフィール
	internal BattleDeckData deckData;				// ミッション開始時に取得するデッキ
	internal bool isTeamMember;						// チームメンバーか

	internal MissionGuestData(UserListData user, bool isTeamMember)
	{
		this.user = user;
		this.isTeamMember = isTeamMember;
	}

	// フレンド（UserListFriendData は UserListData の一種）.
	internal MissionGuestData(UserListFriendData friend)
		: this(friend, false)
	{
	}
}
