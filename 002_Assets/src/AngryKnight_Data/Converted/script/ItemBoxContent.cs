/*
 * Runs the item box menu screen, which shows one of five sub-panels (equip, item, material,
 * recipe, house) at a time and switches between them through right-menu buttons. OnInitialize
 * builds the background, right menu and title, then takes the delivery or a default one. Open
 * loads the map and enters the requested sub-panel through RunChangeSubScene. That coroutine
 * handles every panel switch: it plays out the old panel and title, swaps subScene, then plays in
 * the new one, and when given SubScene.Max it leaves the screen instead. The subScene field is the
 * shared state that RenewActive and GetNowSubScene read.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// アイテムボックス用コンテント.
/// </summary>
internal sealed class ItemBoxContent : MenuContentBase
{
	/// <summary>
	/// prefabの名前.
	/// </summary>
	[Obfuscation( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Menu/Content/ItemBoxContent/ItemBoxContent";

	/// <summary>
	/// パネルルート.
	/// </summary>
	[SerializeField]
	internal UIPanel menuPanelRoot = null;

	/// <summary>
	/// アイテム.
	/// </summary>
	[SerializeField]
	private ItemBoxContentSubItem subItem = null;

	/// <summary>
	/// 装備.
	/// </summary>
	[SerializeField]
	private ItemBoxContentSubEquip subEquip = null;

	/// <summary>
	/// 素材.
	/// </summary>
	[SerializeField]
	private ItemBoxContentSubMaterial subMaterial = null;

	/// <summary>
	/// レシピ.
	/// </summary>
	[SerializeField]
	private ItemBoxContentSubRecipe subRecipe = null;

	/// <summary>
	/// ハウス.
	/// </summary>
	[SerializeField]
	private ItemBoxContentSubHouse subHouse = null;

	/// <summary>
	/// ダイアログ親オブジェクト.
	/// </summary>
	[SerializeField]
	internal GameObject groupDialogParent = null;

	/// <summary>
	/// アバター用オブジェクト.
	/// </summary>
	[SerializeField]
	internal GameObject groupAvater = null;
	
	/// <summary>
	/// ボックス用の背景マスク.
	/// </summary>
	[SerializeField]
	internal UIPanel panelMask = null;

	/// <summary>
	/// マップ配置親オブジェクト.
	/// </summary>
	[SerializeField]
	internal Transform mapParent = null;

	/// <summary>
	/// マップのキー.
	/// インスペクタで設定される.
	/// </summary>
	[SerializeField]
	internal string mapKey;
	
	/// <summary>
	/// サブシーン.
	/// </summary>
	/// <remarks>
	/// 装備,素材,アイテム,レシピ,ハウスの順で定義すること.
	/// </remarks>
	internal enum SubScene
	{
		/// <summary>
		/// These values double as indexes into buttonData and menuTitleAmountTypeData (Equip 0
		/// through House 4), so this order must match those arrays. Max means no sub-panel is
		/// shown, and as a change target it means leave the screen.
		/// </summary>
		Equip,
		Item,
		Material,
		Recipe,
		House,
		Max,
	}

	/// <summary>
	/// コンテンツ用デリバリー.
	/// </summary>
	private ItemBoxContentDelivery contentDelivery = null;

	/// <summary>
	/// サブシーン（中身）.
	/// </summary>
	private SubScene subScene = SubScene.Max;

	/// <summary>
	/// サブシーン（中身）.
	/// </summary>
	private SubScene subSceneSubMenuBak = SubScene.Max;

	/// <summary>
	/// 右メニューボタンデータ.
	/// </summary>
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData( "Equip", RightMenu.PosIndex.Left, 0.1f, 0.5f, 0 ),
		new RightMenu.ButtonData( "Item", RightMenu.PosIndex.Left, 0.2f, 0.4f, -RightMenu.CellH * 1 ),
		new RightMenu.ButtonData( "Material", RightMenu.PosIndex.Left, 0.3f, 0.3f, -RightMenu.CellH * 2 ),
		new RightMenu.ButtonData( "Recipe", RightMenu.PosIndex.Left, 0.4f, 0.2f, -RightMenu.CellH * 3 ),
		new RightMenu.ButtonData( "House", RightMenu.PosIndex.Left, 0.5f, 0.1f, -RightMenu.CellH * 4 ),
	};
	/// <summary>
	/// タイトルタイプ.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.BoxEquip, MenuTitleAmount.Type.BoxItem, MenuTitleAmount.Type.BoxMaterial, MenuTitleAmount.Type.BoxMaterial, MenuTitleAmount.Type.BoxHouse
	};
	
	/// <summary>
	/// 初期化時に呼ばれる関数.
	/// </summary>
	/// <param name="delivery">Delivery.</param>
	public override void OnInitialize( object delivery )
	{
		// Base setup runs first, and the background, right menu and title are built before any
		// sub-panel is chosen.
		base.OnInitialize( delivery );
		MenuBgCreate();
		RightMenuCreate( buttonData, menuPanelRoot.gameObject );

		TitleAmountCreate( atlas, menuPanelRoot.gameObject );

		// A null delivery casts to null and is replaced by the defaults: open on Equip, right menu
		// shown, back type Home, no pop content. A delivery of another type throws
		// InvalidCastException here.
		contentDelivery = (ItemBoxContentDelivery)delivery;
		if( contentDelivery == null )
		{
			contentDelivery = new ItemBoxContentDelivery();
		}

		// subScene is still Max at this point, so all five sub-panels are deactivated until Open
		// picks one.
		RenewActive();
	}
	
	/// <summary>
	/// 終了時に呼ばれる関数.
	/// </summary>
	override public void OnFinalize()
	{
		base.OnFinalize();
	}
	
	/// <summary>
	/// 起動時に呼ばれる関数.
	/// </summary>
	/// <param name="onCompleted">終了時に呼ばれるコールバック.</param>
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine( base.Open(null) );
		
		// Completion is reported right after the base open, before the map finishes loading and
		// before any sub-panel appears.
		ContentManager.CallCompleted(onCompleted);
		
		if( contentDelivery.PopContent == null )
		{
			// The record cache is made only when this screen is not pushed over another content.
			// ReqClose destroys it under the same condition, so the two checks must stay paired.
			MenuRecordItem.ReqCreateCache( this, 3 );
		}
		
		bool wait = true;
		// The callback clears wait, and the loop polls once per frame, so Open stalls here until
		// MapManager reports the map loaded.
		MapManager.Load(mapKey, mapParent.gameObject, () =>
		{
			wait = false;
		} );
		while(wait)
		{
			yield return 0;
		}

		// Because subScene starts as Max, this first change has no old panel to play out and goes
		// straight to showing ReqMode.
		yield return StartCoroutine( RunChangeSubScene(contentDelivery.ReqMode) );
	}
	
	/// <summary>
	/// 終了時に呼ばれる関数.
	/// </summary>
	public override IEnumerator ReqClose( ContentFinishedCallback onFinished )
	{
		if( contentDelivery.PopContent == null )
		{
			MenuRecordItem.DestroyCacheAll();
		}
		
		yield return StartCoroutine( base.ReqClose( null ) );
		
		// Finished is reported only after the base close coroutine has run to its end.
		ContentManager.CallFinished( onFinished, true );
	}


	/// <summary>
	/// アクティブ状態一新.
	/// </summary>
	private void RenewActive()
	{
		// Exactly one sub-panel object stays active for subScene values Equip through House, and
		// Max deactivates all five.
		subItem.gameObject.SetActive(subScene == SubScene.Item);
		subEquip.gameObject.SetActive(subScene == SubScene.Equip);
		subMaterial.gameObject.SetActive(subScene == SubScene.Material);
		subRecipe.gameObject.SetActive(subScene == SubScene.Recipe);
		subHouse.gameObject.SetActive(subScene == SubScene.House);
	}

	/// <summary>
	/// 遷移実行.
	/// </summary>
	private IEnumerator RunChangeSubScene( SubScene nextSubScene )
	{
		// Input stays locked for the whole transition and is returned by RetControl near the end.
		// The right-menu button handlers wrap their own lock around this call.
		SetControl( false );

		// 右メニューのエフェクト.
		ChangeRightMenuEffect( nextSubScene );
		
		// タイトル.
		if( nextSubScene != SubScene.Max )
		{
			// 次消す.
			TitleAmountReqDisp( false );
		}

		// サブ中身消去.
		MenuContentSubBase sub = GetNowSubScene();
		if( sub != null )
		{
			if( nextSubScene != SubScene.Max )
			{
				// When leaving the screen (next is Max), the play-out animation and the title hide
				// are skipped, and the old panel only runs RunEnd.
				sub.ReqDispOut();
				while( !sub.IsDispOutEnd() )
				{
					yield return 0;
				}
			}
			yield return StartCoroutine( sub.RunEnd() );
		}

		// タイトル.
		if( nextSubScene != SubScene.Max )
		{
			// タイトル.
			while( !TitleAmountIsDispOutEnd() )
			{
				yield return 0;
			}
		}

		// One extra frame passes before subScene changes and the panel objects are switched.
		yield return 0;
		
		subScene = nextSubScene;
		RenewActive();

		// サブ中身（新）生成.
		if( subScene != SubScene.Max )
		{
			// 新サブ用 右メニュー.
			rightMenu.ChangeBackType(contentDelivery.RightMenuBackType);
			if( !contentDelivery.IsDispRightMenu )
			{
				RightMenuChange( 999 );
			}
			RightMenuReqDisp( true );
		}

		// サブ中身（新）生成.
		if( subScene != SubScene.Max )
		{
			// タイトル.
			var type = menuTitleAmountTypeData[(int)subScene];
			// The title type is picked by the SubScene index; for example, Item (1) gives BoxItem
			// and House (4) gives BoxHouse. This branch is reached only when subScene is not Max,
			// so the index stays within the five entries.
			TitleAmountChange( type );
			TitleAmountReqDisp( true );
		}

		// サブ中身（新）生成.
		sub = GetNowSubScene();
		// A null panel here means subScene is Max. The screen then leaves either by popping back
		// to the content it was pushed over, passing OnPopFinished, or by changing to
		// backContentId.
		if( sub != null )
		{
			yield return StartCoroutine( sub.RunInit() );
			sub.ReqDispIn();
			while( !sub.IsDispInEnd() )
			{
				yield return 0;
			}
		}
		else
		{
			if( contentDelivery.PopContent != null )
			{
				ContentManager.ReqPopContent( null, contentDelivery.OnPopFinished );
			}
			else
			{
				ContentManager.ReqChangeContentFromClass( backContentId, null, null );
			}
		}

		if( subScene != SubScene.Max )
		{
			// 右メニュー.
			while(!RightMenuIsDispInEndAll())
			{
				yield return 0;
			}
		}

		yield return 0;
		// Control returns only after the right menu has finished appearing, or at once on the
		// leaving path.
		RetControl();

		// The box-limit check runs after control is returned, for every panel except Material, and
		// never when leaving.
		if( subScene != SubScene.Material
			&& subScene != SubScene.Max )
		{
			// 素材以外
			yield return StartCoroutine( RunCheckBoxLimit() );;
		}
	}

	/// <summary>
	/// ボックス枠チェック.
	/// </summary>
	private IEnumerator RunCheckBoxLimit()
	{
		// These flags pick which boxes MenuDialogItemError checks; with these values only the
		// material box is checked.
		bool checkItemBox		= false;
		bool checkEquipBox		= false;
		// スリムタイプ(ティザー)では素材レシによるボックス加算を行わないように変更.
		bool checkMaterialBox	= true;
		bool checkAbilityBox	= false;
		bool checkHouseBox		= false;
		bool checkFigureBox		= false;
		
		bool isEnd = false;
		yield return StartCoroutine( MenuDialogItemError.RunCheckBoxLimitChangeSubScene
		(
			_errorType =>
			{
				isEnd = ( _errorType != MenuDialogItemError.Type.Max );
			},
			gameObject,
			checkItemBox,
			checkEquipBox,
			checkMaterialBox,
			checkAbilityBox,
			checkFigureBox,
			checkHouseBox
		) );
	}

	/// <summary>
	/// サブセッション
	/// </summary>
	/// <returns></returns>
	internal MenuContentSubBase GetNowSubScene()
	{
		// Returns the component for subScene, or null for Max, which callers treat as no panel.
		MenuContentSubBase sub = null;
		if(subScene == SubScene.Item)
		{
			sub = subItem;
		}
		else if(subScene == SubScene.Equip)
		{
			sub = subEquip;
		}
		else if(subScene == SubScene.Material)
		{
			sub = subMaterial;
		}
		else if(subScene == SubScene.Recipe)
		{
			sub = subRecipe;
		}
		else if(subScene == SubScene.House)
		{
			sub = subHouse;
		}
		return sub;
	}
	
	/// <summary>
	/// 右メニューのエフェクト変更.
	/// </summary>
	private void ChangeRightMenuEffect( SubScene sub )
	{
		// selIdx picks the buttonData entry whose name gets the select effect: Equip 0, Item 1,
		// Material 2, Recipe 3. House and Max keep -1 and clear the effect instead.
		int selIdx = -1;
		if( sub == SubScene.Equip )
		{
			selIdx = 0;
		}
		else if( sub == SubScene.Item )
		{
			selIdx = 1;
		}
		else if( sub == SubScene.Material )
		{
			selIdx = 2;
		}
		else if( sub == SubScene.Recipe )
		{
			selIdx = 3;
		}

		if( selIdx >= 0 )
		{
			RightMenuSetSelectEffect( buttonData[selIdx].baseName, 0, true );
		}
		else
		{
			RightMenuClearSelectEffect();
		}
	}

	/// <summary>
	/// 右メニュー.戻るボタン
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		// Changing to Max takes the leave path of RunChangeSubScene, which pops or changes content
		// once the old panel has ended.
		yield return StartCoroutine( RunChangeSubScene( SubScene.Max ) );
	}
	
	/// <summary>
	/// 右メニュー.アイテムボタン.
	/// </summary>
	internal IEnumerator OnRightMenuButtonItem()
	{
		// The sub-menu is closed first. If Item is already shown, no change runs, and the handler
		// only waits for the right menu to finish closing before returning control.
		SetControl( false );

		RightMenuReqDispSubMenuOut();

		if( subScene != SubScene.Item )
		{
			yield return StartCoroutine( RunChangeSubScene( SubScene.Item ) );
		}
		
		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}

		RetControl();
	}
	
	/// <summary>
	/// 右メニューコールバック.装備.
	/// </summary>
	internal IEnumerator OnRightMenuButtonEquip()
	{
		// Same flow as the Item handler, with Equip as the target.
		SetControl( false );

		RightMenuReqDispSubMenuOut();

		if( subScene != SubScene.Equip )
		{
			yield return StartCoroutine( RunChangeSubScene( SubScene.Equip ) );
		}


		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}

		RetControl();
	}

	/// <summary>
	/// 右メニューコールバック.素材.
	/// </summary>
	internal IEnumerator OnRightMenuButtonMaterial()
	{
		// Same flow as the Item handler, with Material as the target, so no box-limit check
		// follows the change.
		SetControl( false );

		RightMenuReqDispSubMenuOut();

		if( subScene != SubScene.Material )
		{
			yield return StartCoroutine( RunChangeSubScene( SubScene.Material ) );
		}


		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}

		RetControl();
	}

	/// <summary>
	/// 右メニューコールバック.レシピ.
	/// </summary>
	internal IEnumerator OnRightMenuButtonRecipe()
	{
		// Same flow as the Item handler, with Recipe as the target.
		SetControl( false );

		RightMenuReqDispSubMenuOut();

		if( subScene != SubScene.Recipe )
		{
			yield return StartCoroutine( RunChangeSubScene( SubScene.Recipe ) );
		}


		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}

		RetControl();
	}

	/// <summary>
	/// 右メニューコールバック.家具.
	/// </summary>
	internal IEnumerator OnRightMenuButtonHouse()
	{
		// Same flow as the Item handler, with House as the target; the right-menu select effect is
		// cleared for this panel.
		SetControl( false );

		RightMenuReqDispSubMenuOut();
		
		if( subScene != SubScene.House )
		{
			yield return StartCoroutine( RunChangeSubScene( SubScene.House ) );
		}
		
		
		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}
		
		RetControl();
	}

	/// <summary>
	/// 右メニューコールバック.サブメニュー時のマスクを押下.
	/// </summary>
	internal IEnumerator OnRightMenuSubMenuMask()
	{
		SetControl( false );

		// 右メニューのエフェクト.
		ChangeRightMenuEffect( subSceneSubMenuBak );

		// This only closes the sub-menu, and the shown panel does not change.
		RightMenuReqDispSubMenuOut();
		
		while( !RightMenuIsDispOutEndAll() )
		{
			yield return 0;
		}
		
		RetControl();
	}
}
