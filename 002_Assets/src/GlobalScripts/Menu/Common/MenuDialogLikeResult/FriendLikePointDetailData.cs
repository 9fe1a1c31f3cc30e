using System;

/// <summary>
/// 「いいね」で得たポイントの内訳 (サーバから).
/// </summary>
[Serializable]
internal sealed class FriendLikePointDetailData : DataBasis
{
	internal int base_friend_point;
	internal int base_class_point;
	internal int base_bond_point;
	internal int team_friend_point;
	internal int team_class_point;
	internal int friend_friend_point;
	internal int friend_class_point;
	internal int level_friend_point;
	internal int level_class_point;
	internal int bonus_bond_point;

	internal int friendPointBonus { get { return team_friend_point + friend_friend_point + level_friend_point; } }

	internal int friendPointTotal { get { return base_friend_point + friendPointBonus; } }

	internal int classPointBonus { get { return team_class_point + friend_class_point + level_class_point; } }

	internal int classPointTotal { get { return base_class_point + classPointBonus; } }

	internal int bondPointBonus { get { return bonus_bond_point; } }
}
