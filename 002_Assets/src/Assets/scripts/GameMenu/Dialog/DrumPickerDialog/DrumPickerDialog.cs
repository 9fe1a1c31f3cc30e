/*
 * Modal number picker that shows one group of drum wheels, chosen by Type, and reports the value
 * they compose. Create instantiates the prefab, and Init must run next to set the type, pick a
 * layout, and show the matching wheel group, title and OK sprite. ReqDispIn and ReqDispOut then
 * animate the layout window and the wheel panel together. Every LateUpdate reads the visible
 * wheels, combines them as decimal digits into nowValue and writes it to the layout's value label.
 * Each button stores result and sends this dialog to the target, which reads the value through
 * GetNowValue.
 */
using System;
using UnityEngine;

#pragma warning disable 109
#pragma warning disable 108

[Serializable]
internal sealed class DrumPickerDialog : MonoBehaviour , IMenuDisp
{
	/// <summary>
	/// Records which button closed the dialog; it is None until one is pressed and is reset on each
	/// Init.
	/// </summary>
	internal enum Result
	{
		None,
		Button1,
		Button2,
		Max
	}

	internal enum Type
	{
		BuyAmount = 0,
		BuyAmountRecipe,
		SellAmount,
		SellAmount4Digit,
		BundleSellAmount,
		SearchClass,
		SearchLv,
		SelectClass,
		ContributeMoney,
		ContributeItem,
		MAX,
	}

	/// <summary>
	/// Index into layouyObject: SelectClass uses its own window, and every other type uses Nomal.
	/// </summary>
	internal enum LayoutType
	{
		Nomal,
		SelectClass,
		MAX,
	}

	internal static readonly string PREFAB_NAME			= "Menu/Common/DrumPicker/DrumPickerDialog";

	//----------------------------------------------------
	// UnityEngine
	//----------------------------------------------------
	[SerializeField]
	MenuTween tweenDrumPicker;

	[SerializeField]
	GameObject groupBuyAmountRecipe;
	[SerializeField]
	GameObject groupBuySellAmount;
	[SerializeField]
	GameObject groupBuySellAmount4Digit;
	[SerializeField]
	GameObject groupBundleSellAmount;
	
	[SerializeField]
	GameObject groupSearchClass;
	[SerializeField]
	GameObject groupSelectClass;
	[SerializeField]
	GameObject groupSearchLv;
	[SerializeField]
	GameObject groupContributeMoney;

	[SerializeField]
	UISprite spriteButtonOk;
	[SerializeField]
	UISprite spriteBase;

	[SerializeField]
	DrumPickerLabelNumber drumPickerAmountRecipe;	//レシピ 作成個数

	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount1;		//2桁 1桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount2;		//2桁 2桁目

	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount4Digit1;	//4桁 1桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount4Digit2;	//4桁 2桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount4Digit3;	//4桁 3桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerAmount4Digit4;	//4桁 4桁目

	[SerializeField]
	DrumPickerLabelNumber drumPickerBundleSellAmount1;	//4桁 1桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerBundleSellAmount2;	//4桁 2桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerBundleSellAmount3;	//4桁 3桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerBundleSellAmount4;	//4桁 4桁目

	[SerializeField]
	DrumPickerLabelNumber drumPickerClass;		//クラス

	[SerializeField]
	DrumPickerLabelNumber drumPickerSelectClass;// クラス選択

	[SerializeField]
	DrumPickerLabelNumber drumPickerLv1;		//Lv 1桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerLv2;		//Lv 2桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerLv3;		//Lv 3桁目

	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney1;		//Money 1桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney2;		//Money 2桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney3;		//Money 3桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney4;		//Money 4桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney5;		//Money 5桁目
	[SerializeField]
	DrumPickerLabelNumber drumPickerMoney6;		//Money 6桁目

	[Serializable]
	class LayoutObject
	{
		[SerializeField]
		internal MenuTween	tweenWindow;
		[SerializeField]
		internal UILabel	labelMessage;
		[SerializeField]
		internal UILabel	labelDetail;
		[SerializeField]
		internal UILabel	labelNowValue;
	}
	[SerializeField]
	LayoutObject[] layouyObject = null;
	
	//----------------------------------------------------
	// Instance
	//----------------------------------------------------
	
	LayoutType layoutType;

	/// <summary>
	/// Stays MAX until Init runs; that value matches no branch in LateUpdate, so nowValue keeps its
	/// old value.
	/// </summary>
	Type type = Type.MAX;
	internal Result result;

	GameObject clickEventTarget;
	int nowValue;

