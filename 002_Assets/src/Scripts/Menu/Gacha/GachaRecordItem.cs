/*
 * Shows one item set in the gacha contents list. Init stores the set, redirects the button's click
 * target, and fills the name, description, owned count and rarity sprites. It shows a level only
 * for single-item sets. SetRate must run after Init because it reads the stored set's weight to
 * print that set's share of a weight total.
 */
using UnityEngine;
using System;

/// <summary>
/// ガチャ確認用アイテム表示アイテムコンポーネント
/// </summary>
[Serializable]
sealed class GachaRecordItem : MonoBehaviour
{
	[SerializeField]
	private ItemIconSetter itemIcon;	
	[SerializeField]
	private UILabel labelItemName;	
	[SerializeField]
	private UILabel labelItemLevel;	
	[SerializeField]
	private UILabel labelRate;	
	[SerializeField]
	private UILabel labelDescription;	
	[SerializeField]
	private UISprite spriteNameBar;	
	[SerializeField]
	private UISprite spritePanel;	
	[SerializeField]
	private GameObject groupRate;

	
	[NonSerialized]
	internal GachaItemSetData itemSetData;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	internal void Init(GachaItemSetData data, GameObject clickEventTarget)
	{
		itemSetData = data;

		// ボタンセッターのイベント送出先を変える
		MenuButtonSetterSimple buttonSetter = GetComponent<MenuButtonSetterSimple>();
		// Without a MenuButtonSetterSimple on this object, the click target is left unchanged.
		if( null != buttonSetter){
			buttonSetter.ClickTarget = clickEventTarget;
		}
	
		labelItemLevel.gameObject.SetActive(false);
			
		// アイテム名の作成
		string itemName = GachaContent.GetItemSetNameWithCount(itemSetData.id);
		
		// 説明
		string desc = GachaContent.GetItemSetDescription(itemSetData.id);
		
		// 単体のものの場合はレベルを表示
		if( itemSetData.IsSingle() ){
			// For a single-item set, the first itemData and itemLevel entries describe the whole
			// set.
			ItemData data2 = itemSetData.itemData[0];
			int itemLevel = itemSetData.itemLevel[0];
			labelItemLevel.gameObject.SetActive(true);
			// レベルの表示
			int maxLv = MenuUtility.GetItemMaxLv(data2);
			labelItemLevel.text = MenuUtility.GetLevelString( itemLevel, maxLv, MenuUtility.GetItemMaxMaxLv(data2));
		}
		
		
		// 情報をセット
		itemIcon.ReqSet( itemSetData);
		labelItemName.text = itemName;
		labelDescription.text = desc;
		
		int ownedCount = 0;
		bool hasItem = GachaContent.GetItemSetCount( itemSetData, out ownedCount);
		itemIcon.RenewDispAmount(hasItem, ownedCount);


		// レアリティによって背景変更
		spritePanel.enabled = false;
		// Both sprites are disabled first and re-enabled only when a sprite name is chosen below.
		spriteNameBar.enabled = false;
		RarityCategory rarity = GachaContent.GetRarityCategory( itemSetData.id);

		string basePanelSpriteName = "PanelCommon";
		string baseSpriteName = "ItemNameBaseCommon";
		switch (rarity)
		{		
		case RarityCategory.Uncommon:
			basePanelSpriteName = "PanelUnCommon";
			baseSpriteName = "ItemNameBaseUnCommon";
			break;
			
		case RarityCategory.Rare:
			basePanelSpriteName = "PanelRare";
			baseSpriteName = "ItemNameBaseRare";
			break;
			
		case RarityCategory.SuperRare:
			basePanelSpriteName = "PanelSRare";
			baseSpriteName = "ItemNameBaseSRare";
			break;
			
		case RarityCategory.SuperSuperRare:
			basePanelSpriteName = "PanelSSRare";
			baseSpriteName = "ItemNameBaseSSRare";
			break;
		}
		
		if( !string.IsNullOrEmpty(basePanelSpriteName) ){
			spritePanel.enabled = true;
			spritePanel.spriteName = basePanelSpriteName;
		}
		
		if( !string.IsNullOrEmpty(baseSpriteName) ){
			spriteNameBar.enabled = true;
			spriteNameBar.spriteName = baseSpriteName;
		}
		
		

		// 確率表示系
		labelRate.gameObject.SetActive(false);
		GameConstantData gameConstantData = Database<GameConstantDatabase,GameConstantData>.Get("GACHA_PROBABILITY_DISPLAY");
		// When the probability display constant is zero or negative, the whole rate group is
		// hidden; a positive value leaves the group's active state untouched.
		if( gameConstantData.IntValue <= 0 ){
			groupRate.SetActive(false);
		}
	}
	
	/// <summary>
	/// 自身の確率を表示する
	/// </summary>
	internal void SetRate(int weightTotal)
	{
		// 小数点以下2桁まで求める
		//  例：　70.2345% 
		//         ↓
		//       70.23%
		// 万分率に変換→100で割る→文字列に変換
		int per100Percent = itemSetData.weight*10000/weightTotal;
		// Integer division truncates: weight 7 of total 30 gives 70000/30 = 2333, then 2333/100f =
		// 23.33, shown as "23.33%". A weightTotal of 0 throws, and weight*10000 must fit in an
		// int.
		string rate = (per100Percent/100f)+"%";
		
		labelRate.text = rate;
		labelRate.gameObject.SetActive(true);
		labelRate.RenewWH();
	}
}
