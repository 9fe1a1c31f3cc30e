/*
 * Shows one item's details, sizing its window and laying out every part from that size. Create
 * instantiates the prefab. Init, given an item id or an ItemData, classifies the item; fills the
 * icon, title, name, description, optional guide and rarity sprite; then positions each group
 * relative to the window's center. ReqDisp shows or hides it through MenuTween, and the OK handler
 * hides it while input is locked.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
internal sealed class MenuDialogPrizeDetail : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogPrizeDetail/MenuDialogPrizeDetail";
	[SerializeField]
	private GameObject			groupTitle;

	[SerializeField]
	private GameObject			groupName;
	
	[SerializeField]
	private GameObject			groupRarity;
	
	[SerializeField]
	private GameObject			groupDescription;
	
	[SerializeField]
	private GameObject			groupGuide;
	
	[SerializeField]
	private GameObject			groupButton;
	
	[SerializeField]
	private MenuTween			menuTween;				// キーデータ
	
	[SerializeField]
	private WindowSetter		window;					// ウィンドウ

	[SerializeField]
	private UILabel				labelTitle;				// タイトル

	[SerializeField]
	private ItemIconSetter		itemIcon;				// アイコン
	
	[SerializeField]
	private UILabel				labelName;				// アイテム名
	
	[SerializeField]
	private UILabel				labelDescription;		// アイテム説明
	
	[SerializeField]
	private UILabel				labelGuide;				// ガイド

	[SerializeField]
	private UISprite			spriteRarity;			// レアリティ


	private ItemData			itemData;				// アイテムデータ
	/// <summary>
	/// Only Consume versus any other type affects layout here, through the visibility of the rarity
	/// group.
	/// </summary>
	private Type				type	= Type.Consume;		// アイテムの種類


	/// <summary>
	/// タイプ
	/// </summary>
	internal enum Type
	{
		Consume,
		Equip,
		Ability,
		AbilityBond,
		Material,
		Recipe,
		Max
	};

	/// 作成
	internal static MenuDialogPrizeDetail Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab< MenuDialogPrizeDetail >( parent , PREFAB_NAME );
	}
	
	/// 初期化
	internal void Init( int itemId , string strTitle , bool isGetItem )
	{
		// Looks up the ItemData by id in the ItemDatabase and defers to the ItemData overload.
		Init( Database< ItemDatabase , ItemData >.Get( itemId ) , strTitle , isGetItem );
	}
	internal void Init( ItemData itemData , string strTitle , bool isGetItem )
	{
		// アイテムデータ
		this.itemData	= itemData ;
		
		// アイテムの種類
		type	= Type.Consume;
		// The checks run in order and the first match wins. AbilityBond is tested before Ability,
		// so an item matching both becomes AbilityBond; an item matching none stays Consume.
		if( MenuUtility.IsItemEquip( this.itemData ) ){			type	= Type.Equip;
		}else if( MenuUtility.IsItemAbilityBond( this.itemData ) ){	type	= Type.AbilityBond;
		}else if( MenuUtility.IsItemAbility( this.itemData ) ){		type	= Type.Ability;
		}else if( MenuUtility.IsItemMaterial( this.itemData ) ){	type	= Type.Material;
		}else if( MenuUtility.IsItemRecipes( this.itemData ) ){		type	= Type.Recipe;
		}

		// 消費アイテムの際「レアリティ」と「装備属性」が無い
		bool isItemConsume	= ( type == Type.Consume );

		// The window is 772×335, or 85 taller (420) when isGetItem is true, which is the same case
		// that shows the guide line.
		int panelWidth	= 772;
		int panelHeight	= 335;
		if( isGetItem ){
			panelHeight	+= 85;
		}
		this.window.Width	= panelWidth;
		this.window.Height	= panelHeight;

		//アイコン画像の設定
		this.itemIcon.ReqSet( this.itemData , 1 );
		
		//タイトル
		this.labelTitle.text	= strTitle;

		//アイテム名
		this.labelName.text	= this.itemData.name;
		
		//アイテム説明
		this.labelDescription.text	= this.itemData.commonItemData.description;

		//ギフト取得のガイド
		if( isGetItem ){
			this.labelGuide.text	= MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_DIALOG_GUIDE");
			this.labelGuide.enabled	= true;
		}else{
			this.labelGuide.enabled	= false;
			
		}
		
		//レアリティ画像の設定
		MenuUtility.ChangeSpriteTexture( this.spriteRarity , MenuUtility.GetRarityTextureName( itemData ) );
		this.spriteRarity.MakePixelPerfect();
		
		// Positions are offsets from the window's center. With isGetItem the height is 420 and the
		// center Y is 210, so the title sits at Y 178 and the buttons at Y -137. Without it the
		// center is 167.5, the title is at 135.5 and the buttons at -94.5. The icon's X is -386 +
		// 118 = -268 in both cases.
		float panelCenterPosX	= panelWidth / 2f;
		float panelCenterPosY	= panelHeight / 2f;
		// タイトルの設置
		MenuUtility.SetLocalPositionXY( this.groupTitle.gameObject
										, 0
										, ( panelCenterPosY - 32 ) );
		// アイコンの設置
		MenuUtility.SetLocalPositionXY( this.itemIcon.gameObject
										, ( -panelCenterPosX + 118 )
										, ( panelCenterPosY - 124 ) );
		// 名前の設置 
		MenuUtility.SetLocalPositionXY( this.groupName
										, ( -panelCenterPosX + 177 )
										, ( panelCenterPosY - 98 ) );
		// レアリティ&装備属性の設置
		MenuUtility.SetLocalPositionXY( this.groupRarity
										, ( +300 )
										, ( panelCenterPosY - 97 ) );
		// The rarity and equipment group is hidden for consumables.
		this.groupRarity.SetActive( !isItemConsume );
		// 説明
		MenuUtility.SetLocalPositionXY( this.groupDescription
										, ( -panelCenterPosX + 182 )
										, ( panelCenterPosY - 129 ) );
		// ガイド
		MenuUtility.SetLocalPositionXY( this.groupGuide
										, ( -panelCenterPosX + 182 )
										, ( panelCenterPosY - 249 ) );
		// ボタン
		MenuUtility.SetLocalPositionXY( this.groupButton
										, 0
										, ( - panelCenterPosY + 73 ) );
	}
	
	/// 更新
	void Update()
	{
	}
	
	/// 出現リクエスト
	public void ReqDispIn()
	{
		this.ReqDisp( true );
	}

	public void ReqDispIn( float addDelay )
	{
		this.ReqDisp( true , addDelay );
	}

	/// 消滅リクエスト
	public void ReqDispOut()
	{
		this.ReqDisp( false );
	}
	
	public void ReqDispOut( float addDelay )
	{
		this.ReqDisp( false , addDelay );
	}
	
	public void ReqDisp( bool blIn )
	{
		this.ReqDisp( blIn , 0 );
	}
	
	public void ReqDisp( bool blIn , float addDelay )
	{
		this.menuTween.gameObject.SetActive( true );
		
		if( blIn ) {
			//表示時は動的なラベルのサイズを再設定
			this.labelTitle.RenewWH();
		}
		
		this.menuTween.ReqDisp( blIn );
	}
	
	/// 出現開始？
	public bool IsDispInEnd()
	{
		return this.menuTween.IsDispInEnd();
	}
	
	/// 消滅完了？
	public bool IsDispOutEnd()
	{
		return this.menuTween.IsDispOutEnd();
	}

	//	********************************
	//	******         いべんと        ******
	//	********************************
	// OKのボタンをおしたとき

	private	System.Collections.IEnumerator OnClickButtonOk(){
		// Input stays locked until the hide tween finishes. The only outward sign of completion is
		// the tween's IsDispOutEnd.
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		
		// コントローラロック
		menuContent.SetControl( false );
	
		// ダイアログ消滅
		menuTween.ReqDispOut();
		while( !menuTween.IsDispOutEnd() ){
			yield return 0;
		}

		// コントローラロック解除
		menuContent.RetControl();
				
		yield break;
	}
}
