/*
 * Every frame, Update reads the shared user, raid-status and home-info data from GameManager and
 * pushes it into a menu status header. The header holds action point and experience gauges that
 * ease toward their targets, class and job icons, gil and crystal counts, an optional clock, a
 * raid countdown panel and the action point recovery timer. It also holds a maintenance bar, a
 * list of news buttons and a boost-info panel, each created lazily under parents that
 * ResetMaintenanceParent and ResetBoostInfoParent can replace before the Update that builds them.
 * The news buttons report opening and closing through OnNewsButtonOpen and OnNewsButtonClose,
 * which keep viewOpenNewsId so that one button at a time is recorded as open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;


internal sealed class MenuStatusUserDataGauge : MonoBehaviour
{
	#region INSPECTOR
	/// <summary>
	/// When false, Update hides the clock object; when true, Update refills year, month, day, hour
	/// and minute from GameManager.GameTime every frame.
	/// </summary>
	[SerializeField]
	private bool dateTimeDisplay;

	[SerializeField]
	private MenuNumberSprite nowActionNum = null;
	[SerializeField]
	private MenuNumberSprite maxActionNum = null;
	[SerializeField]
	private UISprite actionGauge = null;

	[SerializeField]
	private ClassIconSetter classIcon = null;

	[SerializeField]
	private UISprite expGauge = null;

	[SerializeField]
	private MenuNumberSprite actHourNum = null;
	[SerializeField]
	private MenuNumberSprite actMinuteNum = null;

	[SerializeField]
	private MenuNumberSprite levelNum = null;
	[SerializeField]
	private MenuNumberSprite gillNum = null;
	[SerializeField]
	private MenuNumberSprite totalCrystalNum = null;

	[SerializeField]
	private MenuNumberSprite jobLevelNum = null;
	[SerializeField]
	private UISprite jobIcon = null;

	[SerializeField]
	private GameObject infoWithTimeObject = null;
	[SerializeField]
	private GameObject infoDuringGroup = null;
	[SerializeField]
	private GameObject infoTimeGroup = null;
	[SerializeField]
	private UISprite infoDuring = null;
	[SerializeField]
	private UILabel infoName = null;
	[SerializeField]
	private MenuNumberSprite infoy01Num = null;
	[SerializeField]
	private MenuNumberSprite infoy02Num = null;
	[SerializeField]
	private UISprite infoy01Param = null;
	[SerializeField]
	private UISprite infoy02Param = null;

	[SerializeField]
	private GameObject recoverObject = null;

	[SerializeField]
	private GameObject dateTimeObject = null;
	[SerializeField]
	private MenuNumberSprite yearNum = null;
	[SerializeField]
	private MenuNumberSprite monthNum = null;
	[SerializeField]
	private MenuNumberSprite dayNum = null;
	[SerializeField]
	private MenuNumberSprite hourNum = null;
	[SerializeField]
	private MenuNumberSprite minuteNum = null;

	// Gil状態
	[SerializeField]
	private GameObject gillObject = null;

	// Total Crystal状態
	[SerializeField]
	private GameObject totalCrystalObject = null;

	[SerializeField]
	private MenuStatusMaintenanceAndNewsButton newsButtonPrefab = null;
	[SerializeField]
	private MenuStatusMaintenanceBar maintenanceBarPrefab = null;
	[SerializeField]
	private GameObject newsButtonParent = null;
	[SerializeField]
	private GameObject maintenanceBarParent = null;
	[SerializeField]
	private UIAtlas maintenanceAtlas = null;

	[SerializeField]
	private GameObject boostInfoParent = null;
	[SerializeField]
	private UIAtlas boostInfoAtlas = null;

	[SerializeField]
	private int debugInfoRaidId;
	[SerializeField]
	private int debugInfoTime;
	#endregion

	#region PUBLIC
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuStatusUserDataGauge/MenuStatusUserDataGauge";
	#endregion

	#region PRIVATE
	/// <summary>
	/// Update picks one of these three gauge colours by comparing the eased action ratio against
	/// ActionGaugeLittleColorRatio and then ActionGaugeNormalColorRatio.
	/// </summary>
	private static readonly Color actionGaugeMuchColor = new Color( 0.258823544f, 1f, 0.505882359f, 1f );
	private static readonly Color actionGaugeNormalColor = new Color( 1f, 0.705882370f, 0f, 1f );
	private static readonly Color actionGaugeLittleColor = new Color( 1f, 0.258823544f, 0.258823544f, 1f );
	/// <summary>
	/// Fraction of the remaining gap closed each frame, so the gauge approaches its target without
	/// overshooting: from 0 toward a target of 1 the shown ratio goes 0.1, 0.19, 0.271 and so on.
	/// </summary>
	private static readonly float GaugeLerpRatio = 0.1f;
	/// <summary>
	/// Gauge width is this base times the shown ratio, so a ratio of 0.5 gives a width of 80.
	/// </summary>
	private static readonly float ActionGaugeBaseWidth = 160f;
	private static readonly float ExpGaugeBaseWidth = 160f;

	// アクションポイントゲージこの値以上あると黄色
	static float ActionGaugeNormalColorRatio = 0.3f;
	// アクションポイントゲージこの値以下だと赤にする
	static float ActionGaugeLittleColorRatio = 0.1f;

	/// <summary>
	/// The current ratio is the animated value that is drawn, and the target ratio is the raw value
	/// recomputed from user data each frame.
	/// </summary>
	private float currentActionGaugeRatio;
	private float targetActionGaugeRatio;

	private float currentExpGaugeRatio;
	private float targetExpGaugeRatio;
	/// <summary>
	/// Last class id sent to the icon, so ReqSet runs only when the class changes; starting at
	/// SystemNon makes the first frame with any other class set the icon.
	/// </summary>
	private SchoolClass classIconParam = SchoolClass.SystemNon;

	// ** maintenanceBar関連
	private MenuStatusMaintenanceBar maintenanceBar;
	/// <summary> お知らせボタン生成リスト </summary>
	private List<MenuStatusMaintenanceAndNewsButton> newsButtons = new List<MenuStatusMaintenanceAndNewsButton>();
	/// <summary> 今開いているお知らせID（最初から開かせると良くない時があったので初回のみプログラム側で擬似操作させる） </summary>
	private int viewOpenNewsId = GlobalDefinition.NO_ENTRY_ID;

	// ** boostInfo関連
	private MenuStatusBoostInfo boostInfo;
	private MenuStatusBoostInfo.PositionType boostInfoPositionType;
	private MenuStatusBoostInfo.SpriteBaseType boostInfoSpriteBaseType;

	// ** infoWithTime 関連
	private bool isHideInfoWithTimeFromHomeMenu;
	/// <summary>
	/// Start applies this as the panel's local y only when the current content is HomeContent.
	/// </summary>
	[SerializeField]
	private int infoWithTimeYPosAtHome = -137;
	#endregion

	#region INIT
	void Awake()
	{
	}

	/// <summary>
	/// Inspector-filled entries that Update, in debug mode, loads into news buttons once and then
	/// clears.
	/// </summary>
	[Serializable]
	private class DebugNews
	{
		[SerializeField]
		internal int                      id;
		[SerializeField]
		internal MaintenanceInfoCategory  type;
		[SerializeField]
		internal string                   text;
	}

	[SerializeField]
	private DebugNews[] debugNews;

	/// <summary>
	/// お知らせテキスト表示の親Obj
	/// </summary>
	/// <param name="newsButtonParent"></param>
	internal void ResetMaintenanceParent( GameObject newsButtonParent,GameObject maintenanceBarParent )
	{

		// Only later creation uses these parents: a maintenance bar or news buttons that already
		// exist stay where they are, and a null parent makes Update skip that section entirely.
		this.newsButtonParent       = newsButtonParent;
		this.maintenanceBarParent   = maintenanceBarParent;
	}
	/// <summary>
	/// These values are read only when Update first creates boostInfo, so calling this after
	/// creation does not move or restyle the existing panel.
	/// </summary>
	internal void ResetBoostInfoParent( GameObject boostInfoParent , MenuStatusBoostInfo.PositionType boostInfoPositionType,MenuStatusBoostInfo.SpriteBaseType boostInfoSpriteBaseType )
	{
		this.boostInfoParent = boostInfoParent;
		this.boostInfoPositionType = boostInfoPositionType;
		this.boostInfoSpriteBaseType = boostInfoSpriteBaseType;
	}

	/// <summary>
	/// Iosで招待成功したりするとブーストが変わっているので、このメソッドで強制更新かける
	/// </summary>
	internal void UpdateBoostInfo()
	{
		// boostInfo stays null until an Update has run with a non-null boostInfoParent; calling
		// this before that throws a NullReferenceException.
		this.boostInfo.UpdateBoostInfoItemList();
	}

	/// <summary>
	/// Sets the flag and hides the panel at once instead of waiting for the next Update to do it.
	/// </summary>
	internal void SetHideInfoWothTimeFromHomeMenu()
	{
		this.isHideInfoWithTimeFromHomeMenu = true;
		this.infoWithTimeObject.SetActive(false);
	}

	#endregion


	#region PRIVATE
	/// <summary>
	/// Zeroing both ratios makes the gauges grow from empty over the first frames instead of
	/// starting at full size.
	/// </summary>
	void Start()
	{
		this.currentActionGaugeRatio = 0;
		this.targetActionGaugeRatio = 0;

		this.currentExpGaugeRatio = 0;
		this.targetExpGaugeRatio = 0;

		// ゲームに関わるアクションポイント基本値を取得しておく
		ActionGaugeNormalColorRatio = Database<GameConstantDatabase,GameConstantData>.Get( "ACTION_POINT_BORDER_YELLOW" ).IntValue / 100f;
		// Both borders are stored as percentages, so a constant of 30 becomes 0.3. The fields are
		// static, so every instance shares the values loaded last.
		ActionGaugeLittleColorRatio = Database<GameConstantDatabase,GameConstantData>.Get( "ACTION_POINT_BORDER_RED" ).IntValue / 100f;

		if( ContentManager.NowContentId == typeof( HomeContent ).Name )
		{
			Vector3 infoPos = this.infoWithTimeObject.transform.localPosition;
			infoPos.y = this.infoWithTimeYPosAtHome;
			this.infoWithTimeObject.transform.localPosition = infoPos;
		}
	}

	/// <summary>
	/// When the raid status has no user_raid, this method logs and returns early. That frame then
	/// skips experience, currencies, the clock, raid info, the recovery timer, maintenance, news
	/// and boost.
	/// </summary>
	internal void Update()
	{
		UserData userData = GameManager.UserData.ReferenceValue;

		(nowActionNum as NumberSprite).Value = userData.ActionPoint;
		(maxActionNum as NumberSprite).Value = userData.MaxActionPoint;

		// For example, 30 of 120 points gives a target of 0.25, which becomes a width of 40 once
		// the easing catches up.
		this.targetActionGaugeRatio = (float)userData.ActionPoint / (float)userData.MaxActionPoint;
		this.currentActionGaugeRatio += ( this.targetActionGaugeRatio - this.currentActionGaugeRatio ) * GaugeLerpRatio;
		// The clamp keeps the width between 0 and 160 even when ActionPoint exceeds
		// MaxActionPoint.
		this.currentActionGaugeRatio = Mathf.Clamp( this.currentActionGaugeRatio , 0f , 1f );

		var actionWidget = this.actionGauge.gameObject.GetComponent<UIWidget>();
		actionWidget.SetW( (int)( ActionGaugeBaseWidth * this.currentActionGaugeRatio ) );
		// The red check comes first and both checks are inclusive. With borders 0.1 and 0.3, a
		// ratio of 0.1 is red, 0.25 uses the normal colour and 0.31 uses the full colour. The
		// eased ratio is used, so the colour follows the animated bar.
		if( this.currentActionGaugeRatio <= ActionGaugeLittleColorRatio )
		{
			this.actionGauge.color = actionGaugeLittleColor;
		}else
		if( this.currentActionGaugeRatio <= ActionGaugeNormalColorRatio )
		{
			this.actionGauge.color = actionGaugeNormalColor;
		}
		else
		{
			this.actionGauge.color = actionGaugeMuchColor;
		}
		if( this.classIconParam != userData.class_id )
		{
			this.classIcon.ReqSet( userData.class_id );
			this.classIconParam = userData.class_id;
		}

		//---jobicon 更新
		if( GameManager.RaidStatusData != null &&
			GameManager.RaidStatusData.ReferenceValue != null &&
			GameManager.RaidStatusData.ReferenceValue.user_raid != null )
		{
			this.jobLevelNum.Value = GameManager.UserData.Value.job_level;
			string jobIconName = MenuUtility.GetJobIconName( GameManager.RaidStatusData.ReferenceValue.user_raid.job_id );
			this.jobIcon.spriteName = jobIconName;
		}
		else
		{
			Debug.Log( "MenuStatusUserDataGauge invalid update. call a.sample" );
			return;
		}

		(levelNum as NumberSprite).Value = userData.level;
		int exp = (int)userData.level_exp;
		int nextExp = PcLevelExpDatabase.GetNextExp( userData.level );
		int need = nextExp - exp;
		if( need < 0 )
		{
			need = 0;
		}
		// The ratio is experience over the next-level threshold: 450 of 600 gives 0.75, which
		// eases toward a width of 120.
		this.targetExpGaugeRatio = ( float )exp / ( float )nextExp;
		this.currentExpGaugeRatio += ( this.targetExpGaugeRatio - this.currentExpGaugeRatio ) * GaugeLerpRatio;
		this.currentExpGaugeRatio = Mathf.Clamp( this.currentExpGaugeRatio , 0f , 1f );

		var expWidget = this.expGauge.gameObject.GetComponent<UIWidget>();
		expWidget.SetW( (int)( ExpGaugeBaseWidth * this.currentExpGaugeRatio ) );

		// Both currency objects are forced active every frame, whatever their earlier state.
		gillObject.SetActive( true );
		int gill = (int)userData.gill;
		this.gillNum.Value = gill;

		totalCrystalObject.SetActive(true);
		int totalCrystal = userData.TotalCrystal;
		this.totalCrystalNum.Value = totalCrystal;

		if ( ! dateTimeDisplay )
		{
			dateTimeObject.SetActive( false );
		}else
		{
			dateTimeObject.SetActive( true );

			DateTime now = GameManager.GameTime;
			(yearNum as NumberSprite).Value  = now.Year;
			(monthNum as NumberSprite).Value = now.Month;
			(dayNum as NumberSprite).Value   = now.Day;
			(hourNum as NumberSprite).Value  = now.Hour;
			(minuteNum as NumberSprite).Value= now.Minute;
		}

		// レイド情報の更新
		HomeInfoData homeInfoData = GameManager.HomeInfoData.ReferenceValue;
		// A raid counts only in the notice, before-start or during-combat states; 0 means no raid
		// and hides the panel's content updates below.
		int raidId
			= ( homeInfoData.raid_state == RaidState.NoticeBegins
				|| homeInfoData.raid_state == RaidState.BeforeStart
				|| homeInfoData.IsConditionRaidStateValid( RequirementRaidState.DuringCombat ) )
			? homeInfoData.raid_id
			: 0;

		if( GameManager.InTutorial )
		{
			raidId = 0;
		}
		// Raid info is also suppressed when the current content is neither HomeContent nor
		// EvlatroContent.
		if( ( ContentManager.NowContent as HomeContent ) == null && ( ContentManager.NowContent as EvlatroContent ) == null )
		{
			raidId = 0;
		}

		// infoWithTimeを非表示にするかどうか
		this.isHideInfoWithTimeFromHomeMenu = true;
		if( this.infoWithTimeObject != null )
		{
			this.infoWithTimeObject.SetActive( ( raidId > 0 && !this.isHideInfoWithTimeFromHomeMenu ) );
		}

		if( raidId > 0 )
		{
			RaidData raidData = Database<RaidDatabase,RaidData>.Get( raidId );
			if( this.infoWithTimeObject != null )
			{
				this.infoName.text = raidData.name;
				// Time left until the raid starts; a value of zero or less means it has begun and
				// the "during" sprite is shown instead.
				TimeSpan ts = raidData.startAt - GameManager.ServerTime;
				if( ts.TotalSeconds > 0 )
				{
					this.infoDuringGroup.SetActive( false );
					this.infoTimeGroup.SetActive( true );
					// Only the largest unit is shown beyond a day: 1 day 5 hours shows "1 day". 3
					// hours 20 minutes shows both slots. 45 minutes shows minutes only, and under
					// a minute shows 0 minutes.
					if( ts.Days > 0 )
					{
						this.infoy01Num.gameObject.SetActive( true );
						this.infoy01Param.gameObject.SetActive( true );
						this.infoy01Num.Value = ts.Days;
						this.infoy01Param.spriteName = "LimitDay";
						// MakePixelPerfect resizes the sprite to its new source size, because the
						// unit sprites can differ in dimensions.
						this.infoy01Param.MakePixelPerfect();

						this.infoy02Num.gameObject.SetActive( false );
						this.infoy02Param.gameObject.SetActive( false );
					}else
					if( ts.Hours > 0 )
					{
						this.infoy01Num.gameObject.SetActive( true );
						this.infoy01Param.gameObject.SetActive( true );
						this.infoy02Num.gameObject.SetActive( true );
						this.infoy02Param.gameObject.SetActive( true );
						this.infoy01Num.Value = ts.Hours;
						this.infoy01Param.spriteName = "LimitHour";
						this.infoy01Param.MakePixelPerfect();
						this.infoy02Num.Value = ts.Minutes;
						this.infoy02Param.spriteName = "LimitMinute";
						this.infoy02Param.MakePixelPerfect();
					}else
					{
						this.infoy01Num.gameObject.SetActive( true );
						this.infoy01Param.gameObject.SetActive( true );
						this.infoy01Num.Value = ts.Minutes;
						this.infoy01Param.spriteName = "LimitMinute";
						this.infoy01Param.MakePixelPerfect();

						this.infoy02Num.gameObject.SetActive( false );
						this.infoy02Param.gameObject.SetActive( false );
					}
				}
				else
				{
					this.infoDuringGroup.SetActive( true );
					this.infoTimeGroup.SetActive( false );
					// Mission raids get their own "during" sprite, and every other category shares
					// the exercise sprite.
					if( raidData.category_id == RaidCategory.Mission )
					{
						this.infoDuring.spriteName = "LimitRaidDuring";
					}
					else
					{
						this.infoDuring.spriteName = "LimitRaidExerciseDuring";
					}
					this.infoDuring.MakePixelPerfect();
				}
			}
		}

		// 回復時間
		int recoverHour = 0;
		int recoverMinute = 0;
		UnixTimeForServer nextTime = userData.action_point_recovers_at;

		if( nextTime != null )
		{
			UnixTimeForServer timeNow = new UnixTimeForServer( GameManager.ServerTime );
			// Seconds left until the next action point recovery, counted from server time.
			long nextTimeInt = nextTime.ToInt64() - timeNow.ToInt64();
			if( nextTimeInt > 0 )
			{
				// Adding 59 before dividing rounds up to whole minutes. 3,601 s becomes 61
				// minutes, shown as 1 hour 1 minute, while 3,600 s gives exactly 1 hour 0 minutes.
				nextTimeInt = nextTimeInt + 59;
				nextTimeInt = nextTimeInt / 60;
				recoverMinute = ( int )( nextTimeInt % 60 );
				nextTimeInt /= 60;
				recoverHour = ( int )( nextTimeInt % 60 );
			}
		}

		if( this.actHourNum != null )
		{
			(this.actHourNum as NumberSprite).Value = recoverHour;
		}
		if( this.actMinuteNum != null )
		{
			(this.actMinuteNum as NumberSprite).Value = recoverMinute;
		}

		// Because of the rounding up, even one second remaining shows as 1 minute and keeps the
		// object visible.
		if( recoverHour == 0 && recoverMinute == 0 )
		{
			recoverObject.SetActive( false );
		}
		else
		{
			recoverObject.SetActive( true );
		}

		///---------------------------------------------------
		///---------------------------------------------------
		///---------------------------------------------------
		//--maintenanceBar関連
		///---------------------------------------------------
		///---------------------------------------------------
		///---------------------------------------------------
		if( this.maintenanceBarParent != null )
		{

			// Only the top-priority maintenance entry for the menu is shown. The bar is created
			// once and re-initialised only when start_at changes, so unchanged data causes no
			// rebuild. If the data later becomes null, the existing bar is left as it is.
			MaintenanceInfoData maintenanceData = GameManager.HomeInfoData.Value.GetDispEnableTopPriorityMaintenanceInfo( MaintenanceInfoDispPlaceCategory.Menu );
			if( maintenanceData != null )
			{
				if( this.maintenanceBar == null )
				{
					this.maintenanceBar = Utility.Instantiate<MenuStatusMaintenanceBar>( maintenanceBarParent , this.maintenanceBarPrefab.gameObject );
				}

				if( this.maintenanceBar.maintenanceTime != maintenanceData.start_at )
				{
					this.maintenanceBar.Init( maintenanceData.start_at , maintenanceData.category, this.maintenanceAtlas );
				}
			}

		}//---↑maintanceBar関連
		 ///---------------------------------------------------


		 ///---------------------------------------------------
		 ///---------------------------------------------------
		 ///---------------------------------------------------
		 //--お知らせボタン関連
		 ///---------------------------------------------------
		 ///---------------------------------------------------
		 ///---------------------------------------------------
		if( this.newsButtonParent != null )
		{
			List<MaintenanceInfoData> maintenanceInfoList = GameManager.HomeInfoData.Value.GetEnableMaintenanceInfoList();

			// ----一回開かれたものは以後開かないようにしています。
			if(    maintenanceInfoList != null
				&& maintenanceInfoList.Count > 0
				&& Database<GameConstantDatabase,GameConstantData>.Get( "MAINTENANCE_INFO_DISP_END" ).IntValue == 0 )
			{
				for( int i = 0 ; i < maintenanceInfoList.Count ; i++ )
				{
					bool canSkip = false;
					foreach( MenuStatusMaintenanceAndNewsButton button in this.newsButtons )
					{
						if( maintenanceInfoList[i].id == button.dataId )//-理想は同時に開いてる可能性が少ないのでできてる体で進めます。
						{
							if( button.IsDispOpen )//---のっとられないように
							{
								canSkip = true;
							}
							break;
						}
					}
					//-中で開いてるものがあれば次へ
					if( canSkip )
					{
						continue;
					}
					
					//-ここから、開いていないのにセーブにこのibjが存在しているのとの判定
					int[] idList = SaveDataManager.Instance.infomationViewFlag;
					foreach( int infoSaveId in idList )
					{
						if( maintenanceInfoList[i].id == infoSaveId )
						{
							maintenanceInfoList.RemoveAt( i );
							// Stepping back keeps the element that shifted into position i from
							// being skipped.
							i--;
							break;//---すでに見てるので抜ける
						}
					}
				}
			}

			if(    maintenanceInfoList != null
				&& maintenanceInfoList.Count > 0 )
			{
				// j is the slot index, and the loop makes newsButtons[j] show list item j. A
				// button already holding data.id elsewhere is swapped into slot j; if none exists
				// and j is past the end, one is appended. Slot j is then re-initialised 50 units
				// lower per slot. When the button already sits at j, Init is skipped.
				int j = 0;
				foreach( MaintenanceInfoData data in maintenanceInfoList )
				{

					//---このデータ(拾ったID)で既存のものがあるか判定---
					int newsButtonIndex = this.newsButtons.FindIndex( x => x.dataId == data.id );
					if( j != newsButtonIndex )
					{
						//---ダメだったら被った物をリストの中身をチェンジだけ-----
						if( newsButtonIndex >= 0 )
						{
							var swapButton = this.newsButtons[j];
							this.newsButtons[j] = this.newsButtons[newsButtonIndex];
							this.newsButtons[newsButtonIndex] = swapButton;
						}
						//---だめだったらnewsButtons数を超えてる場合は生成---
						else if( j >= this.newsButtons.Count )
						{
							this.newsButtons.Add( Utility.Instantiate<MenuStatusMaintenanceAndNewsButton>( this.newsButtonParent , this.newsButtonPrefab.gameObject ) );
						}
						this.newsButtons[j].Init(
							dataId: data.id,
							type: data.category,
							text: data.text,
							po: new Vector2(0, ( -50 * j )),
							onOpen: this.OnNewsButtonOpen,
							onClosed: this.OnNewsButtonClose );
					}
					j++;
				}
			}

			// 余剰分を削除
			while( maintenanceInfoList.Count < this.newsButtons.Count )
			{
				GameObject.Destroy( this.newsButtons[this.newsButtons.Count - 1].gameObject );
				this.newsButtons.RemoveAt( this.newsButtons.Count - 1 );
			}


			// Pads the button list up to the debug entry count and overwrites the first buttons
			// with the debug entries. The array is then emptied so this runs only once.
			if( GlobalDefinition.DEBUG_COMMON_DEBUG_MODE && this.debugNews != null && this.debugNews.Length > 0 )
			{
				for( int i = this.newsButtons.Count ; i < this.debugNews.Length ; i++ )
				{
					this.newsButtons.Add( Utility.Instantiate<MenuStatusMaintenanceAndNewsButton>( this.newsButtonParent , this.newsButtonPrefab.gameObject ) );
				}
				for( int i = 0 ; i < this.debugNews.Length ; i ++ )
				{
					this.newsButtons[i].Init(
						dataId: this.debugNews[i].id,
						type: this.debugNews[i].type,
						text: this.debugNews[i].text,
						po: new Vector2(0, ( -50 * i )),
						onOpen: this.OnNewsButtonOpen,
						onClosed: this.OnNewsButtonClose );
				}
				this.debugNews = new DebugNews[0];
			}

			///---------------------------------------------------
			//-メニューを開いたときにお知らせ用のボタンUIを一つ開く。
			if( viewOpenNewsId == GlobalDefinition.NO_ENTRY_ID )
			{
				int index = -1;
				var openData = new List<int>( SaveDataManager.Instance.infomationViewFlag );
				foreach( MaintenanceInfoData data in maintenanceInfoList )
				{
					++index;
					// Find returns the matching saved id, or 0 when absent, so an item is skipped
					// when its id is among the saved view flags.
					if ( openData.Find ( x => data.id == x ) != 0 ) continue;

					this.newsButtons[index].Open();
					this.viewOpenNewsId = data.id;
					break;
				}
			}
		}//---↑お知らせ処理関連
		///---------------------------------------------------

		///---------------------------------------------------
		///---------------------------------------------------
		///---------------------------------------------------
		//--ブースト情報
		///---------------------------------------------------
		///---------------------------------------------------
		///---------------------------------------------------
		if( this.boostInfoParent != null )
		{
			// The panel is created once, so a later change of parent or settings does not rebuild
			// it.
			if( this.boostInfo == null )
			{
				this.boostInfo = MenuStatusBoostInfo.Create( this.boostInfoParent );
				this.boostInfo.Init( positionType: this.boostInfoPositionType, spriteBaseType: this.boostInfoSpriteBaseType, boostAtlas: boostInfoAtlas );
			}
		}
	}

	/// <summary> お知らせが開くときにこのメソッドを必ず呼んで同時に開かないように気を付ける </summary>
	private void OnNewsButtonOpen( MenuStatusMaintenanceAndNewsButton sender )
	{
		//---全てのお知らせウィジェットじゃ開てると修正しても、クアットだと2枚開きになる事が発覚しちゃいました・・---
		foreach( MenuStatusMaintenanceAndNewsButton button in this.newsButtons )
		{
			// Closing the button with the recorded id before recording the sender means that
			// opening a second button closes the first.
			if( button.dataId == this.viewOpenNewsId )
			{
				button.Close();
			}
		}

		this.viewOpenNewsId = sender.dataId;
	}
	/// <summary> お知らせが閉じるときにこのメソッドを必ず呼んで枠を再び開けるようにする </summary>
	private void OnNewsButtonClose( MenuStatusMaintenanceAndNewsButton sender )
	{
		// Only a close from the recorded button clears the id, so a late close from a button that
		// was already replaced leaves the newer id untouched.
		if( this.viewOpenNewsId == sender.dataId )
		{
			this.viewOpenNewsId = GlobalDefinition.NO_ENTRY_ID;
		}
	}
	#endregion
}
