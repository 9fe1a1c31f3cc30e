// RescueRequestData (missing from the first commit, written from its callers): one rescue request in the
// "rescue_arrival" list of rescue/get_requests; rescue/get_status sends the same list as UserListData.
using System;

[Serializable]
internal class RescueRequestData : UserListData
{
}
