/*
 * Builds and runs the all-results screen as one long Open coroutine. It loads the map, the player
 * avatar and, unless the chosen character id equals EN_ACE, an NPC model, each time looping until
 * a callback sets a local completion flag. It then reports completion and waits for management
 * control and for any quest or adventure to end. Next it builds the result menu and fills it from
 * the delivery's history data or else from GameManager's last stored results. Events, the camera
 * tween and the menu follow; OnCameraComplete releases the camera wait, and OnFinalize removes the
 * menu Open created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries what OnInitialize receives: a non-null popContent makes Open end with a pop request
/// instead of going home, and a non-null resultData replaces GameManager's stored results.
/// </summary>
internal sealed class AllResultContentDelivery {
	internal IStandardContent popContent;
	internal ReceiveAllResultHistoryData resultData;
	internal ContentFinishedCallback onPopFinished;
	internal AllResultContentDelivery(IStandardContent popContent,ReceiveAllResultHistoryData resultData,ContentFinishedCallback onPopFinished) {
		this.popContent = popContent;
		this.resultData = resultData;
		this.onPopFinished = onPopFinished;
	}
}
/// <summary>
///		全成績.
/// </summary>
internal sealed class AllResultContent : StandardContentAdapterForNGUI {
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/AllResult/AllResultContent";

	[SerializeField]
		private	UnityEngine.Transform				mapParent;
	[SerializeField]
		private	AllResultContentAvatar				playerAvatar;
	[SerializeField]
		private	string								mapKey;
	[SerializeField]
		private	GameObject							npcParent;
	[SerializeField]
		private	Texture								shotTexture;
	[SerializeField]
		private	Camera								shotCamera;
	[SerializeField]
		private	Transform							shotCameraSinglePos;
	[SerializeField]
		private	UITweener							cameraTween;
	[SerializeField]
		private	int									debugNpcId	=	-1;

		/// <summary>
		/// Stays null until the menu creation callback runs, which is why OnFinalize checks it
		/// before removing and destroying it.
		/// </summary>
		private	AllResultAdditionalContent			resultMenu;
		private	GameObject							aceObj;
		private	Animator							aceAnimator;
		/// <summary>
		/// Open waits on this flag after starting cameraTween, so the menu cannot start until
		/// OnCameraComplete has been called.
		/// </summary>
		private	bool								isCameraCompete;
	private AllResultContentDelivery				contentDelivery;

	public override void	OnInitialize( object delivery) {
	// A null delivery casts to null and sends Open down the default path; an object of another
	// type throws here.
	contentDelivery = (AllResultContentDelivery)delivery;
		base.OnInitialize( delivery);
		}

	/// <summary>
	///		出現動作.
	/// </summary>
	public override IEnumerator	Open( ContentCompletedCallback onCompleted) {
		// 共通処理
		yield return StartCoroutine(base.Open( null));
		// Kept hidden while map, avatar and NPC load; the content only becomes visible once the
		// menu and the lead-in event are done.
		LocalVisible	=	false;
		yield return null;
		bool	mapComplete		=	false;
		bool	avaterComplete	=	false;
		bool	npcComplete		=	false;
		bool	menuComplete	=	false;
		int		openPlayerAvatarPartsID;

		// マップ.
		Debug.Log("AllResultContent Load Map:");
		MapManager.Load( mapKey, mapParent.gameObject, delegate(){
				mapComplete	=	true;
		} );

		while( mapComplete == false)	yield return 0;
		
		// 開いているプレイヤーのアバター.
		openPlayerAvatarPartsID	=	GameManager.GetEndingKizunaCharacter();

		// The override needs both a non-negative debugNpcId and the debug flag; the default of -1
		// keeps the ending character.
		if( debugNpcId >= 0 && ( GlobalDefinition.EDebug ) )
			openPlayerAvatarPartsID	=	debugNpcId;

		Debug.Log("AllResultContent Load Avater:");
		// The id is zero-padded to two digits, e.g. 7 becomes "07" and 12 stays "12".
		playerAvatar.CreateAvatar( AvatarControllerType.AllResult, string.Format( "{0:d2}", openPlayerAvatarPartsID), delegate(){
				playerAvatar.controller.Visible	=	true;
				avaterComplete	=	true;
		} );

		while( avaterComplete == false)	yield return 0;
		
		// NPC.
		Debug.Log("AllResultContent Load NPC:" + openPlayerAvatarPartsID);
		// For EN_ACE no NPC model is loaded, and the shot camera is moved to the single-character
		// pose instead.
		if( openPlayerAvatarPartsID != GlobalDefinition.EN_ACE)	{
			NpcData	npc;

			npc	=	Database<NpcDatabase, NpcData>.Get( openPlayerAvatarPartsID);

			npcComplete	=	false;

			NpcDatabase.InstantiateModel( npc,StandardContentType.AllResult, npcParent, delegate(GameObject obj){
					npcComplete	=	true;
					aceObj				=	obj;

					// The completion flag is set even for a null model, so the wait below still
					// ends, but aceAnimator then stays unset.
					if( aceObj != null)	{
						aceObj.transform.parent	=	npcParent.transform;

						aceObj.transform.localPosition	=	Vector3.zero;
						aceObj.transform.localRotation	=	Quaternion.identity;
						Utility.SetLayerRecursively( aceObj.gameObject, npcParent.layer);
						aceAnimator	=	aceObj.GetComponent<Animator>();
						aceAnimator.SetBool("female", GameManager.UserData.ReferenceValue.sex == Sex.Woman);
					}
			} );

			while( npcComplete == false)	yield return 0;
		}
		else	{
			shotCamera.transform.localPosition	=	shotCameraSinglePos.localPosition;
			shotCamera.transform.localRotation	=	shotCameraSinglePos.localRotation;
		}
		// CircleShadow設定.
		if	(SaveDataManager.Data.graphicsShadow == GraphicsShadow.Round) {
			CircleShadow.SetAllModels( gameObject);
		}
		yield return null;

		// Completion is reported before the menu exists; the rest of Open keeps running after the
		// caller has been told the content is open.
		ContentManager.CallCompleted( onCompleted);

		// Visibility is forced off every frame until control is granted, undoing any change made
		// meanwhile.
		while( ManagementControl == false)	{
			LocalVisible	=	false;
			yield return null;
		}

		while( QuestManager.IsInProgress || AdventureManager.IsPlaying)	{	yield return 0;	}
			LocalVisible	=	false;

		// メニュー.
		Debug.Log("AllResultContent Load Menu:");
		AllResultAdditionalContent.Create( this, delegate(AllResultAdditionalContent obj) {
				menuComplete	=	true;
				resultMenu	=	obj;
				ContentManager.AddContent( resultMenu.gameObject);
				resultMenu.LocalVisible	=	false;
		} );

		while( menuComplete == false)	yield return 0;

		// With history data, the award list and stored result are passed as null, so Init relies
		// on resultData alone.
		if	(contentDelivery != null && contentDelivery.resultData != null)
			resultMenu.Init( openPlayerAvatarPartsID, null, null, contentDelivery.resultData, shotTexture);
		else
			resultMenu.Init( openPlayerAvatarPartsID, GameManager.LastReceiveClassAwardItemList, GameManager.LastReceiveAllResult, shotTexture);
		// The menu is faded out before it is made visible, so it starts hidden behind the fade.
		yield	return StartCoroutine(resultMenu.FadeOut());
		resultMenu.LocalVisible	=	true;

		// AllResultの前のイベント再生.
		long	eventId;

		// The event plays only if its id exists in the event database; otherwise a warning is
		// logged and Open carries on.
		eventId	=	Database<GameConstantDatabase, GameConstantData>.Get( "ALL_RESULT_PREV_EVENT_ID").LongValue;

		if( Database<EventDatabase, EventData>.ContainsId( eventId))	{
			AdventureManager.PlayEvent(new EventResultData( eventId, null ), null);

			while( AdventureManager.IsPlaying == true)	yield return 0;
		}
else	Debug.LogWarning( "EventID"+ eventId + ":"+"AllResultイベントが無い");

		while( ContentManager.IsBusy == true)	yield return 0;
		Debug.Log("AllResultContent View Start:");
		LocalVisible	=	true;
		cameraTween.Play();
		// 開始演出.
		yield return StartCoroutine(resultMenu.FadeIn());
		while( isCameraCompete == false)	yield return 0;
		// After the camera finishes, fade-in and camera reset start without being awaited, so both
		// overlap StartMenu.
		yield return StartCoroutine(resultMenu.FadeOut());
		StartCoroutine(resultMenu.FadeIn());
		StartCoroutine(ResetCamera());
		// メニュー表示.
		yield	return	StartCoroutine(resultMenu.StartMenu());
		yield return StartCoroutine(resultMenu.FadeOut());
	// Only popContent's presence is checked; the pop request itself passes null plus the stored
	// finish callback.
	if( contentDelivery != null && contentDelivery.popContent != null ) {
		ContentManager.ReqPopContent(null, contentDelivery.onPopFinished );
		resultMenu.SetNextButtonEnable( true );
	} else {
		// AllResultの後のイベント再生.
		eventId = Database<GameConstantDatabase, GameConstantData>.Get("ALL_RESULT_EVENT_ID").LongValue;
		if( Database<EventDatabase, EventData>.ContainsId( eventId ) ) {
			AdventureManager.PlayEvent(new EventResultData( eventId, null ), null);
			while( AdventureManager.IsPlaying == true) yield return 0;
		} else
			Debug.LogWarning( "EventID"+ eventId + ":"+"AllResultイベントが無い");
		// ホームコンテンツ呼び出し.
		GameManager.LastReceiveAllResult = null;
		// Clearing both stops a later Open without delivery data from showing these results again.
		GameManager.LastReceiveClassAwardItemList = null;
		ContentManager.ReqChangeContentFromClass( typeof(HomeContent));
		resultMenu.SetNextButtonEnable( true );
		}
	}

	private void	Update() {
	}

	/// <summary>
	///		アンロード.
	/// </summary>
	public override void	OnFinalize() {
		if	(resultMenu != null) {
			ContentManager.RemoveContent(resultMenu.gameObject);
			UnityEngine.Object.Destroy(resultMenu.gameObject);
		}
	}

	public void	OnDestroy() {
	}

	/// <summary>
	/// Once set, the flag is never cleared, so a second Open on the same object would pass the
	/// camera wait at once.
	/// </summary>
	public void	OnCameraComplete() {
		isCameraCompete	=	true;
	}
	private void OnApplicationFocus(bool focusStatus)
	{
Debug.Log("OnApplicationFocus "+shotCamera.gameObject.activeSelf);
		// Triggered on any focus change, gaining or losing, whenever the shot camera is currently
		// inactive.
		if( shotCamera.gameObject.activeSelf == false) {
			StartCoroutine(ResetCamera());
		}
	}
	/// <summary>
	/// Keeps the shot camera active for three frames, then turns it off; Open and
	/// OnApplicationFocus both start it.
	/// </summary>
	private IEnumerator	ResetCamera()	{
		shotCamera.gameObject.SetActive( true);
		yield	return	null; yield return null; yield return null;
		shotCamera.gameObject.SetActive( false);
	}
}
