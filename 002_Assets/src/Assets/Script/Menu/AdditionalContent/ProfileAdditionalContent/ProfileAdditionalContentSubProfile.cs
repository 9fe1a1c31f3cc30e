/*
 * Shows a user's profile beside the avatar as one of three panels: summary, equipment and
 * abilities, or status. Switching between panels runs an out-then-in transition. profileCurrent
 * and profileCurrentType hold the active panel and its kind. ChangeProfileType sets both, and
 * ChangeTitleAmount reads the kind as an index, so the type must be changed first. The title-bar
 * entry depends on the kind and on whether the profile belongs to a guild, a friend, a guest or
 * anyone else. RunInit shows the summary panel whenever no panel is active, and RunEnd clears the
 * active panel so the next init starts there again.
 */
using System;
using System.Collections;
using UnityEngine;

/*
ProfileAdditionalContentSubProfile
キャラ情報部
３種類のプロフィールからなる
*/
[Serializable]
internal sealed class ProfileAdditionalContentSubProfile : MenuContentSubBase
{
	[SerializeField]
	private ProfileAdditionalContent profileContent						= null;					// メニュー側ContentのProfileAdditionalContentへの参照
	[SerializeField]
	private ProfileAdditionalContentProfileBase profileCurrent			= null;					// 現在のプロフィール表示
	[SerializeField]
	private ProfileAdditionalContentProfileSummary profileSummary		= null;
	[SerializeField]
	private ProfileAdditionalContentProfileEquipAbility profileEquipAbility
																		= null;
	[SerializeField]
	private ProfileAdditionalContentProfileStatus profileStatus			= null;
	[SerializeField]
	private Type profileCurrentType										= Type.None;			// 現在のプロフィール形態

	/// <summary>
	/// Each title array is indexed by the Type value, so its entries must stay in the order
	/// Summary, EquipAbility, Status.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeDataMyProfile = new []
	{
		MenuTitleAmount.Type.ProfileMyProfile,
		MenuTitleAmount.Type.ProfileMyEquipmentAbility,
		MenuTitleAmount.Type.ProfileStatus,
	};

	private MenuTitleAmount.Type[] menuTitleAmountTypeDataFriendProfile = new []
	{
		MenuTitleAmount.Type.ProfileFriendProfile,
		MenuTitleAmount.Type.ProfileFriendEquipmentAbility,
		MenuTitleAmount.Type.ProfileStatus,
	};

	private MenuTitleAmount.Type[] menuTitleAmountTypeDataGuestProfile = new []
	{
		MenuTitleAmount.Type.ProfileGuestProfile,
		MenuTitleAmount.Type.ProfileGuestEquipmentAbility,
		MenuTitleAmount.Type.ProfileStatus,
	};

	private MenuTitleAmount.Type[] menuTitleAmountTypeDataGuildProfile = new []
	{
		MenuTitleAmount.Type.ProfileGuildProfile,
		MenuTitleAmount.Type.ProfileGuildEquipmentAbility,
		MenuTitleAmount.Type.ProfileGuildStatus,
	};

	internal enum Type
	{
		/// <summary>
		/// None is negative, so it is not a valid index into the title arrays.
		/// </summary>
		None = -1,

		Summary,
		EquipAbility,
		Status,
	}

