/*
 * Builds and runs a 3D walkable area on top of the shared content base. OpenFullInit sets it up in
 * a fixed order: the base open and a wait for quests and adventures, then the map, the menu
 * add-on, the player avatar, NPC models and icons at numbered adventure points, icons at scene
 * points, the tutorial, the navigation message and an optional automatic NPC event. Each frame,
 * Update orders the icons by distance to the player, fades them by range and gives them draw
 * depths. ResetAdventurePoints checks the NPCs against the popup table again and reloads the
 * content when an NPC's point changed, while OnFinalize releases icons, the audio listener, the
 * menu and AI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RAIN;
using RAIN.Core;
using RAIN.Navigation.Graph;
using RAIN.Entities;
using RAIN.Animation;
using DatabaseTables;


/// <summary>
/// ペリステリウム用のScene復帰Task.
/// Sceneの種類によらずに必ず読み込めるように汎用化を行います.
/// </summary>
internal abstract class EvlatroContent : StandardContentAdapterForNGUI
{
	internal static readonly string DEBUG_LOG_HEADER = "EvlatroTask:";
	/// <summary>
	/// InitMenu maps these to EvlatroMenu.TutorialState: UnOpen becomes Close, Disable stays
	/// Disable, and Normal becomes Non. In OpenFullInit, UnOpen also shows the joystick and unlocks
	/// MENU_IO instead of calling OnTop.
	/// </summary>
	internal enum MenuOpenState
	{
		Normal,
		UnOpen,
		Disable,
	}

	internal override bool IsTimeVariation
	{
		get
		{
			// True only while ContentManager finds no QuestListAdditionalContent.
			return (ContentManager.SearchFromClass( typeof( QuestListAdditionalContent ), false ) == null);
		}
	}

	internal static void Log( string str )
	{
	}

	/// <summary>
	/// シーン右上に常駐するナビゲーションのアセットのID
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected NavigationID mNaviID = NavigationID.Classroom;

	/// <summary>
	/// Update, LateUpdate, OpenFullInit and the AI start/stop helpers use this without a null
	/// check, so it must be assigned.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected EvlatroPlayer mPlayer;

	/// <summary>
	/// Optional: when unassigned, OpenFullInit skips hiding it at the start and starting its tween
	/// at the end.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected iTweenSettingMove mMoogle;

	/// <summary>
	/// カメラ
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected Camera mMainCamera;

	/// <summary>
	/// FadeInIcon and FadeOutIcon do nothing while this is unassigned.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected UIPanelAlphaFade mIconPanel;

	/// <summary>
	/// Icon points are reparented under this while their icons exist, and bond pop icons are
	/// instantiated under it. Its layer is copied onto each point.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected Transform mIconParent;

	[SerializeField, Impl( "Unity" )]
	protected CameraPointManager mCameraPointManager;

	/// <summary>
	/// Each EvlatroEventIconPoint below this must sit under a parent named "Point_" plus a number.
	/// InitAdventurePoints parses that number as the key, so "Point_7" gives 7, and a suffix that
	/// is not an integer makes int.Parse throw.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected GameObject mAdventurePoints;
	/// <summary>
	/// InitScenePoints makes one icon for every EvlatroEventIconPoint below this, in order of the
	/// points' names.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected GameObject mScenePoints;

	[SerializeField, Impl( "Unity" )]
	protected ContentAllSetter mContentAllSetter3D;
	/// <summary>
	/// 表示するマップの識別キー
	/// </summary>
	[SerializeField, DatabasePopup( "field_maps", "key" )]
	protected string mMapKey;

	/// <summary>
	/// Default navigation text key. OpenFullInit may replace it with a time-limited home icon's
	/// text, and it shows the message only when the text is not empty.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected string mNaviText;
	[SerializeField, Impl( "Unity" )]
	protected NavigationMenu.Voice mNaviVoice;





	/// <summary>
	/// Parent for the instances made from OptionNpc prefabs in CreateOptionNpc.
	/// </summary>
	[SerializeField, Impl( "Unity" )]
	protected GameObject mOptionNpcsParent;
	/// <summary>
	/// Awake fills popupPointId from the last three characters of the prefab's name, so a prefab
	/// whose name ends in 101 serves popup point 101. CreateOptionNpc then matches table rows
	/// against that number.
	/// </summary>
	[Serializable]
	protected class OptionNpc
	{
		[SerializeField]
		internal GameObject prefab;  // (Inspecter値)生成するモデルのプレハブ指定

		internal int popupPointId; // 生存するポイントのNo

		internal GameObject obj; // 生成したモデルのインスタンス
	}
	[SerializeField]
	protected List<OptionNpc> mOptionNpcs;  // (Inspecter値)



	/// <summary>
	/// A value type, so each copy carries its own Icon. A copy has to be stored after CreateIcon
	/// has set the icon object.
	/// </summary>
	internal struct EvlatroSceneIconData
	{
		internal Icon icon { get { return mIcon; } }
		private Icon mIcon;
		internal EvlatroEventIconPoint iconPoint
		{
			get { return mIcon.point; }
			// Builds a new Icon with the given point and keeps the icon object it already had.
			set { mIcon = new Icon() { point = value, obj = mIcon.obj }; }
		}
		internal EvlatroEventIcon3D iconObj { get { return mIcon.obj; } }
		internal EvlatroContent content { get; set; }
		/// <summary>
		/// アイコンを作成します。
		/// </summary>
		internal void CreateIcon()
		{
			Log( "EvlatroSceneIconData.CreateIcon S:" );
			// The point moves under the shared icon parent and takes its layer, so it is rendered
			// with the other icons.
			iconPoint.gameObject.transform.parent = content.iconParent;
			iconPoint.gameObject.layer = iconPoint.gameObject.transform.parent.gameObject.layer;
			if (content.menuContent != null)
			{
				// Matches the point's scale to the UI root so the icon's size fits the menu's UI
				// scale.
				iconPoint.gameObject.transform.localScale = content.menuContent.uiRoot.transform.localScale;
			}

			mIcon.obj = iconPoint.CreateIcon( NpcPopupIcon.LimitValue );
			Log( "EvlatroSceneIconData.CreateIcon E:" );
		}
		/// <summary>
		/// アイコンを削除します。
		/// </summary>
		internal void DeleteIcon()
		{
			// Drops the stored reference first; the point itself destroys the icon.
			mIcon.obj = null;
			iconPoint.DeleteIcon();
		}
	}

	/// <summary>
	/// A reference type, so changes made through npcList entries persist. Set content, then
	/// iconPoint, then npcPopData. npcPopData writes into adventStarter, which only the iconPoint
	/// setter assigns.
	/// </summary>
	internal class EvlatroNpcData
	{
		internal EvlatroContent content { get; set; }
		internal GameObject npcPoint { get; private set; }
		internal int npcPointNo { get; private set; }
		private int mNpcId;
		private GameObject mNpcObj;
		private Icon mIcon;
		private Transform oldIconPointParent;
		internal EvlatroAdventureStarter adventStarter { get; private set; }
		internal int npcId
		{
			get { return mNpcId; }
			private set { mNpcId = value; }
		}
		internal GameObject npcObj { get { return mNpcObj; } }
		public EvlatroNPC evlatroNPC { get; set; }
		internal int motionId
		{
			// Reads as WAIT until an EvlatroNPC exists. The setter does nothing without one.
			get { return (evlatroNPC != null) ? (int)evlatroNPC.motionID : (int)EvlatroNPC.MotionID.WAIT; }
			private set { if( evlatroNPC != null ) evlatroNPC.Play( (EvlatroNPC.MotionID)value ); }
		}
		internal NpcPopupIcon iconId { get; private set; }
		internal Icon icon { get { return mIcon; } }
		internal EvlatroEventIconPoint iconPoint
		{
			get { return mIcon.point; }
			set 
			{ 
				mIcon = new Icon() { point = value, obj = mIcon.obj };
				// The icon point's parent is the NPC point. It must carry the
				// EvlatroAdventureStarter and a CapsuleCollider, and that collider is switched on
				// here.
				npcPoint = value.transform.parent.gameObject;
				adventStarter = npcPoint.GetComponent<EvlatroAdventureStarter>();
				npcPoint.GetComponent<CapsuleCollider>().enabled = true;
			}
		}
		internal EvlatroEventIcon3D iconObj { get { return mIcon.obj; } }
		internal int bondValue;
		/// <summary>
		/// Copies the icon type, NPC id and point number from the table row and hands the row to
		/// the adventure starter.
		/// </summary>
		internal NpcPopupData npcPopData { set { iconId = value.popupIconId; npcId = value.npcId; npcPointNo = value.popupPointId; adventStarter.popdata = value; } }
		internal void CreateModel()
		{
			// The model arrives in a callback, so npcObj stays null until it is loaded.
			// InitAdventurePoints polls npcObj for this.
			NpcDatabase.InstantiateModel( adventStarter.popdata.npcData, StandardContentType.Evlatro, npcPoint,( _npc) =>
			{
				mNpcObj = _npc;
				// Reuses an EvlatroNPC already on the model or adds one, then plays the row's
				// motion through motionId.
				if( ( evlatroNPC = mNpcObj.GetComponent<EvlatroNPC>() ) == null )
				{
					evlatroNPC = mNpcObj.AddComponent<EvlatroNPC>();
				}
				motionId = adventStarter.popdata.npcMotionId;
			} );
		}
		internal void CreateIcon()
		{
			Log( "EvlatroContent.EvlatroNpcData.CreateIcon S" + npcId );
			if( iconPoint == null )
			{
				Debug.LogError( "iconPoint = null!!" );
				return;
			}
			if( content.menuContent == null )
			{
				Debug.LogError( "content.menuContent = null!!" );
				return;
			}
			// Remembers the original parent so DeleteIcon can put the point back under the NPC
			// point.
			oldIconPointParent = iconPoint.gameObject.transform.parent;
			iconPoint.gameObject.transform.parent = content.iconParent;
			iconPoint.gameObject.layer = content.iconParent.gameObject.layer;
			if( content.menuContent != null )
			{
				iconPoint.gameObject.transform.localScale = content.menuContent.uiRoot.transform.localScale;
			}
			//ちょっと無理やり
			if(iconId == NpcPopupIcon.Regular  &&
			   adventStarter.popdata.requirementData.eventData != null &&
			   adventStarter.popdata.requirementData.eventData.result_1_bond > 0)
			{
				iconId = NpcPopupIcon.BondTalk;
			}
			mIcon.obj = iconPoint.CreateIcon( iconId, npcId );
			Log( "EvlatroContent.EvlatroNpcData.CreateIcon E" );
		}
		internal void DeleteIcon()
		{
			iconPoint.DeleteIcon();
			// Returns the point to the parent saved in CreateIcon.
			iconPoint.gameObject.transform.parent = oldIconPointParent;
		}
	}


	/// <summary>
	/// プレイヤーキャラ.
	/// </summary>
	public EvlatroPlayer player { get { return mPlayer; } }
	/// <summary>
	/// mog画像を格納
	/// </summary>
	public iTweenSettingMove moogle { get { return mMoogle; } }
	/// <summary>
	/// カメラ
	/// </summary>
	public Camera mainCamera { get { return mMainCamera; } }

	/// <summary>
	/// UIのルート.
	/// </summary>
	public UIRootEx uiRoot{
		get{
			if( menuContent == null ) return null;
			return menuContent.uiRoot;
		}
	}
	/// <summary>
	/// UI用のカメラ.
	/// </summary>
	public UICamera uiCamera{
		get{
			if( menuContent == null ) return null;
			return menuContent.uiCamera;
		}
	}

	public UIPanelAlphaFade iconPanel { get { return mIconPanel; } }
	public Transform iconParent { get { return mIconParent; } }
	public CameraPointManager cameraPointManager { get { return mCameraPointManager; } }
	/// <summary>
	/// アドベンチャーポイントのルート
	/// </summary>
	public GameObject adventurePoints { get { return mAdventurePoints; } }
	/// <summary>
	/// シーンポイントのルート
	/// </summary>
	public GameObject scenePoints { get { return mScenePoints; } }

	public EvlatroMenuAdditionalContent menuContent { get { return mMenuContent; } }

	public EventCameraController cameraController {
		get {
			if (menuContent == null) return null;
			return menuContent.cameraController;
		}
	}
	
	public ContentAllSetter contentAllSetter3D { get { return mContentAllSetter3D; } }
	public string mapKey { get { return mMapKey; } }
	public bool isOpened { get { return mIsOpend; } }
	public bool isFullInitialised { get { return mIsFullInitialised; } }

	internal string NextContentId;

	/// <summary>
	/// ペリステリウムメニューのデータ.
	/// </summary>
	protected EvlatroMenuAdditionalContent mMenuContent;
	/// <summary>
	/// One entry per NPC that InitAdventurePoints placed at a numbered point. Entries stay in this
	/// list when their icon is only hidden.
	/// </summary>
	protected List<EvlatroNpcData> npcList = new List<EvlatroNpcData>();			// 援助者リスト
	protected List<EvlatroSceneIconData> sceneIconList = new List<EvlatroSceneIconData>();	// イベントアイコンリスト
	/// <summary>
	/// Set by ResetAdventurePoints and called only when _ResetAdventurePoints runs through all
	/// points without asking for a reload.
	/// </summary>
	protected Action resetCompleteFunc;
	/// <summary>
	/// Point number to icon point, filled once in InitAdventurePoints. Dictionary.Add throws if two
	/// points share a number.
	/// </summary>
	protected Dictionary<int, EvlatroEventIconPoint>  adventurePointList = new Dictionary<int, EvlatroEventIconPoint>();
	/// <summary>
	/// Icons that Update sorts and fades. InitIcons fills it from npcList and sceneIconList, and
	/// _ResetAdventurePoints swaps entries when it rebuilds an icon.
	/// </summary>
	private List<Icon> iconList = new List<Icon>();

	[SerializeField]
	protected EvlatroEventIcon3D_BondPop mBondIconPrefab;
	/// <summary>
	/// In debug builds, a positive value replaces each NPC's bond value when bond pops are shown.
	/// </summary>
	[SerializeField]
	protected int debugBondPop;

	public void FadeInIcon()
	{
		if (iconPanel != null) iconPanel.FadeIn();
	}

	public void FadeOutIcon()
	{
		if (iconPanel != null) iconPanel.FadeOut();
	}
	// 好感度が上がったらその値を保存する
	public void AddBundUpIcon(int npcID, int value)
	{
		foreach( var npc in npcList )
		{
			if( npc.npcId != npcID ) continue;
			npc.bondValue = value;
		}
	}
	/// <summary>
	/// ゲーム中のシーンのポイント配置を更新
	/// </summary>
	public void ResetAdventurePoints(Action completeFunc)
	{
		// Keeps one callback; a later call replaces the earlier one.
		resetCompleteFunc = completeFunc;
		StartCoroutine(_ResetAdventurePoints());
	}
	protected IEnumerator _ResetAdventurePoints()
	{
		Log( "EvlatroContent._ResetAdventurePoints S" );
		// アドベンチャーポイント生成
		List<NpcPopupData> arr = QuestManager.NpcPopupTable;
		// Sorts the list by point number, ascending, so the scan below can stop once a row's
		// number passes the current point.
		arr.Sort( (x,y) => {if(x.popupPointId < y.popupPointId){ return -1;} if(x.popupPointId > y.popupPointId){ return 1;} return 0;} );


		// Checks points 1 to 20 and waits one frame for each, so a full pass takes at least 20
		// frames.
		for( int pointId = 1; pointId <= 20; pointId++ )
		{
			NpcPopupData npcData = null;
			// Example: with sorted point numbers 2, 4 and 7 and pointId 5, the scan stops at 7 and
			// npcData stays null.
			foreach(NpcPopupData it in arr)
			{
				if( it.popupPointId == pointId )
				{
					npcData = it;
					break;
				}
				if( it.popupPointId > pointId )
					break;
			}

			int index = npcList.FindIndex( obj => obj.npcPointNo == pointId );

			if( npcData != null )
			{
				if( index >= 0 )
				{
					EvlatroNpcData curData = npcList[index];
					// プラン変更が発生した場合に表示モデルが先に読み込まれている
					// ことと、表示モデルを作成する場所が近をきため、再描写とする
					if( npcData.npcId != curData.npcId )
					{
						Debug.LogWarning( "<color=cyan>現在シーンを読み直し:" + ContentManager.NowContent.GetType() + "</color>" );
						ContentManager.ReqChangeContentFromClass( ContentManager.NowContent.GetType() );
						yield break;
					}
					// Same NPC, but the icon type, the popup data or the event id differs, so the
					// icon is rebuilt from the new row.
					if( npcData.popupIconId != curData.iconId
						|| curData.adventStarter.popdata == null
						|| npcData.requirementData.event_id != curData.adventStarter.popdata.requirementData.event_id
					)
					{
						//アイコンを一度削除する
						iconList.Remove( curData.icon );
						curData.DeleteIcon();
						Debug.LogWarning( "<color=yellow> " + npcData.ToDefaultString() + " </color>" );
						curData.npcPopData = npcData;//保存データの更新

						npcList[index] = curData;

						Debug.LogError( "<color=yellow> " + curData.ToDefaultString() + " </color>" );
						curData.CreateIcon();
						iconList.Add( curData.icon );
					}
					yield return null;
				}
				else
				{
					// コメント自体存在しない為、プラン変更が発生した場合、
					// このプレハブの表示モデルが先に読み込まれてないかきめ
					// 再描写で行く.
					Debug.LogWarning( "<color=cyan> 現在シーンを読み直し:" + ContentManager.NowContent.GetType() + " </color>" );
					ContentManager.ReqChangeContentFromClass( ContentManager.NowContent.GetType() );
					yield break;
				}

			}
			else
			{
				if( index >= 0 )
				{
					Debug.LogWarning( string.Empty );
					// The table no longer places an NPC here. Only the icon is removed; the model
					// and the list entry stay.
					npcList[index].DeleteIcon();
				}
			}

			if( index >= 0 )
			{
				var npc = npcList[index];
				int bond = npc.bondValue;
				// Example: with a stored bond of 0 and debugBondPop 3 in a debug build, a pop
				// showing 3 appears.
				if(BuildDefinition.isDebugBuild && debugBondPop > 0){
					bond = debugBondPop;
				}
				if( bond != 0 )
				{//好感度が上がっていたらアイコンを出す
					// The pop is placed at the NPC's icon point and then moved 0.25 down in local
					// space.
					EvlatroEventIcon3D_BondPop icon = Utility.Instantiate<EvlatroEventIcon3D_BondPop>( mIconParent.gameObject, mBondIconPrefab.gameObject );
					icon.transform.position = npcList[index].iconPoint.transform.position;
					icon.transform.localPosition = icon.transform.localPosition + new Vector3(0,-0.25F,0);
					icon.init(bond);
					// Setting it back to zero shows each stored bond gain only once.
					npc.bondValue = 0;

					icon.gameObject.SetActive( true );
				}
			}
			yield return null;
		}
		if( resetCompleteFunc != null )
		{
			resetCompleteFunc();
		}
		Log( "EvlatroContent._ResetAdventurePoints E" );
	}
	/// <summary>
	/// 開閉した際のイベントメソッド
	/// </summary>
	protected IEnumerator InitMenu(MenuOpenState state)
	{
		Log( "EvlatroContent.InitMenu S" );
		
		// The menu prefab is loaded only when no menu exists; otherwise the existing one is
		// initialised again.
		if( mMenuContent == null )
		{
			GameObject _obj = null;
			yield return StartCoroutine( LoadAsset<GameObject>( EvlatroMenuAdditionalContent.PREFAB_NAME, false, ( _asset ) =>
			{
				if( _asset == null )
				{
					Debug.LogError( "EvlatroContent#InitMenu() Failed." );
				}

				_obj = _asset;
			} ) );
			// Instantiates the loaded prefab under this object and registers it with
			// ContentManager. The error log above does not stop this step when the asset is null.
			mMenuContent = Utility.Instantiate<EvlatroMenuAdditionalContent>( gameObject, _obj );

			ContentManager.AddContent( menuContent.gameObject );
		}
		if (state == MenuOpenState.UnOpen) {
			mMenuContent.Init( this, EvlatroMenu.TutorialState.Close );
		} else if (state == MenuOpenState.Disable) {
			mMenuContent.Init( this,  EvlatroMenu.TutorialState.Disable);
		} else {
			mMenuContent.Init( this, EvlatroMenu.TutorialState.Non );
		}

		// The menu stays hidden until OpenFullInit shows it.
		menuContent.LocalVisible = false;
		Log( "EvlatroContent.InitMenu E" );
	}

	/// <summary>
	/// Mapを構築する処理.
	/// </summary>
	/// <returns>The map.</returns>
	protected virtual IEnumerator InitMap()
	{
		Log( "EvlatroContent.InitMap S" );

		// OnFinalize pops this listener again.
		SoundUtility.PushAudioListener3D( mainCamera.gameObject );

		bool isMapLoadEnd = false;
		// MapManager reports completion through the callback, and the loop below polls the flag
		// once per frame.
		MapManager.Load( mapKey, contentAllSetter3D.gameObject, () =>
		{
			isMapLoadEnd = true;
		} );
		while( !isMapLoadEnd )
		{
			yield return null;
		}

		Log( "EvlatroContent.InitMap E" );
	}
	/// <summary>
	/// アドベンチャーポイントの生成を行う
	/// </summary>
	/// <returns></returns>
	protected IEnumerator InitAdventurePoints()
	{
		Log( "EvlatroContent.InitAdventurePoints S" );
		string prevContent = ContentManager.PrevContentId;
		string nextContent = ContentManager.NowContentId;
		// The transition between the previous and current content decides between long loading
		// with tips and normal loading. The finally block makes the matching Sub call.
		TipCondition condition = TipConditionUtility.Calc( prevContent, nextContent);
		try
		{
			if(condition != TipCondition.NONE){
				ResidentTopView.IsUpdateTip = true;
				ContentManager.AddBusyForLongLoading(condition);
			}else{
				ContentManager.AddBusyForLoading();
			}

			// アドベンチャーポイント取得
			EvlatroEventIconPoint[] iconPointArray = adventurePoints.GetComponentsInChildren<EvlatroEventIconPoint>( true );

			//アドベポイントリストに詰め込む
			foreach( EvlatroEventIconPoint point in iconPointArray )
			{
				int pointId = int.Parse( point.transform.parent.name.Substring( "Point_".Length ) );
				adventurePointList.Add( pointId, point );
			}

			// アドベンチャーポイント生成
			List<NpcPopupData> arr = QuestManager.NpcPopupTable;
			int checkCreatedCount = 0;
			if( arr != null )
			{
				foreach( var data in arr )
				{
					// Rows whose point number has three or more characters, such as 101, are
					// option NPCs. They are not created at Low graphics quality.
					if( data.popupPointId.ToString().Length >= 3)
					{//オプションNPC;
						if (SaveDataManager.SaveData.graphicsQuality != GraphicsQuality.Low)
						{
							CreateOptionNpc(data);
							checkCreatedCount++;
						}
					}
					else
					{
						//アドベンチャーポイントの存在確認
						if( adventurePointList.ContainsKey( data.popupPointId) == false )
						{
							FatalError.Push( ErrorCode.EvlatroContent_Npc_Popup, null,
										   "指定ポイント番号 " + data.popupPointId + " は " + GetType().Name + " に設定されていません。\n"
										   + "新規にポイントを追加してください。\n"
										   + "RequirementData=[" + data.requirementData.category + ":" + data.requirementData.id + ":" + data.requirementData.name + "]"
										   );
						}

						EvlatroNpcData evlatroNpcData = new EvlatroNpcData();

						evlatroNpcData.content = this;

						// Sets the NPC point and adventure starter; npcPopData depends on them.
						evlatroNpcData.iconPoint = adventurePointList[data.popupPointId];

						evlatroNpcData.npcPopData = data;

						// npcObj is always null on a new entry, so the model is created whenever
						// the icon point has a parent.
						if( evlatroNpcData.npcPoint != null && evlatroNpcData.npcObj == null )
						{
							evlatroNpcData.CreateModel();
							checkCreatedCount++;

							// Waits for the model callback of CreateModel.
							while( evlatroNpcData.npcObj == null )
							{
								yield return null;
							}

							// カリングを回避
							if( evlatroNpcData.iconPoint == null )
							{
								Debug.LogError( "iconPoint = null!!" );
								while( evlatroNpcData.iconPoint == null )
								{
									yield return 0;
								}
							}
							if( menuContent == null )
							{
								Debug.LogError( "content.menuContent = null!!" );
								while( menuContent == null )
								{
									yield return 0;
								}
							}

							// The icon is created after the model exists and the menu is present,
							// because CreateIcon reads the menu's UI root scale. The entry joins
							// npcList only after the icon has started.
							evlatroNpcData.CreateIcon();
							if( evlatroNpcData.iconObj.gameObject.activeSelf == false )
							{
								Debug.LogError( "coreate icon is not active!!" );
							}
							while( !evlatroNpcData.iconObj.isStart )
							{
								yield return null;
							}

							npcList.Add( evlatroNpcData );
						}
					}
					// How often memory is freed depends on quality: High when the count passes
					// half the table size, for example after the 6th creation in a 10-row table;
					// Normal after 3 creations; any other quality after each creation.
					switch( SaveDataManager.SaveData.graphicsQuality )
					{
					case GraphicsQuality.High:
						if( checkCreatedCount > arr.Count / 2 )
						{
							Resources.UnloadUnusedAssets();
							yield return null;
							System.GC.Collect();

							checkCreatedCount = 0;
						};
						break;
					case GraphicsQuality.Normal:
						if( checkCreatedCount >= 3 )
						{
							Resources.UnloadUnusedAssets();
							yield return null;
							System.GC.Collect();

							checkCreatedCount = 0;
						};
						break;
					default:
						if( checkCreatedCount > 0 )
						{
							Resources.UnloadUnusedAssets();
							yield return null;
							System.GC.Collect();

							checkCreatedCount = 0;
						};
						break;
					}
				}
			}
			// Frees memory once more for creations not yet covered.
			if( checkCreatedCount > 0 )
			{
				Resources.UnloadUnusedAssets();
				yield return null;
				System.GC.Collect();

				checkCreatedCount = 0;
			}
			// With round shadows selected, CircleShadow is applied to every model under this
			// object.
			if(SaveDataManager.SaveData.graphicsShadow == GraphicsShadow.Round) CircleShadow.SetAllModels( gameObject );
		}
		finally
		{
			if(condition != TipCondition.NONE){
				ContentManager.SubBusyForLongLoading();
			}else{
				ContentManager.SubBusyForLoading();
			}
		}
		Log( "EvlatroContent.InitAdventurePoints E" );
	}

	void CreateOptionNpc(NpcPopupData popupData)
	{
		Log( "EvlatroContent.CreateOptionNpc S" );

		bool createdFlg = false;
		// Each OptionNpc entry whose point number matches gets its own instance. The model comes
		// from the row's npcId.
		foreach( var it in mOptionNpcs )
		{
			if( popupData.popupPointId == it.popupPointId )
			{
				it.obj = Utility.Instantiate( mOptionNpcsParent, it.prefab );
				NpcData npcData = Database<NpcDatabase, NpcData>.Get( popupData.npcId );
				EvlatroOptionNpcBace bace = it.obj.GetComponentInChildren<EvlatroOptionNpcBace>();
				bace.CreateModel( npcData );
				createdFlg = true;
			}
		}
		// No entry was set up for this point number, so a fatal error is pushed.
		if( createdFlg == false )
		{
			FatalError.Push( ErrorCode.EvlatroContent_Npc_Popup, null,
						   "指定ポイント番号 " + popupData.popupPointId + " は " + GetType().Name + " に設定されていません。\n"
						   + "OptionNpcsへ新規に設定を追加してください。\n"
						   + "RequirementData=[" + popupData.requirementData.category + ":" + popupData.requirementData.id + ":" + popupData.requirementData.name + "]"
						   );
		}

		Log( "EvlatroContent.CreateOptionNpc E" );
	}
	/// <summary>
	/// アイコンの初期化処理.
	/// </summary>
	protected void InitIcons()
	{
		Log( "EvlatroContent.InitIcons S" );

		// Runs after the NPC and scene icons exist. Every icon starts hidden, and Update fades it
		// in once the player comes within range.
		foreach( var it in npcList )
		{
			it.iconObj.DispOff();
			iconList.Add( it.icon );
		}
		foreach( var it in sceneIconList )
		{
			it.iconObj.DispOff();
			iconList.Add( it.icon );
		}

		Log( "EvlatroContent.InitIcons E" );
	}

	protected IEnumerator InitScenePoints()
	{
		Log( "EvlatroContent.InitScenePoints S" );
		List<EvlatroEventIconPoint> scenePointList = new List<EvlatroEventIconPoint>( scenePoints.GetComponentsInChildren<EvlatroEventIconPoint>( true ) );
		// Scene icons are created in the order of the points' names, as compared by
		// string.CompareTo.
		scenePointList.Sort( (x,y)=> {return x.name.CompareTo(y.name);} );

		foreach( var point in scenePointList )
		{
			Log( "EvlatroContent.InitScenePoints Point" + point.name );
			EvlatroSceneIconData iconData = new EvlatroSceneIconData();
			iconData.content = this;
			iconData.iconPoint = point;
			iconData.CreateIcon();
			// The struct is added after CreateIcon, so the stored copy holds the icon object. The
			// loop then waits for that icon to start before the next one.
			sceneIconList.Add( iconData );
			while( !iconData.iconObj.isStart )
			{
				yield return null;
			}
		}
		Log( "EvlatroContent.InitScenePoints E" );
	}

	/// <summary>
	/// ナビゲーション機能が開始される際のイベントメソッド.
	/// </summary>
	protected IEnumerator StartNavi( NavigationID id ,string text, NavigationMenu.Voice voice )
	{
		// Convenience overload with NPC id 0 and no completion callback.
		yield return StartCoroutine( StartNavi( id, 0, null, text, voice ) );
	}
	/// <summary>
	/// ナビゲーション機能が開始される際のイベントメソッド.
	/// </summary>
	protected IEnumerator StartNavi( NavigationID id, int npcId, Action onCompleted, string text, NavigationMenu.Voice voice)
	{
		Log( "EvlatroContent.StartNavi S:" + text );

		// NavigationManager gets the resolved text under "text", the NPC id under "npcId" and the
		// voice under "vc". This coroutine ends at once; the end of the navigation is reported
		// through onCompleted.
		NavigationManager.StartNavi( id,
									 onCompleted,
									 new Dictionary<string, object>()
									 {
								{ "text", MenuUtility.GetText( text ) },
								{ "npcId" , npcId},
								{"vc", voice }
									 }
		);
		Log( "EvlatroContent.StartNavi E" );

		yield break;
	}

	/// <summary>
	/// MenuContentの通信終了後の処理
	/// </summary>
	protected virtual IEnumerator MainEventAfterAction()
	{
		// Hook for subclasses. OpenFullInit runs it after quests and adventures have finished.
		yield break;
	}

	/// <summary>
	/// モグがペリステリウムに戻って来た時に表示する
	/// </summary>
	/// <returns>The state before open action.</returns>
	protected virtual IEnumerator MenuBeforeOpenAction()
	{
		// Hook for subclasses. OpenFullInit runs it after the menu is shown and before the moogle
		// starts.
		yield break;
	}

	public override void OnFinalize()
	{
		Log( "EvlatroContent.OnFinalize S" );

		// Matches the push in InitMap.
		SoundUtility.PopAudioListener();

		foreach (var it in npcList)
		{
			it.DeleteIcon();
		}
		npcList.Clear();

		foreach (var it in sceneIconList)
		{
			it.DeleteIcon();
		}
		sceneIconList.Clear();
		// The menu is removed and destroyed only when NextContentId names none of these classes
		// and a menu exists. Otherwise it stays registered.
		if (NextContentId != typeof( TutorialOpenSpaceContent ).Name &&
			NextContentId != typeof( TutorialClassroomContent ).Name &&
			NextContentId != typeof( CemeteryContent ).Name &&
			NextContentId != typeof( MissionRoomContent ).Name &&
			NextContentId != typeof( KazusaLabContent ).Name &&
			NextContentId != typeof( BackyardContent ).Name &&
			NextContentId != typeof( ClassroomContent ).Name &&
			NextContentId != typeof( EntranceContent ).Name &&
			NextContentId != typeof( CrystalContent ).Name &&
			NextContentId != typeof( PastureContent ).Name &&
			NextContentId != typeof( OpenSpaceContent ).Name &&
			NextContentId != typeof( AirportContent ).Name &&
			NextContentId != typeof( SalonContent ).Name &&
			NextContentId != typeof( RefreshRoomContent ).Name &&
			NextContentId != typeof( TerraceContent ).Name &&
			NextContentId != typeof( MagicOfficeContent ).Name &&
			NextContentId != typeof( AltoCrystalContent ).Name &&
			NextContentId != typeof( LaboratoryContent ).Name &&
			mMenuContent != null )
		{
			ContentManager.RemoveContent( menuContent.gameObject );
			Destroy( menuContent.gameObject );
			mMenuContent = null;
		}

		StopAllRain();

		NavigationManager.instance.Clear();

		Log( "EvlatroContent.OnFinalize E" );
	}

	protected virtual void Awake()
	{
		Log( "EvlatroContent.Awake S" );

		// Entries without a prefab are removed; i is decremented so the next entry is not skipped.
		for(int i = 0; i < mOptionNpcs.Count; ++i)
		{
			if(mOptionNpcs[i].prefab == null)
			{
				mOptionNpcs.RemoveAt( i );
				--i;
				continue;
			}
			OptionNpc data = mOptionNpcs[i];
			// The last three characters of the name must be digits; a shorter or non-numeric
			// suffix makes Substring or int.Parse throw.
			data.popupPointId = int.Parse( data.prefab.name.Substring( data.prefab.name.Length - 3 ) );
		}
		Log( "EvlatroContent.Awake E" );
	}
	protected virtual void Update()
	{
		// Runs only while this content is visible and open.
		if( !LocalVisible || !isOpened ) return;
		int drawDepthOffset = 0;
		for (int i = 0, ie = iconList.Count; i < ie; i++)
		{
			Icon icon = iconList[i];
			// The list indexer returns a copy of the struct, so the updated distance is written
			// back.
			icon.toPlayerDistance = Vector3.Distance( icon.point.position, player.transform.position );
			iconList[i] = icon;
		}
		// Sorts the icons nearest first.
		iconList.Sort( ( x, y ) => { if (x.toPlayerDistance < y.toPlayerDistance) { return -1; } if (x.toPlayerDistance > y.toPlayerDistance) { return 1; } return 0; } );

		foreach (var icon in iconList)
		{
			if (icon.obj == null || !icon.obj.gameObject.activeSelf) continue;
			// isDispIn keeps a fade from being restarted each frame. An icon fades out beyond its
			// point's iconEnableLength and fades in at or within it.
			if (icon.obj.isDispIn && icon.toPlayerDistance > icon.point.iconEnableLength)
			{
				icon.obj.FadeOut();
			}
			else if (!icon.obj.isDispIn && icon.toPlayerDistance <= icon.point.iconEnableLength)
			{
				icon.obj.FadeIn();
			}
			// Only icons with alpha above zero use depth. Each takes a band of depthMax plus one
			// values going down from 0. Example: depthMax 3 then 2 gives depths -3 and -6, so the
			// nearer icon gets the higher depth.
			if (icon.obj.alpha > 0)
			{
				drawDepthOffset -= icon.obj.depthMax;
				icon.obj.depth = drawDepthOffset;
				drawDepthOffset--;
			}
		}
		// The player updates after the icons.
		player.ContentUpdate();
	}

	protected virtual void LateUpdate()
	{
		if( !LocalVisible || !isOpened ) return;
		// A joystick debugCount of 2 pushes a fatal error and skips the menu and player updates.
		if( player.joystic.debugCount == 2 )
		{
			Debug.LogError( "JoyStickMove is dead!!" );
			FatalError.Push( ErrorCode.EvlatroContent_Unknown, null, "ジョイスティックの読み込みに失敗しました。" );
			return;
		}

		//EchelonにのみEvlatroDebugScreenとScenarioDebugScreenがあるのでgameObject.findはここには記述しない
		if (GlobalDefinition.isDebugEchelon && player.joystic.debugCount == 2)
		{
			Log( "JoyStickMove is dead!!" );
			var evlatroDebugScreen = GameObject.Find( "DebugScreen" );
			if(evlatroDebugScreen != null && evlatroDebugScreen.GetComponent<EvlatroDebugScreen>() != null)
			{
				evlatroDebugScreen.GetComponent<EvlatroDebugScreen>().AddLog("JoyStickMove is dead!!\n");
			}
		}
		// ペリステリウムのメニューを更新
		if( mMenuContent != null )
		{
			menuContent.ContentLateUpdate();
		}

		player.ContentLateUpdate();
	}


	/// <summary>ゲームを構築する処理の補助メソッド.</summary>
	private IEnumerator LoadAsset<T>( string name, bool isInternal, Action<T> callback ) where T : class
	{
		T asset = null;
		string editorPath = name;
		// Example: "A/B/Menu" gives directory "A/B" and file "Menu", so the load path is
		// "A/B/Menu". A name without a directory gives "/Menu".
		string packPath = Path.GetDirectoryName( editorPath );
		string fileName = Path.GetFileName( name );
		packPath = packPath + "/" + fileName;
		Debug.LogWarning( "**[S]editorPath=" + editorPath );
		Debug.LogWarning( "**[S]packPath=" + packPath );
		Debug.LogWarning( "**[S]fileName=" + fileName );
		yield return StartCoroutine( ExternalResourceManager.FunctionalLoadForComponent<T>( packPath, ( _asset ) =>
		{
			asset = _asset;
			if (asset == null)
			{
				Debug.LogError( "EvlatroContent#LoadAsset 指定ファイルが見つかりません。path=" + name + " type=" + typeof( T ) );
			}
			// The callback is invoked even when the asset is null, after the error is logged.
			callback( asset );
		}, isInternal));
	}

	/// <summary>ゲームを構築する処理.</summary>
	/// <returns>無し</returns>
	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		Debug.LogError( "Old Evlatro Open. Please Use FullInit" );
		// Runs only the short path: base open and the waits for events, without building the map,
		// player or points.
		yield return StartCoroutine( OpenFullInit( onCompleted, false, MenuOpenState.Normal ) );
	}

	/// <summary>ゲームを構築する処理.</summary>
	/// <returns>無し</returns>
	protected IEnumerator OpenFullInit( ContentCompletedCallback onCompleted )
	{
		// Runs the full build with the menu in its Normal state.
		yield return StartCoroutine(  OpenFullInit( onCompleted, true, MenuOpenState.Normal) );

	}

	/// <summary>
	/// Set when either path of OpenFullInit finishes. Update and LateUpdate do nothing before it is
	/// set.
	/// </summary>
	private bool mIsOpend;

	/// <summary>
	/// Set only at the very end of the full OpenFullInit path.
	/// </summary>
	private bool mIsFullInitialised;
	/// <summary>ゲームを構築する処理.</summary>
	/// <returns>無し</returns>
	protected IEnumerator OpenFullInit( ContentCompletedCallback onCompleted, bool isFull, MenuOpenState menuState )
	{
		Log( "EvlatroContent.OpenFullInit S" );

		LocalVisible = false;


		// 一度捨てる
		mMenuContent = (EvlatroMenuAdditionalContent) ContentManager.SearchFromId( "EvlatroMenuAdditionalContent" );
		if( mMenuContent != null )
		{
			ContentManager.RemoveContent( menuContent.gameObject );

			DestroyImmediate( menuContent.gameObject );

			mMenuContent = null;
		}

		if (moogle != null)
		{
			// The moogle stays hidden until the end of the full open.
			moogle.gameObject.SetActive( false );
		}


		//autoplay 及び 電源オフ復帰でペリ復帰した場合ここから
		yield return StartCoroutine( base.Open( null ) );

		AdventureManager.instance.mainEvent = AdventureEventType.BeforeEvent;
		yield return null;
		// The caller is told the open completed before this coroutine waits for control and for
		// events.
		ContentManager.CallCompleted( onCompleted );
		yield return new WaitForSeconds( 0.1f );

		if( onCompleted != null )
		{
			// Keeps the content hidden until ManagementControl is true.
			while( !ManagementControl )
			{
				LocalVisible = false;
				yield return null;
			}
		}
		// Waits until no quest is in progress and no adventure is playing.
		while( QuestManager.IsInProgress || AdventureManager.IsPlaying )
		{
			yield return null;
		}
		yield return StartCoroutine( MainEventAfterAction() );
		AdventureManager.instance.mainEvent = AdventureEventType.None;
		LocalVisible = false;
		yield return null;



		// The short path marks the content open here without building the scene.
		if( !isFull )
		{
			Log( "EvlatroContent.OpenFullInit Break" );
			mIsOpend = true;
			yield break;
		}

		// 通常起動はここから
		AdventureManager.instance.mainEvent = AdventureEventType.BeforeEvent;
		yield return new WaitForSeconds( 0.1f );

		while( !ManagementControl )
		{
			LocalVisible = false;
			yield return null;
		}
		AdventureManager.instance.mainEvent = AdventureEventType.None;
		LocalVisible = false;
		yield return null;
		// マップ
		yield return StartCoroutine( InitMap() );
		yield return null;
		Resources.UnloadUnusedAssets();
		yield return null;
		System.GC.Collect();

		// メニュー
		yield return StartCoroutine( InitMenu( menuState ) );
		if (menuContent != null)
		{
			menuContent.menu.SetAllOutPos();
		}
		yield return null;
		Resources.UnloadUnusedAssets();
		yield return null;
		System.GC.Collect();

		//プレイヤー
		player.Init( this );
		yield return StartCoroutine( player.CreateAvatar() );
		while (!player.isCreated)
		{
			yield return null;
		}

		// The player's collider ignores collisions with the ground collider and with every
		// collider under the NPC and camera collision roots.
		Collider groundCollider = MapManager.GetGroundCollison();
		if(groundCollider != null)
			Physics.IgnoreCollision( player.collider, groundCollider );

		GameObject npcRoot = MapManager.GetNpcCollisionRoot();
		if ( npcRoot != null)
		{
			Collider[] npcColliders = npcRoot.GetComponentsInChildren<Collider>();
			foreach (var col in npcColliders)
				Physics.IgnoreCollision( player.collider, col );
		}

		GameObject cameraRoot = MapManager.GetCameraCollisionRoot();
		if (cameraRoot != null)
		{
			Collider[] cameraColliders = cameraRoot.GetComponentsInChildren<Collider>();
			foreach (var col in cameraColliders)
				Physics.IgnoreCollision( player.collider, col );
		}

		// NPC icons come first, then scene icons; InitIcons and the camera points follow once both
		// are done.
		yield return StartCoroutine( InitAdventurePoints() );
		yield return StartCoroutine( InitScenePoints() );

		cameraPointManager.Init();

		// iconとmenuの初期化が終わってから行う処理
		InitIcons();

		// 一部オブジェクトのSE復帰
		StartEnvSE();


		while (menuContent == null)
		{
			yield return null;
		}

		while (menuContent.menu == null)
		{
			yield return null;
		}

		// Any tutorial state other than -1 shows the tutorial view and waits until it finishes.
		int state = GameManager.GetTutorialState( TutorialType.Evlatro );
		if (state != -1)
		{
			if (evlatroTutorialView == null)
			{
				evlatroTutorialView = EvlatroTutorialView.Create();
				ContentManager.AddContent( evlatroTutorialView.gameObject );
			}
			if (evlatroTutorialView != null)
			{
				while (evlatroTutorialView.IsFinish == false)
				{
					yield return null;
				}
				ContentManager.RemoveContent( evlatroTutorialView.gameObject );
				Destroy( evlatroTutorialView.gameObject );
				evlatroTutorialView = null;
				GameManager.EvlatroTutorialFinished = true;
			}
		}
		yield return null;

		// 画面表示開始
		Log( "EvlatroContent.LocalVisible ON:" );

		StartAllRain();

		yield return null;

		// 最初から開く形の物はここで open完了状態にしておく。
		// extraのエラーによっては開いてない者も有るのだが見極めが難しいのでこのまま
		//→もしここでfalseに戻ると、モグが一巡してペリステリウムに戻っても、ペリステリウムが表示されなくなる？
		// 訂正：打ち合わせでは特に なんか不備が無いのでそのまま
		mIsOpend = true;

		// ほんとはメニューが開いてるかどうかなんてみたくないのだが・・・
		LocalVisible = true;
		// Shows the menu and switches on every Camera and UICamera under it, including inactive
		// ones.
		if( mMenuContent != null )
		{
			menuContent.gameObject.SetActive( true );
			menuContent.LocalVisible = true;
			Camera[] cameras = menuContent.GetComponentsInChildren<Camera>( true );
			foreach (var cam in cameras)
			{
				cam.enabled = true;
			}
			UICamera[] uicameras = menuContent.GetComponentsInChildren<UICamera>( true );
			foreach (var cam in uicameras)
			{
				cam.enabled = true;
			}
		}

		yield return StartCoroutine( MenuBeforeOpenAction() );

		if (moogle != null)
		{
			yield return null;

			//モグの出現位置決めはこっち
			moogle.transform.position = moogle.posTransform.position;

			// iTweenアニメーションを動かす物
			moogle.StartITween();
			moogle.gameObject.SetActive( true );
		}

		// With UnOpen the menu is not brought to the top; the joystick fades in and the MENU_IO
		// lock is released.
		if( mMenuContent != null )
		{
			if( menuState != MenuOpenState.UnOpen )
			{
				menuContent.menu.OnTop();
			}
			else
			{
				menuContent.menu.joystic.FadeIn();
				menuContent.menu.UnlockButton( EvlatroMenu.LockChannel.MENU_IO );
			}
		}

		// The EVENT lock holds until the end of this method, through navigation, tutorial saving
		// and any automatic event.
		menuContent.menu.LockButton( EvlatroMenu.LockChannel.EVENT );

		yield return null;
		if( mMenuContent != null )
		{
			menuContent.fadeScreen.FadeOut();
		}

		bool isEventNaviView = false;
		int naviIconNpcId = GlobalDefinition.INVALID_ID;

		// Checks the categories in this order. Each time-limited home icon for the current content
		// replaces the navigation settings, so a later match wins. Example: when Quest and Event
		// both match and neither has priority, the Event values are used.
		HomeIconCategory[] categories = new HomeIconCategory[] { HomeIconCategory.Quest, HomeIconCategory.Event, HomeIconCategory.ImportantQuest, HomeIconCategory.ImportantEvent };
		int runTargetNpcId = GlobalDefinition.INVALID_ID;
		foreach (var category in categories)
		{
			HomeIconData homeIconData = HomeIconDatabase.GetInTimeLimited( category );
			if (homeIconData != null && ContentManager.NowContentId == homeIconData.condition_content_id)
			{
				mNaviID = (NavigationID)homeIconData.navigation_id;
				naviIconNpcId = homeIconData.npc_id;
				mNaviText = homeIconData.navigation_text;
				mNaviVoice = (NavigationMenu.Voice)homeIconData.navigation_voice;
				isEventNaviView = true;
				// For the priority home icon, the NPC event can run by itself when the game
				// constant is positive and the icon names an NPC. The priority is then cleared and
				// the search stops.
				if (GameManager.PriorityHomeIconData == homeIconData)
				{
					int enable = Database<GameConstantDatabase, GameConstantData>.Get("HOME_ICON_LIMMIT_EVENT_AUTO_RUN_ENABLE").IntValue;
					if(enable > 0)
					{
						int npcId = homeIconData.RequirementNpcId;
						if(npcId != GlobalDefinition.INVALID_ID)
						{
							runTargetNpcId = npcId;
						}
					}
					GameManager.PriorityHomeIconData = null;
					break;
				}
			}
		}

		bool isNaviView = true;
		bool isFinisNaviView = false;

		// Navigation state per content id: once a message has been shown for this content, normal
		// navigation is not shown again. Event navigation still shows.
		if (GameManager.EvlatroNavigationState == null)
		{
			GameManager.EvlatroNavigationState = new Dictionary<string, bool>();
		}
		if (GameManager.EvlatroNavigationState.ContainsKey( ContentManager.NowContentId ))
		{
			isNaviView = !GameManager.EvlatroNavigationState[ContentManager.NowContentId];
		}

		bool isNaviEnd = true;

		// A message is shown only when one of the two view flags is set and the text is not empty.
		// The state is recorded as shown before it is displayed.
		if( (isNaviView || isEventNaviView) &&
			(mNaviText.Length > 0 || isFinisNaviView) )
		{
			if (GameManager.EvlatroNavigationState.ContainsKey( ContentManager.NowContentId ) == false)
			{
				GameManager.EvlatroNavigationState.Add( ContentManager.NowContentId, true );
			}
			else
			{
				GameManager.EvlatroNavigationState[ContentManager.NowContentId] = true;
			}
			yield return new WaitForSeconds( 0.5f );
			isNaviEnd = false;
			yield return StartCoroutine( StartNavi( mNaviID, naviIconNpcId, () =>
			{
				isNaviEnd = true;
			}, mNaviText, mNaviVoice ) );
		}
		// The tutorial state is saved as -1, and the method waits for the save callback.
		int stateTuto = GameManager.GetTutorialState( TutorialType.Evlatro );
		if (stateTuto != -1)
		{
			bool isEnd = false;
			GameManager.SaveTutorialState( TutorialType.Evlatro, -1, () =>
			{
				isEnd = true;
			} );
			while (isEnd == false)
			{
				yield return null;
			}
		}

		// Waits for the navigation to end and for the player to stop running, then one more
		// second, and clicks the icon of the first NPC with the target id.
		if (runTargetNpcId != GlobalDefinition.INVALID_ID)
		{
			while(isNaviEnd == false || player.isStartRun == true)
			{
				yield return null;
			}
			yield return new WaitForSeconds( 1.0f );

			foreach(var npc in npcList)
			{
				if (npc.npcId == runTargetNpcId)
				{
					npc.iconObj.OnClick();
					break;
				}
			}
		}
		menuContent.menu.UnlockButton( EvlatroMenu.LockChannel.EVENT );

		mIsFullInitialised = true;
		Log( "EvlatroContent.OpenFullInit E" );
	}

	/// <summary>
	/// Value type. Entries copied from npcList or sceneIconList hold their own distance, which
	/// Update refreshes.
	/// </summary>
	internal struct Icon
	{
		internal EvlatroEventIconPoint point;
		internal EvlatroEventIcon3D obj;
		internal float toPlayerDistance;
	}

	internal void StartEnvSE()
	{
		Log( "EvlatroContent.StartEnvSE S" );
		// Only when a map object exists: loop sounds are played directly, and each environment
		// sound's Play coroutine runs on its own component.
		if( MapManager.instance.mapObject != null )
		{
			var autoLoops = MapManager.instance.mapObject.GetComponentsInChildren<AutoPlayLoopSound>();
			foreach(var auto in autoLoops)
			{
				auto.Play();
			}
			var autoEnvs = MapManager.instance.mapObject.GetComponentsInChildren<AutoPlayEnvironmentSound>();
			foreach (var auto in autoEnvs)
			{
				auto.StartCoroutine( auto.Play() );
			}
		}
		Log( "EvlatroContent.StartEnvSE E" );
	}

	/// <summary>
	/// Starts AI on the player and on every instantiated option NPC that has an
	/// EvlatroOptionNpcBace. Entries without an instance are skipped.
	/// </summary>
	private void StartAllRain()
	{
		player.StartRAIN();
		foreach( var it in mOptionNpcs )
		{
			if( it == null || it.obj == null )
				continue;

			EvlatroOptionNpcBace npc = it.obj.GetComponentInChildren<EvlatroOptionNpcBace>();
			if( npc == null )
				continue;

			npc.StartRain();
		}
	}
	/// <summary>
	/// Counterpart of StartAllRain, called from OnFinalize.
	/// </summary>
	private void StopAllRain()
	{
		player.StopRAIN();
		foreach( var it in mOptionNpcs )
		{
			if( it == null || it.obj == null )
				continue;

			EvlatroOptionNpcBace npc = it.obj.GetComponentInChildren<EvlatroOptionNpcBace>();
			if( npc == null )
				continue;

			npc.StopRain();
		}
	}

	// チュートリアル用のdialog
	private EvlatroTutorialView evlatroTutorialView;
}
