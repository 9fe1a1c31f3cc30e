/*
 * Creates the user avatar in two nested coroutines: user-avatar creation, then controller setup.
 * The callback fires only after the weapon is hidden and the avatar is parented here at local
 * origin with identity rotation. IsCreated turns true on assignment, before setup finishes.
 */
using System;
using UnityEngine;

/// <summary>
/// 全成績コンテンツのアバター.
/// </summary>
[Serializable]
internal sealed class AllResultContentAvatar : MonoBehaviour {
	#region プロパティ

	internal AvatarController	controller{	get;	private set;	}
	internal bool	IsCreated{	get{	return	controller != null;	}	}

	#endregion

	#region メソッド

	private void	Start() {
	}

	private void	Update() {
	}

	/// <summary>
	/// アバター作成.
	/// </summary>
	internal void				CreateAvatar( AvatarControllerType avatarControllerType,string exParam,Action callback) {
		// The avatar is hidden as soon as it exists; the caller must set Visible, as
		// AllResultContent does in its callback.
		StartCoroutine( GameManager.CreateUserAvatar( gameObject.layer,AvatarUserType.EventEquip, delegate(AvatarController ctl) {
				controller	=	ctl;
				controller.Visible	=	false;

				StartCoroutine( controller.SetController( avatarControllerType,exParam, delegate(RuntimeAnimatorController rtc) {
						controller.VisibleWeapon	=	false;
						controller.transform.parent			=	transform;
						controller.transform.localPosition	=	Vector3.zero;
						controller.transform.localRotation	=	Quaternion.identity;

						if( callback != null)	callback();
				} ) );
		} ) );
	}

	/// <summary>
	/// Requires controller to have been assigned by an earlier CreateAvatar call.
	/// </summary>
	internal void				ChangeController( AvatarControllerType avatarControllerType, Action callback) {
		StartCoroutine( controller.SetController( avatarControllerType, delegate(RuntimeAnimatorController rtc) {
			if( callback != null)	callback();
		} ) );
	}


	#endregion
}
