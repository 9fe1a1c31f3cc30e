/*
 * Builds and runs the dialog shown after an item synthesis or reinforcement fails. Init reads the
 * current ItemSynthContent mode and picks one of four recovery choices in priority order. It then
 * fills either a scrollable lost-material list (generate mode) or a single reinforce-item record,
 * sets the caption texts and buttons, and leaves the tween object inactive. Showing and hiding go
 * through the IMenuDisp methods, which hand off to the tween, so Init is expected to run before
 * ReqDispIn. Update and the arrow coroutines share recordListLostMaterial, which Init creates only
 * in generate mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class ItemSynthContentDialogResultFailure : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Init assigns one of the first four values, checking them in declaration order; Max marks the
	/// count and is never assigned here.
	/// </summary>
	internal enum RecoveryType
	{
		UseItem		= 0,
		UseCrystal,
		BuyCrystal,
		GiveUp,

		Max,
	}

	[SerializeField] MenuTween				tween;
	[SerializeField] UISprite				spriteTitle;
	[SerializeField] GameObject				groupLostMaterialGenerate;
	[SerializeField] GameObject				groupLostMaterialReinforce;

	[SerializeField] MenuButtonSetterSimple	buttonArrowUp;
	[SerializeField] MenuButtonSetterSimple	buttonArrowDown;

	[SerializeField] GameObject						groupRecordRecoveryItem;
	[SerializeField] UILabel 						labelRecoveryUse;
	[SerializeField] UILabel 						labelCaution;
	[SerializeField] MenuButtonSetterSimple			buttonUse;
	[SerializeField] MenuButtonSetterSimple			buttonBuyCrystal;
	[SerializeField] MenuButtonSetterSimple			buttonGiveUp;

	[SerializeField] ItemSynthContentRecordMaterial			recordMaterialSource;
	[SerializeField] ItemSynthContentRecordReinforceItem	recordReinforceItemSource;
	[SerializeField] ItemSynthContentRecordRecoveryItem		recordRecoveryItem;

	[SerializeField] GameObject				groupGetCp;


	/// <summary>
	/// Rebuilt on every generate-mode Init, and the old list is destroyed first, so calling Init
	/// again does not stack lists.
	/// </summary>
	RecordList						recordListLostMaterial				= null;
	/// <summary>
	/// Created on the first Init and reused on later calls.
	/// </summary>
	CPGetPlate						cpGetPlate							= null;

	/// <summary>
	/// Stays GiveUp until Init chooses a value.
	/// </summary>
	internal RecoveryType			recoveryType						= RecoveryType.GiveUp;
	internal int					recoveryItemId						= GlobalDefinition.INVALID_ID;
	

	/// <summary>
	/// Serves as both the list cell height and the arrow scroll step, so one arrow click moves
	/// exactly one row.
	/// </summary>
	static readonly float			RecordMaterialCellH								= 40;


	internal void Init ( OwnedItemData ownedItemData, int classPoint )
	{
		_Log.W("ItemSynthContentDialogResultFailure.Init() S");

		ItemSynthContent menuContent				= MenuUtility.GetNowMenuContent() as ItemSynthContent;
		bool blModeGenerate							= menuContent.IsModeGenerate;
		// INVALID_ID means no recovery item is available, so Init falls through to the crystal
		// choices.
		recoveryItemId								= GameManager.UseFeatureItemId( ConsumableItemCategory.RecoveryMaterialItem );
		_Log.W("RecoveryItemId:" + recoveryItemId );

		// This cost is used twice: for the affordability check and for the "x N" label on the
		// crystal record.
		int recoveryCrystal							= Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_MATERIAL_ITEM_RECOVERY").IntValue;

		//-------------------------
		//	CPプレート
		//-------------------------
		if( cpGetPlate == null )
		{
			cpGetPlate = CPGetPlate.Create( groupGetCp );
		}

		//	create後にしかdepthをとれない..
		UIPanel panel								= tween.gameObject.GetComponent<UIPanel>();
		// Depth one above the dialog panel puts the CP plate in front of the dialog.
		cpGetPlate.ReqGetCPPlate( classPoint, panel.depth + 1 );

		//-------------------------
		//	テクスチャ設定
		//-------------------------
		string textureName							= "uiFailureSynthesis";
		if( menuContent.IsModeReinforce )
		{
			textureName								= "uiFailureReinforcement";
		}
		MenuUtility.ChangeSpriteTexture( spriteTitle, textureName );
	
		//-------------------------
		//	選択肢
		//-------------------------
		if( recoveryItemId != GlobalDefinition.INVALID_ID )
		{
			// Priority order: an owned recovery item first, then crystals if TotalCrystal >= cost.
			// For example, with a cost of 50, holding 50 crystals gives UseCrystal. Holding 49
			// gives BuyCrystal when ENABLE_BUY_CRYSTAL is above zero, and GiveUp otherwise.
			recoveryType							= RecoveryType.UseItem;
		}
		else
		if( GameManager.UserData.ReferenceValue.TotalCrystal >= recoveryCrystal )
		{
			recoveryType							= RecoveryType.UseCrystal;
		}
		else
		{
			bool	blBuyCrystal					= Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_BUY_CRYSTAL").IntValue > 0;
			if( blBuyCrystal )
			{
				recoveryType						= RecoveryType.BuyCrystal;
			}
			else
			{
				recoveryType						= RecoveryType.GiveUp;
			}
		}

		if( blModeGenerate )
		{
			//-------------------------
			//	必要素材リスト
			//-------------------------
			if( recordListLostMaterial != null )
			{
				MenuUtility.Destroy( recordListLostMaterial.gameObject );
			}
			recordListLostMaterial					= RecordList.Create( groupLostMaterialGenerate );
			MenuUtility.SetLocalPositionXY( recordListLostMaterial.gameObject, 0, 0 );
			// The cell height passed here is RecordMaterialCellH, which keeps the arrow scroll
			// steps aligned with rows.
			recordListLostMaterial.InitInside( gameObject,
												menuContent.atlas,
												RecordMaterialCellH,
												new Rect( 234, -48, 500, 96 ),
												new Rect( 10260, 45, 11, 90 ),
												15 );
		

			ItemSynthContentRecordRecipe selectRecordRecipe	= menuContent.subGenerate.selectRecordRecipe;
			int[,] materialNumArray						= selectRecordRecipe.materialNumArray;
			ItemSynthRecipeData recipeData				= selectRecordRecipe.recipeData;

			// Only six material slots are read. Null slots are skipped, so the list holds only the
			// materials the recipe uses, each with its required count from materialNumArray[i,0].
			for( int i = 0; i < 6; i++ )
			{
				ItemData itemData						= recipeData.itemDataMaterial[i];
				if( itemData == null )
				{
					continue;
				}

				int	requireNum							= materialNumArray[i,0];

				// The record is cloned with no parent; AddRecord then places it in the list.
				ItemSynthContentRecordMaterial record	= MenuUtility.Clone<ItemSynthContentRecordMaterial>( null, recordMaterialSource.gameObject );
				record.InitMaterialFailure( itemData, requireNum );
				
				recordListLostMaterial.AddRecord( record.gameObject );
			}
		}
		else
		{
			// Clears the previous record so that only one lost item is shown.
			MenuUtility.DestroyAllChild( groupLostMaterialReinforce );

			ItemSynthContentRecordReinforceItem	record							= MenuUtility.Clone<ItemSynthContentRecordReinforceItem>( groupLostMaterialReinforce, recordReinforceItemSource.gameObject );
			// When ownedItemData is null, the cloned record stays in the group without Init.
			if( ownedItemData != null )
			{
				record.Init( null, ownedItemData, ItemSynthContentRecordReinforceItem.RecordType.Material, true );
			}

			MenuUtility.SetLocalPositionXYZ( record.gameObject, 0, 0, 0 );

			// Buttons are turned off so the lost item can be seen but not pressed.
			MenuUtility.ButtonEnable( record.gameObject, false );
		}

		//-------------------------
		//	回復アイテム
		//-------------------------
		string	pathUse								= "C_MENU_ITEMSYNTH_FAILURE_DESCRIPTION_3A";
		// These defaults (red text, the "A" strings and the larger font) apply to UseItem,
		// UseCrystal and BuyCrystal. Only GiveUp replaces them below.
		string	pathCaution							= "C_MENU_ITEMSYNTH_FAILURE_DESCRIPTION_4A";
		string	color								= MenuUtility.TextColorRed;
		int		captionFontW						= 40;
		int		captionFontH						= 45;

		MenuUtility.DestroyAllChild( groupRecordRecoveryItem );

		if( recoveryType				== RecoveryType.UseItem )
		{
            ItemSynthContentRecordRecoveryItem	rrec	= MenuUtility.Clone<ItemSynthContentRecordRecoveryItem>( groupRecordRecoveryItem, recordRecoveryItem.gameObject );
			rrec.Init( recoveryItemId, string.Empty );
		}
		else
		if( ( recoveryType				== RecoveryType.UseCrystal )
		||	( recoveryType				== RecoveryType.BuyCrystal ) )
		{
			ItemSynthContentRecordRecoveryItem	rrec	= MenuUtility.Clone<ItemSynthContentRecordRecoveryItem>( groupRecordRecoveryItem, recordRecoveryItem.gameObject );
			// "#,0" groups thousands, so a cost of 1500 shows as "1,500" under a comma-grouping
			// culture.
			rrec.Init( 1, MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", recoveryCrystal.ToString("#,0") ) );
		}
		else
		{
            // GiveUp shows two scaled-down records side by side at x -175 and +175. One is a
            // recovery item and the other is the crystal cost, so both routes the player lacks are
            // shown.
            ItemSynthContentRecordRecoveryItem	rrec	= MenuUtility.Clone<ItemSynthContentRecordRecoveryItem>( groupRecordRecoveryItem, recordRecoveryItem.gameObject );
            //所持アイテムを取得
            int[] idAry = ConsumableItemDatabase.MakeCategoryList ( ConsumableItemCategory.RecoveryMaterialItem );
            // Takes the last id in the category list, so the list needs at least one entry.
            int itemId = idAry[idAry.Length - 1];

			rrec.Init( itemId, string.Empty );
			MenuUtility.SetLocalScaleXY( rrec.gameObject, 0.75f, 0.9f );
			MenuUtility.SetLocalPositionXY( rrec.gameObject, -175f, 0f );

			ItemSynthContentRecordRecoveryItem	rrec2	= MenuUtility.Clone<ItemSynthContentRecordRecoveryItem>( groupRecordRecoveryItem, recordRecoveryItem.gameObject );
			rrec2.Init( 1, MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", recoveryCrystal.ToString("#,0") ) );
			MenuUtility.SetLocalScaleXY( rrec2.gameObject, 0.75f, 0.9f );
			MenuUtility.SetLocalPositionXY( rrec2.gameObject, 175f, 0f );

			pathUse								= "C_MENU_ITEMSYNTH_FAILURE_DESCRIPTION_3B";
			pathCaution							= "C_MENU_ITEMSYNTH_FAILURE_DESCRIPTION_4B";
			color								= MenuUtility.TextColorYellow;
			captionFontW						= 35;
			captionFontH						= 40;
		}

		labelRecoveryUse.text					= MenuUtility.GetText( pathUse );
		// The color string is prepended to the caption text rather than set on the label.
		labelCaution.text						= color + MenuUtility.GetText( pathCaution );
		labelCaution.SetFontWH( captionFontW, captionFontH );
		labelCaution.RenewWH();


		//-------------------------
		//	横オブジェクト非表示
		//-------------------------
		groupLostMaterialGenerate.SetActive( blModeGenerate );
		// Exactly one of the two lost-item groups is visible, matching the mode.
		groupLostMaterialReinforce.SetActive( ! blModeGenerate );


		//-------------------------
		//	ボタン
		//-------------------------
		bool	blUseButton = ( recoveryType == RecoveryType.UseItem ) || ( recoveryType == RecoveryType.UseCrystal );
		// The Use button covers both the item route and the crystal route. The purchase button
		// appears only for BuyCrystal, and GiveUp is always shown.
		buttonUse.gameObject.SetActive( blUseButton );
		buttonBuyCrystal.gameObject.SetActive( recoveryType == RecoveryType.BuyCrystal );

		float	x										= 0;
		if( recoveryType						!= RecoveryType.GiveUp )
		{
			// Moves GiveUp aside to make room for the other visible button; when GiveUp is the
			// only choice it stays centred at x 0.
			x = -160;
		}
		MenuUtility.SetLocalPositionX( buttonGiveUp.gameObject, x );


		//-------------------------
		//	非表示にする
		//-------------------------
		tween.gameObject.SetActive( false );


		_Log.W("ItemSynthContentDialogResultFailure.Init() E");
	}

	void Update ()
	{
		// Runs every frame in generate mode. Each arrow is enabled only when the list can still
		// scroll that way (for example, pos equal to ScrollMin disables the up arrow), and both
		// arrows are hidden when IsFit is true.
		ItemSynthContent menuContent				= MenuUtility.GetNowMenuContent() as ItemSynthContent;
		if(( menuContent != null )		&&
			menuContent.IsModeGenerate	&&
			( recordListLostMaterial != null ) )
		{
			float	pos									= recordListLostMaterial.ScrollPos;
			MenuUtility.ButtonSpriteEnable( buttonArrowUp.gameObject.GetComponent<UISprite>(), ( pos > recordListLostMaterial.ScrollMin ), true );
			MenuUtility.ButtonSpriteEnable( buttonArrowDown.gameObject.GetComponent<UISprite>(), ( pos < recordListLostMaterial.ScrollMax ), true );

			bool	blFit								= recordListLostMaterial.IsFit;
			buttonArrowUp.gameObject.SetActive( ! blFit );
			buttonArrowDown.gameObject.SetActive( ! blFit );
		}
	}

	public void ReqDispIn()							{ ReqDisp( true );			}
	public void ReqDispIn( float addDelay )			{ ReqDisp( true , addDelay );}
	public void ReqDispOut()						{ ReqDisp( false );			}
	public void ReqDispOut( float addDelay )		{ ReqDisp( false , addDelay );}
	public void ReqDisp( bool blIn )				{ ReqDisp( blIn , 0 );		}

	/// <summary>
	/// All display overloads end here, with addDelay defaulting to 0.
	/// </summary>
	public void ReqDisp( bool blIn, float addDelay)
	{
		tween.ReqDisp( blIn, addDelay );
	}
	public bool IsDispInEnd()						{ return tween.IsDispInEnd();	}
	public bool IsDispOutEnd()						{ return tween.IsDispOutEnd();	}


	/// <summary>
	/// Locks menu control, asks the list to scroll up one row, yields each frame until IsScroll
	/// clears, and then returns control.
	/// </summary>
	internal IEnumerator OnClickUpArrow()
	{
		MenuContentBase content						= MenuUtility.GetNowMenuContent();
		content.SetControl( false );
		recordListLostMaterial.ReqScroll( recordListLostMaterial.ScrollPos - RecordMaterialCellH, 1.0f / 15f );
		while( recordListLostMaterial.IsScroll )				{ yield return 0; }
		content.RetControl();
	}

	/// <summary>
	/// Same as OnClickUpArrow, except that it scrolls one row down.
	/// </summary>
	internal IEnumerator OnClickDownArrow()
	{
		MenuContentBase content						= MenuUtility.GetNowMenuContent();
		content.SetControl( false );
		recordListLostMaterial.ReqScroll( recordListLostMaterial.ScrollPos + RecordMaterialCellH, 1.0f / 15f );
		while( recordListLostMaterial.IsScroll )				{ yield return 0; }
		content.RetControl();
	}
}
