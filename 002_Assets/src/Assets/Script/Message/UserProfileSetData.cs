// UserProfileSetData (missing from the first commit, written from its callers): the reply of user/get_user_profile,
// a user's profile and the bond with the player (ProfileAdditionalContent reads both).
using System;

[Serializable]
internal class UserProfileSetData : DataBasis
{
	internal UserProfileData user;
	internal int bond_point;
}