	/** 初期化 */
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());								// 基底メソッド呼び出し
		UserProfileData userProfile = profileContent.userProfile;
		// The avatar goes in slot 0 with its weapon shown, and only the x part of its tween
		// display position is then moved.
		yield return StartCoroutine(content.RunRenewAvatar(0, userProfile.avatarInformation));
		content.SetAvatarVisibleWeapon(0, true);		// 武器可視化
		// アバター位置を調整
		float poxX = MenuUtility.AvaterGetPosX(-1.1f);
		MenuTween tween = content.menuTweenAvatar;
		tween.DispPos = new Vector3(poxX, tween.DispPos.y, tween.DispPos.z);

		// 最初は概要プロフィールを表示
		if (profileCurrent == null)
		{ ChangeProfileType(Type.Summary); }

		// ユーザー情報(表示系セットアップ)
		profileCurrent.Setup(profileContent.userParamData);
		yield return StartCoroutine(profileCurrent.RunInit());
	}

	/** 終了 */
	internal override IEnumerator RunEnd()
	{
		if (profileCurrent != null)
		{
			yield return StartCoroutine(profileCurrent.RunEnd());
			profileCurrent = null;
		}
		yield return StartCoroutine(base.RunEnd());									// 基底メソッド呼び出し
	}

	/** 表示を要求 */
	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (profileCurrent != null)
		{ profileCurrent.ReqDisp(blIn, addDelay); }
		content.menuTweenAvatar.ReqDisp(blIn, addDelay);
	}

	/** IN表示が終了したか */
	public override bool IsDispInEnd()
	{
		// A null panel counts as finished; the result is true only when the base, the panel and
		// the avatar tween have all finished.
		bool	ret		= base.IsDispInEnd();

		if (profileCurrent != null)
		{ ret &= profileCurrent.IsDispInEnd(); }
		ret &= content.menuTweenAvatar.IsDispInEnd();

		return	ret;
	}

	/** OUT表示が終了したか */
	public override bool IsDispOutEnd()
	{
		bool	ret		= base.IsDispOutEnd();

		if (profileCurrent != null)
		{ ret &= profileCurrent.IsDispOutEnd(); }

		ret &= content.menuTweenAvatar.IsDispOutEnd();
		
		return	ret;
	}

	/** 表示中のユーザー情報を作り直す */
	internal void RenewUserProfileData()
	{
		// Only the active panel is rebuilt here; another panel gets the data through Setup when a
		// switch makes it current.
		if (profileCurrent != null)
		{ profileCurrent.Setup(profileContent.userParamData); }
	}

	/** プロフィール形態を変更 */
	internal void ChangeProfileType(Type type)
	{
		// A value outside the three cases, such as None, leaves profileCurrent as it was but still
		// stores the new type.
		switch (type)
		{
		case Type.Summary:		profileCurrent = profileSummary;		break;
		case Type.EquipAbility:	profileCurrent = profileEquipAbility;	break;
		case Type.Status:		profileCurrent = profileStatus;			break;
		}

		profileCurrentType = type;
	}

	/** 項目表示を作り直す */
	internal void ChangeTitleAmount()
	{
		MenuTitleAmount.Type titleAmount;

		int index = (int)profileCurrentType;

		// A guild profile takes precedence over the user's status, and a user who is neither
		// friend nor guest gets the my-profile entry. Example: a friend's Status panel uses index
		// 2 and yields ProfileStatus.
		if (profileContent.IsGuildProfile)
		{
			titleAmount = menuTitleAmountTypeDataGuildProfile[index];
		}
		else
		{
			UserProfileData userProfile = profileContent.userProfile;
			titleAmount = menuTitleAmountTypeDataMyProfile[index];
			if (userProfile.status == UserStatus.Friend)
			{ titleAmount = menuTitleAmountTypeDataFriendProfile[index]; }
			else if (userProfile.status == UserStatus.Guest)
			{ titleAmount = menuTitleAmountTypeDataGuestProfile[index]; }
		}

		profileContent.ChangeTitleAmount(titleAmount);
	}

	/** プロフィール表示中のプロフィール形態を変更を要求する */
	internal IEnumerator ReqDispChangeCurrentProfile(Type type)
	{
		// Asking for the type already shown does nothing.
		if (profileCurrentType != type)
		{
			if (profileCurrent != null)
			{
				profileCurrent.ReqDisp(false, 0.0f);
				profileContent.ReqDispOutTitleAmount();
				// The title bar and the panel fade out together; the title bar is waited on first,
				// then the panel, before the panel is ended.
				yield return StartCoroutine(profileContent.WaitDispOutEndTitleAmount());
				while (!profileCurrent.IsDispOutEnd()) { yield return null; }
				yield return StartCoroutine(profileCurrent.RunEnd());
			}

			// The type must change before the title is recomputed, because ChangeTitleAmount reads
			// profileCurrentType.
			ChangeProfileType(type);
			ChangeTitleAmount();

			if (profileCurrent != null)
			{
				profileCurrent.Setup(profileContent.userParamData);
				yield return StartCoroutine(profileCurrent.RunInit());

				profileCurrent.ReqDisp(true, 0.0f);
				profileContent.ReqDispInTitleAmount();
				yield return StartCoroutine(profileContent.WaitDispInEndTitleAmount());
				while (!profileCurrent.IsDispInEnd()) { yield return null; }
			}
		}
	}
}
