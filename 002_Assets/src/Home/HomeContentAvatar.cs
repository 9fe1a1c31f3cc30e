/*
 * Holds the player's avatar in the home scene and drives its animation through Animator
 * parameters. CreateAvatar must run first: it builds the avatar, hidden, on this object's layer,
 * loads the requested controller, and then parents the avatar at this object's local origin.
 * PlayAnimation stores the chosen id in nowAnimationID, writes it to the "no" parameter and pulses
 * the "play" bool. Each frame, Update re-plays the stored id whenever "no" no longer matches it.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
sealed class HomeContentAvatar : MonoBehaviour {
	internal AvatarController controller { get; private set; }
	internal bool IsCreated { get { return controller != null; } }
	[SerializeField]
	private AnimationId nowAnimationID;
	
	internal AnimationId NowAnimationID {
		get {
			return nowAnimationID;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A stored id of 0 means no animation has been chosen yet, since no AnimationId member is
		// 0, so nothing is replayed.
		if(controller != null && nowAnimationID != 0 && controller.GetInteger("no") != (int)nowAnimationID) {
			PlayAnimation(nowAnimationID);
		}
	}

	internal void CreateAvatar(AvatarControllerType avatarControllerType, Action callback) {
		StartCoroutine(
			GameManager.CreateUserAvatar(gameObject.layer, avatarControllerType == AvatarControllerType.OpeningHome ? AvatarUserType.OWN : AvatarUserType.EMPTY, (ctl) => {
				controller = ctl;
				controller.Visible = false;
				StartCoroutine(
					controller.SetController(avatarControllerType, (rtc) => {
						controller.VisibleWeapon = false;
						// The weapon is hidden and the avatar is reparented only after
						// SetController's callback, so the caller's callback sees it fully placed.
						controller.transform.parent = transform;
						controller.transform.localPosition = Vector3.zero;
						controller.transform.localRotation = Quaternion.identity;
						if(callback != null)callback();
					})
				);
			})
		);
	}

	internal void ChangeController(AvatarControllerType avatarControllerType, Action callback) {
		StartCoroutine(
			controller.SetController(avatarControllerType, (rtc) => {
				if(callback != null)callback();
			})
		);
	}
	
	
	internal enum AnimationId {
		OpeningMotion1 = 10,
		OpeningMotion2 = 11,
		HomeMotion0 = 20,
	}
	
	public void PlayAnimation(AnimationId id) {
		StartCoroutine(_PlayAnimation(id));
	}
	
	IEnumerator _PlayAnimation(AnimationId id) {
		Debug.Log("HomeAvater PlayAnimation = " + id);
		
		nowAnimationID = id;
		
		controller.SetInteger("no", (int)id);
		
		// The pulse holds "play" true for at least one frame plus 0.01 seconds, then clears it.
		// Each loop keeps setting the bool until it reads back the new value.
		while(controller.GetBool("play") == false) {
			controller.SetBool("play", true);
			yield return null;
		}
		
		yield return new WaitForSeconds(0.01f);
		
		while(controller.GetBool("play") == true) {
			controller.SetBool("play", false);
			yield return null;
		}
	}
}