	internal static DrumPickerDialog Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<DrumPickerDialog>(parent, PREFAB_NAME);
	}

	void LateUpdate()
	{
		bool blBuyAmountRecipe		= (type == Type.BuyAmountRecipe);
		bool blBuyAmount			= (type == Type.BuyAmount);
		bool blSellAmount			= (type == Type.SellAmount);
		bool blAmount2				= (blBuyAmount || blSellAmount);
		bool blSellAmount4			= (type == Type.SellAmount4Digit);
		bool blBundleSellAmount		= (type == Type.BundleSellAmount);
		bool blSearchClass			= (type == Type.SearchClass);
		bool blSelectClass			= (type == Type.SelectClass);
		bool blSearchLv				= (type == Type.SearchLv);
		bool blContributeMoney		= (type == Type.ContributeMoney);
		bool blContributeItem		= (type == Type.ContributeItem);

		// Every multi-wheel type treats wheel 1 as the ones digit and each following wheel as the
		// next power of ten, truncating the float values to int before weighting them.
		if (blBuyAmountRecipe == true)
		{
			nowValue = (int)drumPickerAmountRecipe.GetNowSelectNumber();
		}
		else if ((blAmount2 == true) || (blContributeItem == true))
		{
			// ContributeItem shares the two-wheel group with BuyAmount and SellAmount, because
			// Init activates groupBuySellAmount for it as well.
			nowValue = (int)drumPickerAmount1.GetNowSelectNumber()
					 + (int)drumPickerAmount2.GetNowSelectNumber()*10;
		}
		else if (blSellAmount4 == true)
		{
			// Wheels reading 3, 0, 5, 1 give 3 + 0 + 500 + 1000 = 1503.
			nowValue = (int)drumPickerAmount4Digit1.GetNowSelectNumber()
					 + (int)drumPickerAmount4Digit2.GetNowSelectNumber()*10
					 + (int)drumPickerAmount4Digit3.GetNowSelectNumber()*100
					 + (int)drumPickerAmount4Digit4.GetNowSelectNumber()*1000;
		}
		else if (blBundleSellAmount == true)
		{
			nowValue = (int)drumPickerBundleSellAmount1.GetNowSelectNumber()
					 + (int)drumPickerBundleSellAmount2.GetNowSelectNumber()*10
					 + (int)drumPickerBundleSellAmount3.GetNowSelectNumber()*100
					 + (int)drumPickerBundleSellAmount4.GetNowSelectNumber()*1000;
		}
		else if (blSearchClass == true)
		{
			nowValue = (int)drumPickerClass.GetNowSelectNumber();
		}
		else if (blSelectClass == true)
		{
			nowValue = (int)drumPickerSelectClass.GetNowSelectNumber();
		}
		else if (blSearchLv == true)
		{
			nowValue = (int)drumPickerLv1.GetNowSelectNumber()
					 + (int)drumPickerLv2.GetNowSelectNumber()*10
					 + (int)drumPickerLv3.GetNowSelectNumber()*100;
		}
		else if (blContributeMoney == true)
		{
			nowValue = (int)drumPickerMoney1.GetNowSelectNumber()
					 + (int)drumPickerMoney2.GetNowSelectNumber()*10
					 + (int)drumPickerMoney3.GetNowSelectNumber()*100
					 + (int)drumPickerMoney4.GetNowSelectNumber()*1000
					 + (int)drumPickerMoney5.GetNowSelectNumber()*10000
					 + (int)drumPickerMoney6.GetNowSelectNumber()*100000;
		}

		// Runs every frame even when no branch matched, so the label always shows the last
		// computed value.
		layouyObject[(int)layoutType].labelNowValue.text = String.Empty + nowValue;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(GameObject target, Type type)
	{
		// Passes SchoolClass.SystemNon as the class limit, which only matters for the SelectClass
		// type.
		Init(target, type, SchoolClass.SystemNon);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(GameObject target, Type type, SchoolClass limitClass)
	{
		_Log.W("DrumPickerDialog.Init() S type:" + type);

		clickEventTarget= target;
		// LateUpdate reads this stored type to recompute nowValue every frame.
		this.type		= type;

		// Clears any result left over from an earlier use of the same instance.
		result = Result.None;

		bool blBuyAmountRecipe	= (type == Type.BuyAmountRecipe);
		bool blBuyAmount		= (type == Type.BuyAmount);
		bool blSellAmount		= (type == Type.SellAmount);
		bool blAmount2			= (blBuyAmount || blSellAmount);
		bool blSellAmount4		= (type == Type.SellAmount4Digit);
		bool blBundleSellAmount	= (type == Type.BundleSellAmount);
		bool blSearchClass		= (type == Type.SearchClass);
		bool blSelectClass		= (type == Type.SelectClass);
		bool blSearchLv			= (type == Type.SearchLv);
		bool blContributeMoney	= (type == Type.ContributeMoney);
		bool blContributeItem	= (type == Type.ContributeItem);

		layoutType = LayoutType.Nomal;
		if (blSelectClass == true)
		{
			layoutType = LayoutType.SelectClass;
		}

		//======== 見た目
		MenuUtility.SetW(spriteBase, (int)MenuUtility.GetScreenWidth());
		
		if (blSelectClass == true) {
			// Builds the class list from the limit: limitClass 3 gives 10 entries, 3 through 12.
			// The list is assigned before the dialog is activated, and DrumPickerLabelNumber.Init
			// builds its labels from values only while blInit is false.
			float[] values = new float[13 - (int) limitClass];
			for (int i = 0;i < values.Length;i++)
			{
				values[i] = 13 + i - values.Length;
			}
			drumPickerSelectClass.values = values;
		}

		//**************************
		//●○●　ダイアログ初期化　●○●
		//**************************

		gameObject.SetActive(true);

		// Activates only the chosen layout's window, so ReqDisp and the IsDisp checks, which index
		// by layoutType, drive the visible one.
		for (uint i = 0; i < (uint)LayoutType.MAX; i++)
		{
			layouyObject[i].tweenWindow.gameObject.SetActive(((uint)layoutType == i) );
		}

		// Exactly one wheel group is shown for each type, and ContributeItem reuses the two-digit
		// buy/sell group.
		groupBuyAmountRecipe.SetActive(blBuyAmountRecipe);
		groupBuySellAmount.SetActive((blAmount2 == true) || (blContributeItem == true));
		groupBuySellAmount4Digit.SetActive(blSellAmount4);
		groupBundleSellAmount.SetActive(blBundleSellAmount);
		groupSearchClass.SetActive(blSearchClass);
		groupSelectClass.SetActive(blSelectClass);
		groupSearchLv.SetActive(blSearchLv);
		groupContributeMoney.SetActive(blContributeMoney);

		// The default key covers BuyAmount and BuyAmountRecipe, and the three sell types share one
		// key.
		string titleText = "C_MENU_DRUMPICKER_BUY_AMOUNT";

		if (blSellAmount == true)			{titleText = "C_MENU_DRUMPICKER_SELL_AMOUNT";}
		else if (blSellAmount4 == true)		{titleText = "C_MENU_DRUMPICKER_SELL_AMOUNT";}
		else if (blBundleSellAmount == true){titleText = "C_MENU_DRUMPICKER_SELL_AMOUNT";}
		else if (blSearchClass == true)		{titleText = "C_MENU_DRUMPICKER_SEARCH_CLASS";}
		else if (blSelectClass == true)		{titleText = "C_MENU_DRUMPICKER_SELECT_CLASS";}
		else if (blSearchLv == true)		{titleText = "C_MENU_DRUMPICKER_SEARCH_LV";}
		else if (blContributeMoney == true)	{titleText = "C_MENU_DRUMPICKER_CONTRIBUTE_MONEY";}
		else if (blContributeItem == true)	{titleText = "C_MENU_DRUMPICKER_CONTRIBUTE_ITEM";}

		layouyObject[(int)layoutType].labelMessage.text = MenuUtility.GetText(titleText);
		if (blSelectClass == true) {
			// Only the select-class layout gets a detail line, formatted with the numeric limit.
			layouyObject[(int)layoutType].labelDetail.text = MenuUtility.GetText("C_MENU_DRUMPICKER_SELECT_CLASS_DETAIL", (int)limitClass);
		}

		string spriteButtonOkName = "ButtonOk";
		// The search types show a search button instead of OK.
		if (type == Type.SearchClass || type == Type.SearchLv) {
			spriteButtonOkName = "ButtonSearch";
		}
		MenuUtility.ChangeSpriteTexture(spriteButtonOk, spriteButtonOkName);
		_Log.W("DrumPickerDialog.Init() E");
	}
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}
	/// <summary>
	/// Both tweens get the same direction and delay; layoutType must already be set by Init.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		layouyObject[(int)layoutType].tweenWindow.ReqDisp(blIn, addDelay);
		tweenDrumPicker.ReqDisp(blIn, addDelay);
	}
	public bool IsDispInEnd()
	{
		// True only when both the layout window and the wheel panel have finished.
		return (layouyObject[(int)layoutType].tweenWindow.IsDispInEnd() == true)
			 && (tweenDrumPicker.IsDispInEnd() == true);
	}
	public bool IsDispOutEnd()
	{
		return (layouyObject[(int)layoutType].tweenWindow.IsDispOutEnd() == true)
			 && (tweenDrumPicker.IsDispOutEnd() == true);
	}

	internal int GetNowValue()
	{
		return nowValue;
	}

	internal void OnClickButton1()
	{
		// result is set before SendMessage so the receiver can read it, and this is passed so the
		// receiver can call GetNowValue.
		result = Result.Button1;
		
		// Without a target, the press is only recorded in result.
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickDrumPickerDialogButton1", this);
		}
	}
	internal void OnClickButton2()
	{
		result = Result.Button2;
		
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickDrumPickerDialogButton2", this);
		}
	}
	
}
