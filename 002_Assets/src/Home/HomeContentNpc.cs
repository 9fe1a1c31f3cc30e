/*
 * Shows either a database NPC model or a friend's avatar under this object, and gives it a speech
 * bubble and a voice. CreateNPC and CreateFriend are coroutines: each starts an asynchronous load,
 * polls a flag set by the load callback until it is set, and then parents the result at this
 * object's local origin. The controller field is the Animator that PlayAnimation drives, and
 * IsCreated depends on it. DeleteModel clears that state, destroys the first child and destroys
 * the dialog. The dialog's click handler calls Talk, which shows talkMessage and plays a voice
 * chosen from the friend's bond point or from the NPC voice string.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UserProfileResponse = UserProfileGetProfileResponse;
using AvatarEquipItem = UserProfileData.EquipItemData;

/// <summary>
/// HomeContentNpc.
/// </summary>
[Serializable]
sealed class HomeContentNpc : MonoBehaviour {
	/// <summary>
	/// The animation identifier.
	/// </summary>
	internal enum AnimationId {
		[Name("idle")]
		Idle,
		[Name("walk")]
		Walk,
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is created.
	/// </summary>
	/// <value><c>true</c> if this instance is created; otherwise, <c>false</c>.</value>
	internal bool IsCreated { get { return controller != null; } }
	
	/// <summary>
	/// The message dialog.
	/// </summary>
	AvatarMessageDialog messageDialog_;
	/// <summary>
	/// The setter routes a click on the dialog to OnClick, so a tap calls Talk(true). Setting it to
	/// null only drops the reference.
	/// </summary>
	internal AvatarMessageDialog messageDialog {
		get {
			return messageDialog_;
		}
		set {
			messageDialog_ = value;
			if(messageDialog_ != null) {
				messageDialog_.callBackClick = OnClick;
			}
		}
	}

	/// <summary>
	/// Gets the controller.
	/// </summary>
	/// <value>The controller.</value>
	internal Animator controller { get; private set; }

	/// <summary>
	/// The user data.
	/// </summary>
	UserProfileData userData = null;
	
	/// <summary>
	/// The npc data.
	/// </summary>
	NpcData npcData = null;
	
	/// <summary>
	/// The bond point.
	/// </summary>
	int bondPoint = 0;
	
	/// <summary>
	/// The talk message.
	/// </summary>
	string talkMessage = null;
	
	/// <summary>
	/// The talk voice.
	/// </summary>
	string talkVoice = null;
	
	/// <summary>
	/// The ctl.
	/// </summary>
	AvatarController ctl;

	/// <summary>
	/// Captured in Awake so that visit animations can restore the position that rest animations
	/// overwrite with the local origin.
	/// </summary>
	Vector3 defaultPos;
	Quaternion defaultRotation;

	void Awake() {
		defaultPos = transform.localPosition;
		defaultRotation = transform.localRotation;
	}

	void Update() {
	}

	/// <summary>
	/// Creates the NP.
	/// </summary>
	/// <returns>The NP.</returns>
	/// <param name="npcid">Npcid.</param>
	/// <param name="message">メッセージ.</param>
	/// <param name="voice">ボイス.</param>
	internal IEnumerator CreateNPC(int npcid, string message, string voice) {
		// DeleteModel destroys only child 0, so the previous model is removed before a new one is
		// loaded beside it.
		if(IsCreated) {
			DeleteModel();
		}

		talkMessage = message;
		talkVoice = voice;
		npcData = Database<NpcDatabase, NpcData>.Get(npcid);
		
		bool isLoaded = false;
		NpcDatabase.InstantiateModel(
			npcData
			, StandardContentType.Evlatro
			, gameObject
			, (obj) => {
					var gmobj = (GameObject)obj;
					
					controller = gmobj.GetComponent<Animator>();
					isLoaded = true;
			}
		);

		while(!isLoaded) {
			yield return null;
		}
		
		// When the loaded object has no Animator, the coroutine ends without parenting it, and
		// IsCreated stays false.
		if(controller == null) {
			Debug.Log("***Null");
			yield break;
		}

		controller.transform.parent = transform;
		controller.transform.localPosition = Vector3.zero;
		controller.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Creates the friend.
	/// </summary>
	/// <returns>The friend.</returns>
	/// <param name="user">User.</param>
	/// <param name="bondPoint">Bond point.</param>
	internal IEnumerator CreateFriend(UserProfileData user, int bondPoint, Dictionary<int, bool> motion,int restAnimeType, int index) {
		Debug.Log("CreateFriend:" + (user != null ? user.id : -1) + ":" + index + ":" + IsCreated);
		AvatarInformation avatarInformation = user.avatarInformation;
		
		// The avatar is rebuilt only for a different user id. For the same user the existing
		// avatar, bond point and greeting text are kept, and only the animation below changes.
		if(userData == null || userData.id != user.id) {
			if(IsCreated) {
				DeleteModel();
			}
			userData = user;
			this.bondPoint = bondPoint;
			talkMessage = userData.visit_greeting_text;
			
			Debug.Log("AvatarController.Create S");
			bool isDone = false;
			AvatarController.Create(avatarInformation, (ctl_) => {
				ctl = ctl_;
				
				//ロビー/ピスティリウムではディフォルトで抜いておきます。
				if(ctl != null) {
					ctl.VisibleWeapon = false;
				}
				isDone = true;
				
				Debug.Log("AvatarController.Create End");
			});
			
			while(!isDone) {
				yield return null;
			}
			
			// ctl stays null when the create callback passes null, so the coroutine stops before
			// touching its transform.
			if(ctl == null){
				Debug.LogError("AvatarController.Create is null");
				yield break;
			}
			
			ctl.gameObject.transform.parent = gameObject.transform;
			ctl.gameObject.transform.localPosition = Vector3.zero;
			ctl.gameObject.transform.localRotation = Quaternion.identity;
			ctl.gameObject.transform.localScale = Vector3.one;
			// All of the avatar's objects take this object's layer, so they render with the rest
			// of the home content.
			ctl.gameObject.SetLayerRecursively(gameObject.layer);
		}
		
		AvatarControllerType type = AvatarControllerType.HomeVisit_001;
		// A negative restAnimeType means visit mode. Mode picks at random among the motion keys
		// whose value is false, marks the pick true in the caller's dictionary, and restores the
		// Awake pose. Example: with {A: true, B: false}, B is picked and set to true. The next
		// call finds no false entry and falls back to HomeVisit_001, HomeVisit_002 and
		// HomeVisit_003.
		if(restAnimeType < 0){
			Debug.Log("anime type visit");
			List<AvatarControllerType> list = new List<AvatarControllerType>();
			foreach(KeyValuePair<int,bool> animation in motion){
				if(animation.Value){
					continue;
				}
				
				list.Add((AvatarControllerType)animation.Key);
			}
			if(list.Count == 0){
				list.Add(AvatarControllerType.HomeVisit_001);
				list.Add(AvatarControllerType.HomeVisit_002);
				list.Add(AvatarControllerType.HomeVisit_003);
			}

			type = list[UnityEngine.Random.Range(0, list.Count)];
			motion[(int)type] = true;
			transform.localPosition = defaultPos;
			transform.localRotation = defaultRotation;
		}else{
			Debug.Log("anime type rest");
			int restmax = 4;
			// Rest ids are counted from HomeRest_001 in blocks of four per rest type. For example,
			// restAnimeType 1 with index 2 gives HomeRest_001 + 6.
			type = (AvatarControllerType)((int)AvatarControllerType.HomeRest_001 + index + (restAnimeType * restmax));
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
		
		Debug.Log("anime SetController");
		if(ctl == null){
			Debug.Log("anime SetController is null");
			yield break;
		}
		
		// The coroutine waits for SetController to finish before it looks up the Animator. This
		// makes controller refer to the Animator under the avatar after the new controller is
		// applied.
		yield return StartCoroutine(ctl.SetController(type, (ctl_) => {
			ctl.controller = ctl_;
		}));

		controller = ctl.gameObject.GetComponentInChildren<Animator>();
		Debug.Log("CreateFriend E");
		yield break;
	}
	
	/// <summary>
	/// Deletes the model.
	/// </summary>
	internal void DeleteModel() {
		Debug.Log("DeleteModel S");
		userData = null;
		controller = null;
		// The child is detached before Destroy because Unity destroys it only later in the frame.
		// Detaching stops childCount and GetChild(0) from finding it again in the meantime.
		if(0 < gameObject.transform.childCount) {
			var childModel = gameObject.transform.GetChild(0);
			childModel.parent = null;
			UnityEngine.Object.Destroy(childModel.gameObject);
		}

		if(messageDialog != null) {
			UnityEngine.Object.Destroy(messageDialog.gameObject);
			messageDialog = null;
		}
		Debug.Log("DeleteModel E");
	}

	/// <summary>
	/// Talk the specified soundEnable and callBack.
	/// </summary>
	/// <param name="soundEnable">If set to <c>true</c> sound enable.</param>
	internal void Talk(bool soundEnable) {
		// While the bubble is still showing, repeated clicks neither restart it nor replay the
		// voice.
		if(messageDialog.IsView) {
			return;
		}
		
		messageDialog.ShowDialoge(talkMessage, 2.0f);
		
		if(soundEnable) {
			PlayVoiceInHome();
		}
	}

	/// <summary>
	/// Stops the talk.
	/// </summary>
	internal void StopTalk() {
		messageDialog.StopShow();
	}

	public void PlayVoiceInHome() {
		if(userData != null) {
			// For a friend, the bond point picks the voice. Below FRIEND_BOND_LV1 it plays NORMAL,
			// below FRIEND_BOND_LV2 it plays FRIEND, and otherwise BESTFRIEND. For example, if the
			// constants were 10 and 30, a bond point of 15 would play FRIEND. Without a friend,
			// the NPC's talkVoice plays only when it is non-empty.
			if(bondPoint < Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_BOND_LV1").IntValue) {
				SoundUtility.PlayPcVoice(gameObject, "PC_RELATIONSHIP_NORMAL", userData.sex, userData.voice);
			}else if(bondPoint < Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_BOND_LV2").IntValue) {
				SoundUtility.PlayPcVoice(gameObject, "PC_RELATIONSHIP_FRIEND", userData.sex, userData.voice);
			}else {
				SoundUtility.PlayPcVoice(gameObject, "PC_RELATIONSHIP_BESTFRIEND", userData.sex, userData.voice);
			}
		}else if(!string.IsNullOrEmpty(talkVoice)){
			SoundUtility.PlayVoice(talkVoice);
		}
	}

	public void PlayAnimation(AnimationId id) {
		StartCoroutine(_PlayAnimation(id));
	}

	/// <summary>
	/// The AnimationId name is used as an Animator bool and is pulsed the same way as "play" in
	/// HomeContentAvatar: it is set true until it reads back true, held for 0.01 seconds, then
	/// cleared.
	/// </summary>
	IEnumerator _PlayAnimation(AnimationId id) {
		while(controller.GetBool(id.GetName()) == false) {
			controller.SetBool(id.GetName(), true);
			yield return null;
		}
		
		yield return new WaitForSeconds(0.01f);
		
		while(controller.GetBool(id.GetName()) == true) {
			controller.SetBool(id.GetName(), false);
			yield return null;
		}
	}
	
	void OnClick(AvatarMessageDialog dialog) {
		Talk(true);
	}
}
