/*
 * Shows the result of a multi-play gacha: Init loads each item set, places one small icon per set
 * in a grid, and draws the set count and the gained CP as digit sprites. Tapping an icon opens a
 * detail dialog while GachaContent input is held off. Cancelling destroys the icons and hides the
 * dialog before GachaContent takes over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class GachaDialogGetItemMulti : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Property.
	//---------------------------------------------------------------------
	[SerializeField] private GachaContent gachaContent = null;
	[SerializeField] private GameObject prefabGachaItemSmallIcon = null;
	[SerializeField] private GameObject groupGachaItemSmallIcon = null;

	[SerializeField] private GachaItemDetailDialogController dialogController = null;

	[SerializeField] private UISprite[] spriteMultiGachaNum = null;

	[SerializeField] private UISprite spriteGainCPCaption = null;
	[SerializeField] private UISprite[] spriteGainCP = null;
	
	//---------------------------------------------------------------------
	// Initialize.
	//---------------------------------------------------------------------
	internal void Init( List<int> listGachaItemSetId, int gainCP )
	{
		gameObject.SetActive( true );

		List<GachaItemSetData> dataItemSets = new List<GachaItemSetData>();
		foreach( int itemSetId in listGachaItemSetId )
		{
			dataItemSets.Add( Database<GachaItemSetDatabase, GachaItemSetData>.Get( itemSetId ) );
		}

		LayoutItemIcons( dataItemSets );
		ApplyMultiGachaNum( dataItemSets.Count );
		ApplyGainCPNum( gainCP );
	}

	// 終了処理
	private void Release()
	{
		// Destroys the icons so the next Init starts from an empty grid.
		MenuUtility.DestroyAllChild( groupGachaItemSmallIcon );

		gameObject.SetActive( false );
	}

	private void LayoutItemIcons( List<GachaItemSetData> listGachaItemSet )
	{
		for( int i = 0; i < listGachaItemSet.Count; i ++ )
		{
			GachaItemSetData dataItemSet = listGachaItemSet[i];
			
			GachaItemSmallIcon icon = Utility.Instantiate<GachaItemSmallIcon>( groupGachaItemSmallIcon, prefabGachaItemSmallIcon );
			icon.Init( dataItemSet, this.gameObject );

			// Five columns, 180 apart from X -360, and rows 160 apart from Y 160; e.g. index 7 is
			// column 2, row 1, at (0, 0).
			MenuUtility.SetLocalPositionXY( icon.gameObject, -360 + (i%5) * 180, 160 - ((i/5) * 160) );
		}
	}
	
	private void ApplyMultiGachaNum( int multiGachaNum )
	{
		foreach( UISprite sprite in spriteMultiGachaNum )
		{
			sprite.gameObject.SetActive( false );
		}

		int spriteIndex = 0;
		// Digits are written least significant first into successive sprites; a count of 0 leaves
		// every digit hidden.
		while( multiGachaNum > 0 )
		{
			int num = multiGachaNum % 10;

			UISprite sprite = spriteMultiGachaNum[spriteIndex];
			sprite.gameObject.SetActive( true );
			sprite.spriteName = "CpGetBonusNum" + num;
			
			spriteIndex ++;
			multiGachaNum /= 10;
		}
	}

	private void ApplyGainCPNum( int gainCp )
	{
		foreach( UISprite sprite in spriteGainCP )
		{
			sprite.gameObject.SetActive( false );
		}

		int spriteIndex = 0;
		// The do-while always writes at least one digit, so a CP gain of 0 shows "0"; e.g. 125
		// puts 5, 2 and 1 in sprites 0, 1 and 2.
		do
		{
			int num = gainCp % 10;

			UISprite sprite = spriteGainCP[spriteIndex];
			sprite.gameObject.SetActive( true );
			sprite.spriteName = "CpGetBonusNum" + num;

			spriteIndex ++;
			gainCp /= 10;
		} while( gainCp > 0 );

		// The caption sits 30 units left of the last digit written, the most significant one.
		UISprite lastSprite = spriteGainCP[spriteIndex - 1];
		MenuUtility.SetLocalPositionX( spriteGainCPCaption.gameObject, lastSprite.transform.localPosition.x - lastSprite.width - 30.0f );
	}

	//---------------------------------------------------------------------
	// Execute event.
	//---------------------------------------------------------------------
	private IEnumerator OnClickCancelButton()
	{
		Debug.Log( "GachaDialogGetItemMulti - OnClickCancelButton" );

		Release();
		this.gachaContent.StartCoroutine( this.gachaContent.RunPlayGachaCancel() );	
		yield break;
	}

	private IEnumerator OnClickItemIcon( GachaItemSetData itemSetData )
	{
		// GachaContent control stays off until the detail dialog's coroutine finishes, then
		// RetControl restores it.
		gachaContent.SetControl(false);

		yield return StartCoroutine( dialogController.Run( itemSetData, null ) );

		gachaContent.RetControl();
	}
}
