// UserListFriendData (missing from the first commit, written from its callers): a friend in the "friend" list of
// mission/get_candidates and raid/get_status_get_candidates; MissionGuestData takes it as a UserListData.
using System;

[Serializable]
internal class UserListFriendData : UserListData
{
}
