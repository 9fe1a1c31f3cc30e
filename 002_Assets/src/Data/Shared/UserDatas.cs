using System;
using System.Collections.Generic;

/// <summary>
/// 一覧に出すユーザー（フレンド、検索結果、ランキング…）
/// </summary>
[Serializable]
internal class UserListData : DataBasis
{
	internal int id;
	internal string identification_key;
	internal string char_name;
	internal Sex sex;
	internal int level;
	internal SchoolClass class_id;
	internal string introduction_text;
	internal UnixTimeForServer logged_in_at;
	internal Job? job_id;
	internal int? job_level;
	/// <summary>連れて行くときのデッキ</summary>
	internal string deck_name;
	internal int deck_strength;
	internal List<AbilitySlotType> deck_slot_kinds;
	internal int weapon_id;
}

/// <summary>
/// プロフィール（他のユーザーを見るとき、フレンドを連れて行くとき）
/// </summary>
[Serializable]
internal sealed class UserProfileData : UserListData
{
	/// <summary>
	/// アバターの見た目（AvatarInformation と相互に変換できる）
	/// </summary>
	[Serializable]
	internal sealed class AvatarInformationData
	{
		internal readonly AvatarInformation information;

		internal AvatarInformationData(AvatarInformation information)
		{
			this.information = information;
		}

		public static implicit operator AvatarInformation(AvatarInformationData data)
		{
			return data == null ? null : data.information;
		}

		public static implicit operator AvatarInformationData(AvatarInformation information)
		{
			return information == null ? null : new AvatarInformationData(information);
		}
	}

	/// <summary>
	/// 装備の 1 部位（部位と所持アイテム）
	/// </summary>
	[Serializable]
	internal sealed class EquipItemData
	{
		internal EquipmentPart part;
		internal int item_id;
	}

	internal UserStatus status;
	internal int voice = 1;
	internal Job job_id;
	internal int job_level;
	internal int weapon_id;
	internal int friend_count;
	internal int class_point;
	internal int class_point_phase;
	internal int class_point_rank;
	internal string deck_name;
	internal int deck_strength;
	internal List<AbilitySlotType> deck_slot_kinds = new List<AbilitySlotType>();
	internal FigureData figure;
	internal EquipmentData equipment;
	internal List<OwnedFigureItemData> figureItems = new List<OwnedFigureItemData>();
	internal List<OwnedEquippableItemData> equippableItems = new List<OwnedEquippableItemData>();
	internal string visit_greeting_text;
	internal string mission_start_text;
	internal string mission_praise_text;
	internal string mission_encouragement_text;
	internal string mission_pinch_text;
	internal string mission_end_text;
	internal string thanks_text;
	internal string raid_job_ability_support_text;

	[NonSerialized]
	internal AvatarInformation avatarInformation = new AvatarInformation();

	/// <summary>
	/// 見た目と装備からアバターを作り直す
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		if (figure != null && equipment != null)
		{
			avatarInformation = CharMakeData.Create(this).avatarInformation;
		}
	}
}

/// <summary>
/// フレンドの状態
/// </summary>
[Serializable]
internal sealed class FriendStatusData : DataBasis
{
	internal UserProfileData user;
	internal int bond_point;
	internal UnixTimeForServer time;
}

/// <summary>
/// ギルドのメンバー（ユーザーとギルドでの状態）
/// </summary>
[Serializable]
internal sealed class GuildUserData : DataBasis
{
	internal UserListData userListData;
	internal GuildMemberData memberData;
}

internal static class GuildStateExtensions
{
	/// <summary>ギルドに所属しているか</summary>
	internal static bool IsJoin(this GuildState state)
	{
		return state == GuildState.JoinRequestAccept || state == GuildState.JoinIn;
	}
}

/// <summary>
/// チーム掲示板のメッセージ
/// </summary>
[Serializable]
internal sealed class TeamBoardMessageData : DataBasis
{
	internal long id;
	internal int user_id;
	internal string char_name;
	internal string message;
	internal int? used_job_ability_id;
	internal UnixTimeForServer created_at;

	/// <summary>使ったジョブアビリティ (無ければ INVALID_ID)</summary>
	internal int UsedJobAbilityId
	{
		get { return used_job_ability_id ?? GlobalDefinition.INVALID_ID; }
	}
}
