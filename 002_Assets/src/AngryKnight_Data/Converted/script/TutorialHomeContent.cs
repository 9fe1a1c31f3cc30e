/*
 * Plays the scripted home-screen tutorial as one long Open coroutine. It loads the map and house
 * furnishings, waits for the content manager, quests and adventure events to settle, then builds
 * the player avatar and a scripted NPC model. It then creates a HomeAdditionalContent whose fades,
 * skip button and right menu drive the remaining steps. Each step waits on a callback flag, a
 * timeout or a running event before the next one starts. If the delivery carries pop content, the
 * sequence pops back after the first navigation; otherwise it loads another map and leads the
 * player to the map and mission-select buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// TutorialHome 用コンテント.
/// </summary>
internal sealed class TutorialHomeContent : StandardContentAdapterForNGUI
{
	/// <summary>
	/// prefabの名前.
	/// </summary>
	[Obfuscation( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Menu/Content/HomeContent/TutorialHomeContent";
	
	/// <summary>
	/// 描画用カメラ
	/// </summary>
	[SerializeField]
	private Camera			uiCamera;

	/// <summary>
	/// マップ配置親オブジェクト.
	/// </summary>
	[SerializeField]
	private Transform		mapParent;

	/// <summary>
	/// プレイヤーアバター
	/// </summary>
	[SerializeField]
	private HomeContentAvatar		playerAvatar;
	
	/// <summary>
	/// 相棒アバター
	/// </summary>
	[SerializeField]
	private HomeContentNpc 			partnerAvatar;

	/// <summary>
	/// ナビメニュー.
	/// </summary>
	[SerializeField]
	private NavigationMenuAdditionalContent naviContentPrefab;
	
	/// <summary>
	/// マップのキー.
	/// インスペクタで設定される.
	/// </summary>
	[SerializeField]
	private string mapKey;
	[SerializeField]
	private GameObject eventPoint1;
	[SerializeField]
	private GameObject eventPoint2;
	
	[SerializeField]
	private GameObject aceParent;
	[SerializeField]
	private Camera homeCamera;

	
	/// <summary>
	/// HomeContent上に表示するメニュー
	/// </summary>
	private HomeAdditionalContent	homeMenu;

	//アセット関連
	private GameObject aceObj;
	private Animator aceAnimator;

	private TutorialHomeContentDelivery contentDelivery = null;

	/// <summary>
	/// 初期化時に呼ばれる関数.
	/// </summary>
	/// <param name="delivery">Delivery.</param>
	public override void OnInitialize( object delivery )
	{
		// The delivery is stored before the base call. It may be null, which Open checks before
		// popping.
		this.contentDelivery = (TutorialHomeContentDelivery)delivery;
		base.OnInitialize(delivery);
	}
	
	/// <summary>
	/// 起動時に呼ばれる関数.
	/// </summary>
	/// <param name="onCompleted">Метода обратного вызова по окончанию.</param>
	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// 基底処理.
		yield return StartCoroutine( base.Open( null ) );

		// The content stays hidden while the map, furnishings and avatar load. LocalVisible is set
		// false again after later waits and turns true only once the home menu is ready.
		LocalVisible = false;
		yield return null;
		
		bool wait;
		
		wait = true;
		MapManager.Load(this.mapKey, this.mapParent.gameObject, () =>
		{
			wait = false;
		});
		
		while(wait)
		{
			yield return null;
		}

		//部屋の作成
		GameObject mapHome = null;
		wait = true;
		// Furnishings are placed on the map object just loaded, so this call must follow the map
		// wait. The returned object is kept in mapHome for the later map swap.
		HouseManager.LoadHomeFurnishing(this, MapManager.instance.mapObject, (GameObject obj) =>
		{
			wait = false;
			mapHome = obj;
		});
		while(wait)
		{
			yield return null;
		}

		LocalVisible = false;

		// The main event is OPENING_HOME only while waiting on quests and adventure playback, and
		// it is reset to NULL afterwards.
		AdventureManager.instance.mainEvent = AdventureManager.MainEvent.OPENING_HOME;
		//待つ
		yield return null;
		
		// Completion is reported before the avatar and menus exist; the rest of the sequence keeps
		// running in this coroutine.
		ContentManager.CallCompleted(onCompleted);

		yield return new WaitForSeconds(0.1f);

		while(!ManagementControl)
		{
			LocalVisible = false;
			yield return null;
		}

		while(QuestManager.IsInProgress || AdventureManager.IsPlaying )
		{
			yield return null;
		}

		AdventureManager.instance.mainEvent = AdventureManager.MainEvent.NULL;
		LocalVisible = false;

		while(ContentManager.IsBusy)	// 生成時のフト回避.
		{
			yield return 0;
		}

		
		wait = true;
		// The avatar callback makes the controller visible and releases the wait.
		playerAvatar.CreateAvatar( AvatarControllerType.OpeningHome,
		                          () =>
		                          {
			playerAvatar.controller.Visible = true;
			wait = false;
		} );
		
		while(wait)
		{
			yield return null;
		}

		
		//アセットの作成
		GameObject asset = null;
		string asset_path = "System/CharacterModels/NPCs/Zero/ace/npc_ace_opening_home";
		bool isDLC = false;
		
		string editorPath = asset_path + ".prefab";
		string fileName = Path.GetFileName( asset_path );
		Debug.Log("**editorPath="+editorPath);
		// For this asset_path, fileName is npc_ace_opening_home and editorPath adds .prefab.
		// packPath removes /npc_ace_opening_home, leaving the parent folder path.
		string packPath =  asset_path.Replace("/"+fileName,string.Empty);
		Debug.Log ("**packPath=" + packPath);
		Debug.Log("**fileName="+fileName);
		yield return StartCoroutine (ExternalResourceManager.FunctionalLoad<GameObject> (
			asset_path, editorPath, packPath, fileName, null, _asset =>
			{
				asset = _asset;
			}, isDLC
		));

		
		// asset is set by the load callback. The model is parented under aceParent, given that
		// layer on every child, and placed at the origin.
		aceObj = Instantiate( asset ) as GameObject;
		
		//インスタンシエイト
		aceObj.transform.parent = aceParent.transform;
		Utility.SetLayerRecursively(aceObj.gameObject, aceParent.layer);
		aceObj.transform.position = Vector3.zero;
		
		aceAnimator = aceObj.GetComponent<Animator>();


		playerAvatar.transform.position = Vector3.zero;
		playerAvatar.PlayAnimation(HomeContentAvatar.AnimationId.OpeningMotion1);


		bool homeMenuInstantiate = false;

		// The menu is registered with ContentManager and hidden inside the callback. The loop
		// waits for it, and the camera is then set up before waiting on isStart.
		HomeAdditionalContent.Create( this, obj =>
		{
			homeMenuInstantiate = true;
			homeMenu = obj;
			ContentManager.AddContent( homeMenu.gameObject );
			homeMenu.LocalVisible = false;
		});
		
		while(!homeMenuInstantiate)
		{
			yield return null;
		}

		homeMenu.cameraController.Init(homeCamera);

		while( !homeMenu.isStart )
		{
			yield return null;
		}
		
		//影の設定
		if( SaveDataManager.SaveData.graphicsShadow == GraphicsShadow.Round )
		{
			CircleShadow.SetAllModels( gameObject );
		}


		LocalVisible = true;
		homeMenu.LocalVisible = true;

		StartCoroutine(homeMenu.fadeIn());

		bool isSkip = false;
		homeMenu.mSkipButton.SetActive (true);
		homeMenu.OnSkipButtonCallBack = () =>
		{
			isSkip = true;
		};
		
		// DateTime.Now is wall-clock time, so these windows ignore Time.timeScale, unlike
		// WaitForSeconds. This first window lasts 36.5 seconds unless the skip button is pressed.
		DateTime WaitEnd = DateTime.Now.AddSeconds(36.5f);
		while (!isSkip && DateTime.Now <WaitEnd)
		{
			yield return null;
		}
		isSkip = false;
		homeMenu.mSkipButton.SetActive (false);
		
		Debug.Log("TutorialHome Event Start");

		yield return StartCoroutine(homeMenu.fadeOut());

		bool isEvent = false;
		// The third argument is the end callback that sets isEvent, so the sequence continues only
		// after the event finishes.
		AdventureManager.PlayEvent(new EventResultData(EventDefinition.TutorialHome_1_event),
		                           null, () =>
		{
			isEvent = true;
		});
		
		Debug.Log("TutorialHome Event LocalVisible Wait:"+LocalVisible);
		while(!isEvent)
		{
			Debug.Log("TutorialHome LocalVisible "+LocalVisible);
			yield return null;
		}
			
		Debug.Log("TutorialHome Event2 Start");

		playerAvatar.PlayAnimation(HomeContentAvatar.AnimationId.OpeningMotion2);
		aceAnimator.SetBool("play",true);
		aceAnimator.SetInteger ("id",11);

		yield return new WaitForSeconds(1f);
		
		StartCoroutine(homeMenu.fadeIn());

		isSkip = false;
		homeMenu.mSkipButton.SetActive (true);
		homeMenu.OnSkipButtonCallBack = () =>
		{
			isSkip = true;
		};

		WaitEnd = DateTime.Now.AddSeconds(2f);
		while (!isSkip && DateTime.Now <WaitEnd)
		{
			yield return null;
		}
		
		// A skip during the 2-second window suppresses the navigation text. It also ends the
		// 6-second window at once, since isSkip is not reset between the two windows.
		if(!isSkip)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("text", MenuUtility.GetText("C_TUTORIAL_HOME_TEXT_01"));
			data.Add("vc", NavigationMenu.Voice.None);
			data.Add("autoHide", 1);
			data.Add("hideTime", 5f);
			// The text hides itself after 5 seconds through the autoHide and hideTime entries.
			NavigationManager.StartNavi(NavigationID.Manual, null, data, false);
		}
		
		WaitEnd = DateTime.Now.AddSeconds(6f);
		while (!isSkip && DateTime.Now <WaitEnd)
		{
			yield return null;
		}
		
		isSkip = false;
		homeMenu.mSkipButton.SetActive (false);

		NavigationManager.instance.HideMenuCotent();
		
		//次へ遷移
		yield return StartCoroutine(homeMenu.fadeOut());

		// With pop content, the tutorial ends here and returns to the content it was pushed over,
		// passing onPopFinished.
		if (this.contentDelivery != null && this.contentDelivery.popContent != null) {
			ContentManager.ReqPopContent (null, this.contentDelivery.onPopFinished);
			yield break;
		}

		// mapHome is moved under this content while the next map loads, then attached to the new
		// map object, so the furnishings carry over to it.
		mapHome.transform.parent = gameObject.transform;
		wait = true;
		MapManager.Load("tutorial2_sch04_06", this.mapParent.gameObject, () =>
		{
			wait = false;
		});

		// The map switch takes at least 4 seconds, because this wait finishes before the load flag
		// is polled.
		yield return new WaitForSeconds(4);
		
		while(wait)
		{
			yield return null;
		}

		mapHome.transform.parent = MapManager.instance.mapObject.transform;

		playerAvatar.PlayAnimation(HomeContentAvatar.AnimationId.HomeMotion0);
		aceObj.SetActive(false);

		yield return StartCoroutine(homeMenu.fadeIn());

		homeMenu.GetRightMenu().DisableRightMenuAll();
		homeMenu.StartMenu();
		homeMenu.DisableMenuButton();
		homeMenu.GetRightMenu().DownMenuHide();
		
		yield return new WaitForSeconds(1);
		
		homeMenu.GetRightMenu().LightRightMenu(HomeContentHomeMenu.RIGHT_MENU_BUTTON.MAP);
		homeMenu.GetRightMenu().NaviRightMenuOn(HomeContentHomeMenu.RIGHT_MENU_BUTTON.MAP);

		yield return StartCoroutine(MenuUtility.RunNavigation( "C_TUTORIAL_HOME_EVLATRO_TEXT_01" ));

		//button_clickだけ特別
		isSkip = false;
		// The map button callback only sets isSkip and returns false, and the loop waits for that
		// press.
		homeMenu.GetRightMenu().OnMapCallBack = () =>
		{
			isSkip = true;
			return false;
		};

		while(!isSkip)
		{
			yield return null;
		}


		//次のイベント
		yield return StartCoroutine(homeMenu.fadeOut());
		// Each event is waited out through AdventureManager.IsPlaying, since no callbacks are
		// passed.
		AdventureManager.PlayEvent(new EventResultData(EventDefinition.Tutorial_02_event), (System.Action)null, (System.Action)null);

		//ミッション選択
		while(AdventureManager.IsPlaying)
		{
			yield return null;
		}

		AdventureManager.PlayEvent(new EventResultData(EventDefinition.Tutorial_03_event), (System.Action)null, (System.Action)null);

		//ミッション選択
		while(AdventureManager.IsPlaying)
		{
			yield return null;
		}

		
		homeMenu.GetRightMenu().LightRightMenu(HomeContentHomeMenu.RIGHT_MENU_BUTTON.MISSION_SELECT);
		homeMenu.GetRightMenu().NaviRightMenuOn(HomeContentHomeMenu.RIGHT_MENU_BUTTON.MISSION_SELECT);

		yield return StartCoroutine(homeMenu.fadeIn());
		yield return StartCoroutine(MenuUtility.RunNavigation( "C_TUTORIAL_HOME_MISSION_TEXT_01" ));
		// The mission-select step ends after the two navigation texts, with that button still
		// highlighted.
		yield return StartCoroutine(MenuUtility.RunNavigation( "C_TUTORIAL_HOME_MISSION_TEXT_02" ));
	}

	private void Update()
	{
	}

	/// <summary>
	/// 終了時に呼ばれる関数.
	/// </summary>
	public override void OnFinalize()
	{
		// homeMenu exists only if Open got far enough to create it. It is unregistered from
		// ContentManager before being destroyed.
		if( homeMenu != null )
		{
			ContentManager.RemoveContent( homeMenu.gameObject );
			Destroy( homeMenu.gameObject );
		}
		NavigationManager.instance.HideMenuCotent();
	}

	public void OnDestroy()
	{
		naviContentPrefab = null;
	}
}
