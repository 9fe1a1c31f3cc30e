using System;

/// <summary>
/// user/get_user_profile の返事 (旧版の名前).
/// <para>Written from its callers: the home NPC and the tutorial home delivery import it under the alias
/// UserProfileResponse; it holds what the reply holds (the user's profile and the bond with the player).</para>
/// </summary>
[Serializable]
internal sealed class UserProfileGetProfileResponse : DataBasis
{
	internal UserProfileData user;
	internal int bond_point;
}
