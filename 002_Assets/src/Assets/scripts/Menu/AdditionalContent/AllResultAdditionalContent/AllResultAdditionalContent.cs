/*
 * Shows the end-of-run summary screen. Create loads the prefab asynchronously and hands the
 * instance to a callback, and Init fills the header: class icon, job, levels, name and an optional
 * bond with an NPC. Init also starts two coroutines that build scrolling lists of final statistics
 * and merged reward items, and StartMenu drives the show sequence. Values come from a history
 * record when one is passed, otherwise from the last non-null entry of allResultList, otherwise
 * from live user and raid data. Callers poll the is* flags: isRecordResult and isRecordItem after
 * each list is built, isFade around fades, and isNext and isEnd from the next button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
internal sealed class AllResultAdditionalContent : AdditionalContentAdapterForNGUI
{
	[SerializeField]
	internal AllResultRecordItem recordItemPrefab = null;

	[SerializeField]
	internal GameObject recordItemListParent = null;

	[SerializeField]
	internal AllResultRecordResult recordResultPrefab = null;

	[SerializeField]
	internal GameObject recordResultListParent = null;

	[SerializeField]
	internal UITweener fadeTween;

	[SerializeField]
	internal UIAtlas allResultAtlas;

	[SerializeField]
	private MenuTween tweenNextButton = null;

	[SerializeField]
	private MenuTween tweenTitleWindow = null;

	[SerializeField]
	private MenuTween tweenKizunaWindow = null;

	[SerializeField]
	private MenuTween tweenResultWindow = null;

	[SerializeField]
	private MenuTween tweenResultList = null;

	[SerializeField]
	private MenuTween tweenItemList = null;

	[SerializeField]
	private BondIconSetter iconSetterBondIcon = null;

	[SerializeField]
	private UISprite spriteTitle = null;

	[SerializeField]
	private UISprite spriteClassIcon = null;

	[SerializeField]
	private UISprite spriteJobName = null;

	[SerializeField]
	private UILabel labelBondName = null;

	[SerializeField]
	private UILabel labelUserName = null;

	[SerializeField]
	private UILabel labelRewardText = null;

	[SerializeField]
	private MenuNumberSprite numberSpriteBondParam = null;

	[SerializeField]
	private MenuNumberSprite numberSpriteLvUpParam = null;

	[SerializeField]
	private MenuNumberSprite numberSpriteLvDwParam = null;

	[SerializeField]
	private UITexture shotTexture = null;

	[SerializeField]
	private GameObject group2DBG = null;

	[SerializeField]
	private MenuButtonSetterSimple nextButton = null;

	internal bool isEnd { get; private set; }

	internal bool isFade { get; private set; }

	internal bool isNext { get; private set; }

	internal bool isInit { get; private set; }

	internal bool isRecordResult { get; private set; }

	internal bool isRecordItem { get; private set; }

	internal bool isBond { get; private set; }

	/// <summary>
	/// Assigned by both RecordResultInit and RecordItemInit; when both run from Init it ends up
	/// holding the item list, because the result coroutine yields before the item coroutine starts.
	/// </summary>
	private RecordList recordList;

	/// <summary>
	/// One row of the statistics list: a label and its value already turned into text.
	/// </summary>
	internal sealed class RecordResultData
	{
		internal string resultName;
		internal string resultNum;

		public RecordResultData(string resultName, string resultNum)
		{
			this.resultName = resultName;
			this.resultNum = resultNum;
		}
	}

	/// <summary>
	/// One merged reward row: the item name and its total count, which AddItemDatas updates in
	/// place.
	/// </summary>
	internal sealed class RecordItemData
	{
		internal string itemName;
		internal int num;

		public RecordItemData(string itemName, int num)
		{
			this.itemName = itemName;
			this.num = num;
		}
	}

	/// <summary>
	/// Row order of the statistics list; RecordResultInit makes one row per member before Max, so
	/// eleven rows.
	/// </summary>
	internal enum ResultList
	{
		Exp,
		Cp,
		CpRanking,
		Friend,
		Fp,
		Gil,
		MissionComp,
		QuestComp,
		FriendGacha,
		CrystalGacha,
		EventCount,

		Max
	}

	/// <summary>
	/// Loads the prefab through ExternalResourceManager in a coroutine run on parent, instantiates
	/// it under parent and passes the copy to onComplete; the load path is rebuilt from the
	/// directory and file-name parts of path joined with '/'.
	/// </summary>
	internal static void Create( MonoBehaviour parent, Action<AllResultAdditionalContent> onComplete )
	{
		var path     = "Menu/AdditionalContent/AllResultAdditionalContent/AllResultAdditionalContent";
		var editPath = path;
		var packPath = Path.GetDirectoryName( editPath );
		var fileName = Path.GetFileName( path );
		packPath = packPath + "/" + fileName;

		Debug.Log( "**[S]editorPath=" + editPath );
		Debug.Log( "**[S]packPath="   + packPath );
		Debug.Log( "**[S]fileName="   + fileName );

		parent.StartCoroutine
		(
			ExternalResourceManager.FunctionalLoadForComponent<AllResultAdditionalContent>
			(
				packPath,
				_asset =>
				{
					if ( _asset == null )
					{
						Debug.LogError( "AllResultAdditionalContent#LoadAsset 指定ファイルが見つかりません。path=" + path + " type=AllResultAdditionalContent" );
					}

					onComplete( Utility.Instantiate<AllResultAdditionalContent>( parent.gameObject, _asset.gameObject ) );
				},
				false,
				true
			)
		);
	}

	public override bool LowerControl
	{
		get { return false; }
	}

	internal void Init( int npcId, List<ReceiveClassAwardData> classAwardList, List<ReceiveAllResultData> allResultList, Texture shotTexture )
	{
		Init( npcId, classAwardList, allResultList, null, shotTexture );
	}

	/// <summary>
	/// When allResultHistory is given, it overrides both the list entry and the user's level, and
	/// its npc_bond overrides the live bond value.
	/// </summary>
	internal void Init( int npcId, List<ReceiveClassAwardData> classAwardList, List<ReceiveAllResultData> allResultList, ReceiveAllResultHistoryData allResultHistory, Texture shotTexture )
	{
		this.group2DBG.SetActive( false );

		this.shotTexture.mainTexture = shotTexture;

		UserData userData = GameManager.UserData.Value;

		int       lv       = userData.level;
		Job       job      = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
		int       jobLevel = userData.job_level;

		ReceiveAllResultData allResultData = null;

		// Keeps the last non-null entry of allResultList.
		if( allResultList != null && allResultList.Count > 0 )
		{
			foreach ( ReceiveAllResultData e in allResultList )
			{
				if ( e != null )
				{
					allResultData = e;
				}
			}
		}

		if ( allResultHistory != null )
		{
			lv      = allResultHistory.level;
			// The history type derives from ReceiveAllResultData, so it also replaces the list
			// entry as the source for job, job level and the statistics rows.
			allResultData = allResultHistory;
		}

		if ( allResultData != null )
		{
			job      = allResultData.job_id;
			jobLevel = allResultData.job_level;

			// RecordResultInit runs synchronously up to its first yield, so its list exists before
			// Init goes on.
			base.StartCoroutine(this.RecordResultInit(allResultData));
		}
		else
		{
			base.StartCoroutine(this.RecordResultInit(null));
		}

		if ( classAwardList != null && classAwardList.Count > 0 )
		{
			List<RecordItemData> allResultItemDatas = new List<RecordItemData>();

			foreach ( ReceiveClassAwardData e in classAwardList )
			{
				if ( e != null )
				{
					//獲得した報酬をサーバーから送信されるアイテムデータを加工して重複しない形で使用する
					allResultItemDatas = AddItemDatas( allResultItemDatas, e.user_delivery_items );
				}
			}

			// The reward list is built only when merging yields at least one item; otherwise no
			// item list is created.
			if( allResultItemDatas!=null && allResultItemDatas.Count>0 )
			{
				base.StartCoroutine(this.RecordItemInit(allResultItemDatas));
			}
		}

		this.isBond = false;

		if ( npcId > 0 )
		{
			// Only a positive npcId can show a bond, and only when SearchData returns a
			// previous-tier entry; that case sets isBond, which StartMenu checks before showing
			// the bond window.
			NpcStatusData npcData = GameManager.NpcStatuses.GetListItemAtType( npcId );

			int npcBondValue = npcData.bond;
			if ( allResultHistory != null )
			{
				npcBondValue = allResultHistory.npc_bond;
			}
			
			BondData bondPreData, bondNextData;
			BondDatabase.SearchData( npcId, npcBondValue, out bondPreData, out bondNextData );

			if ( bondPreData != null )
			{
				this.iconSetterBondIcon.ReqSet( bondPreData, userData.sex );
				this.numberSpriteBondParam.Value = npcBondValue;
				this.labelBondName.text          = MenuUtility.GetText( "C_MENU_ALLRESULT_BOND_TEXT",  npcData.npcData.name );
				this.isBond = true;
			}
		}

		// クラス
		if ( userData.class_id == SchoolClass.Normal )
		{
			// Normal maps to class0 and Class1 to Class11 map to class01 to class11; any other
			// class falls through to class12.
			this.spriteClassIcon.spriteName = "class0";
		}
		else if ( userData.class_id == SchoolClass.Class1 )
		{
			this.spriteClassIcon.spriteName = "class01";
		}
		else if ( userData.class_id == SchoolClass.Class2 )
		{
			this.spriteClassIcon.spriteName = "class02";
		}
		else if ( userData.class_id == SchoolClass.Class3 )
		{
			this.spriteClassIcon.spriteName = "class03";
		}
		else if ( userData.class_id == SchoolClass.Class4 )
		{
			this.spriteClassIcon.spriteName = "class04";
		}
		else if ( userData.class_id == SchoolClass.Class5 )
		{
			this.spriteClassIcon.spriteName = "class05";
		}
		else if ( userData.class_id == SchoolClass.Class6 )
		{
			this.spriteClassIcon.spriteName = "class06";
		}
		else if ( userData.class_id == SchoolClass.Class7 )
		{
			this.spriteClassIcon.spriteName = "class07";
		}
		else if ( userData.class_id == SchoolClass.Class8 )
		{
			this.spriteClassIcon.spriteName = "class08";
		}
		else if ( userData.class_id == SchoolClass.Class9 )
		{
			this.spriteClassIcon.spriteName = "class09";
		}
		else if ( userData.class_id == SchoolClass.Class10 )
		{
			this.spriteClassIcon.spriteName = "class10";
		}
		else if ( userData.class_id == SchoolClass.Class11 )
		{
			this.spriteClassIcon.spriteName = "class11";
		}
		else
		{
			this.spriteClassIcon.spriteName = "class12";
		}

		// ジョブ
		if ( job == Job.Knight )
		{
			// Only these five jobs set the job name sprite; any other job leaves it as it was.
			MenuUtility.ChangeSpriteTexture( this.spriteJobName, "UserInfoJobPLD" );
		}
		else if ( job == Job.BlackMage )
		{
			MenuUtility.ChangeSpriteTexture( this.spriteJobName, "UserInfoJobBLM" );
		}
		else if ( job == Job.WhiteMage )
		{
			MenuUtility.ChangeSpriteTexture( this.spriteJobName, "UserInfoJobWHM" );
		}
		else if ( job == Job.Berserker )
		{
			MenuUtility.ChangeSpriteTexture( this.spriteJobName, "UserInfoJobBSK" );
		}
		else if ( job == Job.MagicKnight )
		{
			MenuUtility.ChangeSpriteTexture( this.spriteJobName, "UserInfoJobMKN" );
		}

		// The first number is the history level when one is given, and the second is the job level
		// from the chosen result entry or the live user data.
		this.numberSpriteLvUpParam.Value = lv;
		this.numberSpriteLvDwParam.Value = jobLevel;
		this.labelUserName.text          = userData.char_name;
		this.labelRewardText.text        = MenuUtility.GetText( "C_MENU_ALLRESULT_REWARD_GIFTBOX" );

		// isInit is raised while the list coroutines may still be running. isRecordItem is raised
		// only by RecordItemInit, so it stays false when no reward list is built.
		this.isInit = true;
	}

	internal IEnumerator RecordResultInit(ReceiveAllResultData allResultData)
	{
		this.isRecordResult = false;

		this.recordList = RecordList.Create( this.recordResultListParent.gameObject );

		List<RecordResultData> allResultResultDatas = new List<RecordResultData>();
		UserData userData = GameManager.UserData.ReferenceValue;
		// A non-null history switches exp, CP, FP and gil to its stored values; the other rows
		// read allResultData and use a fixed constant when it is null.
		ReceiveAllResultHistoryData history = allResultData as ReceiveAllResultHistoryData;
		for ( int i = 0; i < (int)ResultList.Max; i++ )
		{
			RecordResultData resultData = null;
			if ( i == (int)ResultList.Exp )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_EXP" );
				string content = string.Empty;
				long exp;
				if (history != null)
				{
					exp = history.exp;
				}
				else
				{
					exp = userData.exp;
				}
				// Concatenating with string.Empty turns the number into its decimal text, e.g. exp
				// 12345 becomes "12345".
				resultData = new RecordResultData( subTitle, content+exp);
			}
			else if ( i == (int)ResultList.Cp )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_CP" );
				string content = string.Empty;
				int cp;
				if (history != null)
				{
					cp = history.class_point;
				}
				else
				{
					cp = userData.class_point;
				}
				resultData = new RecordResultData( subTitle, content + cp);
			}
			else if ( i == (int)ResultList.CpRanking )
			{
				string subTitle=MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_CPRANKING" );
				// Rank and friend count go through formatted text keys rather than plain number
				// text.
				string content=MenuUtility.GetText( "C_MENU_PROFILE_PARAM_RANK", ((allResultData!=null) ? allResultData.final_class_ranking : 123456));
				resultData = new RecordResultData( subTitle, content);
			}
			else if ( i == (int)ResultList.Friend )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_FRIEND" );
				string content = MenuUtility.GetText( "C_MENU_PROFILE_PARAM_FRIEND_NUM", ((allResultData!=null) ? allResultData.final_friend_count : 50));
				resultData = new RecordResultData( subTitle, content);
			}
			else if ( i == (int)ResultList.Fp )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_FP" );
				string content = string.Empty;
				int fp;
				if (history != null)
				{
					fp = history.friend_point;
				}
				else
				{
					fp = userData.friend_point;
				}
				resultData = new RecordResultData( subTitle, content + fp);
			}
			else if ( i == (int)ResultList.Gil )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_GIL" );
				string content = string.Empty;
				long gill;
				if (history != null)
				{
					gill = history.gill;
				}
				else
				{
					gill = userData.gill;
				}
				resultData = new RecordResultData( subTitle, content + gill);
			}
			else if ( i == (int)ResultList.MissionComp )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_MISSION_COMP" );
				string content = string.Empty;
				int count;
				count = (allResultData!=null) ? allResultData.final_mission_count : 123;
				resultData = new RecordResultData( subTitle, content + count);
			}
			else if ( i == (int)ResultList.QuestComp )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_QUEST_COMP" );
				string content = string.Empty;
				int count;
				count = (allResultData!=null) ? allResultData.final_quest_count : 45;
				resultData = new RecordResultData( subTitle, content + count);
			}
			else if ( i == (int)ResultList.FriendGacha )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_FRIEND_GACHA" );
				string content = string.Empty;
				int count;
				count = (allResultData!=null) ? allResultData.final_friend_gacha_count : 23456;
				resultData = new RecordResultData( subTitle, content + count);
			}
			else if ( i == (int)ResultList.CrystalGacha )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_FINAL_CRYSTAL_GACHA" );
				string content = string.Empty;
				int count;
				count = (allResultData!=null) ? allResultData.final_crystal_gacha_count : 456;
				resultData = new RecordResultData( subTitle, content + count);
			}
			else if ( i == (int)ResultList.EventCount )
			{
				string subTitle = MenuUtility.GetText( "C_MENU_ALLRESULT_EVENT_COUNT" );
				string content = string.Empty;
				int count;
				count = (allResultData!=null) ? allResultData.final_event_count : 123;
				resultData = new RecordResultData( subTitle, content + count);
			}

			allResultResultDatas.Add( resultData );
		}

		// Rows are 27 units tall in a 476 by 301 clip; the item list uses a shorter 206-high clip.
		this.recordList.InitInside( base.gameObject, this.allResultAtlas, 27f, new Rect( 0f, 440f, 476f, 301f ), new Rect( -13f, -440f, 11f, 301f ) );

		this.recordList.gameObject.SetActive( true );

		// Each row gets its index so AllResultRecordResult can stripe alternate rows.
		for ( int i = 0; i < allResultResultDatas.Count; i++ )
		{
			AllResultRecordResult record = Utility.Instantiate<AllResultRecordResult>( null, this.recordResultPrefab.gameObject );
			Utility.SetLayerRecursively( record.gameObject, base.gameObject.layer );
			record.gameObject.SetActive( true );
			record.Init( allResultResultDatas[ i ].resultName, allResultResultDatas[ i ].resultNum, i );
			this.recordList.AddRecord( record );
		}
		// Scrolls back to the origin after all rows are added.
		this.recordList.ReqScroll( 0f, 0f );

		// Waits one frame before marking the list ready.
		yield return 0;

		this.isRecordResult = true;
	}

	internal IEnumerator RecordItemInit(List<RecordItemData> allResultItemDatas)
	{
		this.isRecordItem = false;

		this.recordList = RecordList.Create(this.recordItemListParent.gameObject);
		this.recordList.InitInside(base.gameObject, allResultAtlas, 27f, new Rect(0f, 440f, 476f, 206f), new Rect(-13f, -440f, 11f, 241f));

		this.recordList.gameObject.SetActive(true);

		for (int i = 0; i < allResultItemDatas.Count; i++)
		{
			string reward = string.Empty;
			// Only the first reward row carries the heading text; the rest leave that label empty.
			if ( i == 0 )
			{
				reward = MenuUtility.GetText("C_MENU_RANKINGDETAILS_REMUNE");
			}

			AllResultRecordItem record = Utility.Instantiate<AllResultRecordItem>(null, this.recordItemPrefab.gameObject);
			Utility.SetLayerRecursively(record.gameObject, base.gameObject.layer);
			record.gameObject.SetActive(true);
			record.Init(reward, allResultItemDatas[i].itemName, allResultItemDatas[i].num);
			this.recordList.AddRecord(record);
		}
		this.recordList.ReqScroll(0f, 0f);

		yield return 0;

		this.isRecordItem = true;
	}

	/// <summary>
	/// Merges deliveries into the list by item name and returns the same list it was given. System
	/// items count user_system_item.amount cast to int, and others count ownedCommonData.Count.
	/// E.g. two deliveries of one item with 3 and 2 give one entry of 5, while a new name is
	/// appended after the existing entries.
	/// </summary>
	internal List<RecordItemData> AddItemDatas(List<RecordItemData> allResultItemDatas, List<DeliveryItemData> deliveryItemDatas)
	{
		foreach (DeliveryItemData e in deliveryItemDatas)
		{
			int itemId = e.ownedCommonData.ItemData.id;

			string itemName = Database<ItemDatabase, ItemData>.Get( itemId ).commonItemData.name;

			int count = 0;
			if ( MenuUtility.IsItemSystem( e.ownedCommonData.ItemData ) )
			{
				count = (int)e.user_system_item.amount;
			}
			else
			{
				count = e.ownedCommonData.Count;
			}

			RecordItemData data = new RecordItemData( itemName, count );
			if ( allResultItemDatas.Count > 0 )
			{
				bool isNew = true;
				for ( int i = 0, nMax = allResultItemDatas.Count; i < nMax; ++i )
				{
					RecordItemData d = allResultItemDatas[i];
					if ( d.itemName.Equals(itemName) )
					{
						// RecordItemData is a class, so nd is the same object and the += already
						// updates the list entry.
						RecordItemData nd = allResultItemDatas[i];
						nd.num += count;
						allResultItemDatas[i] = nd;
						isNew = false;
						break;
					}
				}
				if ( isNew )
				{
					allResultItemDatas.Add( data );
				}
			}
			else
			{
				allResultItemDatas.Add( data );
			}
		}

		return allResultItemDatas;
	}

	/// <summary>
	/// Plays the fade forward and waits until OnFadeComplete clears isFade; FadeOut does the same
	/// with the tween reversed.
	/// </summary>
	internal IEnumerator FadeIn()
	{
		this.isFade = true;
		this.fadeTween.gameObject.SetActive( true );
		this.fadeTween.Play(true);

		while ( this.isFade )
		{
			yield return null;
		}
	}

	internal IEnumerator FadeOut()
	{
		this.isFade = true;
		this.fadeTween.gameObject.SetActive( true );
		this.fadeTween.Play(false);

		while ( this.isFade )
		{
			yield return null;
		}
	}

	/// <summary>
	/// Ends the wait in FadeIn, FadeOut and StartMenu.
	/// </summary>
	public void OnFadeComplete()
	{
		this.isFade = false;
	}

	/// <summary>
	/// Shows the 2D background, waits for any running fade, then tweens the windows in, including
	/// the bond window only if isBond. It waits for the title tween and the first next click, then
	/// hides the item list, shows the title sprite, starts a white fade-out without waiting for it
	/// and holds for one second.
	/// </summary>
	internal IEnumerator StartMenu()
	{
		this.group2DBG.SetActive( true );

		while ( this.isFade )
		{
			yield return null;
		}

		this.tweenNextButton.ReqDispIn();
		this.tweenTitleWindow.ReqDispIn();
		if ( this.isBond )
		{
			this.tweenKizunaWindow.ReqDispIn();
		}
		this.tweenResultWindow.ReqDispIn();
		this.tweenResultList.ReqDispIn();

		while ( !this.tweenTitleWindow.IsDispInEnd() )
		{
			yield return null;
		}

		while ( !this.isNext )
		{
			yield return null;
		}

		this.tweenItemList.gameObject.SetActive( false );
		this.spriteTitle.gameObject.SetActive( true );

		this.fadeTween.gameObject.GetComponent<UISprite>().color = Color.white;
		base.StartCoroutine( this.FadeOut() );

		// DateTime.Now is wall-clock time, so this one-second hold is not affected by Unity's time
		// scale.
		DateTime endTime = DateTime.Now.AddSeconds( 1d );
		while ( DateTime.Now < endTime )
		{
			yield return null;
		}
	}

	/// <summary>
	/// The first click sets isNext and disables the button; a later click sets isEnd, which needs
	/// the collider re-enabled through SetNextButtonEnable(true).
	/// </summary>
	private void OnClickNext()
	{
		if ( !this.isNext )
		{
			this.isNext = true;
			this.SetNextButtonEnable( false );
		}
		else
		{
			this.isEnd = true;
		}
	}

	public void SetNextButtonEnable( bool sw )
	{
		// Toggles clickability through the BoxCollider only; the button stays visible.
		this.nextButton.gameObject.GetComponent<BoxCollider>().enabled = sw;
	}
}
