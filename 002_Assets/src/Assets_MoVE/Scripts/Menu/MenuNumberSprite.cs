/*
 * Draws an integer as a row of per-digit sprites from an NGUI atlas, with optional comma or colon
 * separators and a leading plus sign. Start builds a fixed pool of child sprites sized by
 * maxDispDigitNum. ChangeValue sets each digit's sprite name, hides leading zeros through
 * RenewActive, and lays out the visible sprites right to left from the ones digit according to the
 * pivot. ChangeValue calls Start first, so a value set before Unity runs Start is still drawn. The
 * pool reflects whatever fields are set when Start first runs, and the Value setter and Update
 * both redraw through ChangeValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
internal sealed class MenuNumberSprite : NumberSprite
{
	/// <summary>
	/// Used only when atlasName is AtlasId.Non; otherwise the named atlas is looked up.
	/// </summary>
	[SerializeField]private UIAtlas atlas;
	[SerializeField][Popup(typeof(AtlasId))]private string atlasName = AtlasId.Non.ToString();
	/// <summary>
	/// Sprite name prefix: each digit uses texName plus the digit, separators use texName plus
	/// Comma or Colon, and the sign uses texName plus Plus.
	/// </summary>
	[SerializeField]internal string texName = string.Empty;
	/// <summary>
	/// When set, ChangeValue treats texName as a format string that receives the digit. Start still
	/// creates sprites named texName plus 0, and SetStartParam clears this flag.
	/// </summary>
	[SerializeField]private bool texNameFormatFlag;
	/// <summary>
	/// Update redraws whenever this differs from preValue, so changes made directly to the field
	/// also show.
	/// </summary>
	[SerializeField]private int value;
	/// <summary>
	/// Start raises values below 1 to 1. Only the lowest this many digits are drawn, so 12345 with
	/// 3 slots shows 345.
	/// </summary>
	[SerializeField]private int maxDispDigitNum = 1;
	/// <summary>
	/// Horizontal step between digits; commaIntervalW is the extra step each separator takes.
	/// </summary>
	[SerializeField]private float digitIntervalW = 20f;
	[SerializeField]private bool isUseComma;
	[SerializeField]private bool isUseTimeColon;
	[SerializeField]private float commaIntervalW = 10f;
	[SerializeField]private UIWidget.Pivot pivot = UIWidget.Pivot.Left;
	[SerializeField]private int depth;
	/// <summary>
	/// Shows every slot including leading zeros, so 45 in 4 slots appears as 0045.
	/// </summary>
	[SerializeField]private bool dispUpperZero;
	[SerializeField]private bool dispPlus;
	[SerializeField]private Color spriteColor = Color.white;

	/// <summary>
	/// Index 0 is the ones digit, index 1 the tens digit, and so on.
	/// </summary>
	List<UISprite> listSprite;
	List<UISprite> listCommaSprite;
	UISprite plusSprite;

	int maxDispCommaNum;
	int nowDispDigitNum;
	int nowDispCommaNum;
	int preValue;
	/// <summary>
	/// Digits per separator group: Start sets 3 for commas and 2 for time colons.
	/// </summary>
	int stepCommaNum = 3;

	/// <summary>
	/// dispWidth is the width at the full digit count, and currentDispWidth is the width of what is
	/// visible now; both include the plus sprite's width when dispPlus is set.
	/// </summary>
	float dispWidth;
	float currentDispWidth;

	/// <summary>
	/// Lets Start run its body only once, whether Unity or ChangeValue calls it.
	/// </summary>
	bool blStart;

	//------------------------------------------------------------
	internal override int Value { get { return value; } set { ChangeValue(value); } }
	internal List<UISprite> ListSprite { get { return listSprite; } }
	internal float DigitIntervalW { get { return digitIntervalW; } }
	internal int NowDispDigitNum { get { return nowDispDigitNum; } }
	internal Color SpriteColor 
	{
		get { return spriteColor; }
		// Redrawing the current value reapplies the color to the digit and plus sprites.
		set { spriteColor = value; ChangeValue(this.value); }
	}
	internal float DispWidth { get { return dispWidth; } }
	internal float CurrentDispWidth { get { return currentDispWidth; } }
	//============================================================
	// <summary>変数を設定 </summary>
	//============================================================
	internal void SetStartParam(UIAtlas atlas, string texName, int value, int maxDispDigitNum, float digitIntervalW, bool isUseComma, float commaIntervalW, UIWidget.Pivot pivot, int depth, bool dispUpperZero, bool dispPlus, Color spriteColor) {
		SetStartParam(atlas, texName, value, maxDispDigitNum, digitIntervalW, isUseComma, false, commaIntervalW, pivot, depth, dispUpperZero, dispPlus, spriteColor);
	}

	//============================================================
	// <summary>変数を設定 </summary>
	//============================================================
	internal void SetStartParam(UIAtlas atlas, string texName, int value, int maxDispDigitNum, float digitIntervalW, bool isUseComma, bool isUseTimeColon, float commaIntervalW, UIWidget.Pivot pivot, int depth, bool dispUpperZero, bool dispPlus, Color spriteColor){
		this.atlas = atlas;
		this.texName = texName;
		this.texNameFormatFlag = false;
		this.value = value;
		this.maxDispDigitNum = maxDispDigitNum;
		this.digitIntervalW = digitIntervalW;
		this.isUseComma = isUseComma;
		this.isUseTimeColon = isUseTimeColon;
		this.commaIntervalW = commaIntervalW;
		this.pivot = pivot;
		this.depth = depth;
		this.dispUpperZero = dispUpperZero;
		this.dispPlus = dispPlus;
		this.spriteColor = spriteColor;
	}

	//============================================================
	//============================================================
	// <summary>初期化</summary>
	//============================================================
	void Start()
	{
		if(blStart == true){ return; }

		// Removes any existing children before building the pool.
		MenuUtility.DestroyAllChild(gameObject);

		if (maxDispDigitNum < 1) {
			maxDispDigitNum = 1;
		}

		preValue = value;
		listSprite = new List<UISprite>();

		// Prefabでの設定が案の定機能しないのでコードに迂回して設定
		for (int loopInt = 0; loopInt < maxDispDigitNum; loopInt++)
		{
			UISprite sprite = null;
			
			if (atlasName != AtlasId.Non.ToString()) {
				AtlasId atlasId = PopupAttribute.GetEnumValue<AtlasId>(atlasName);
				sprite = MenuUtility.SpriteCreate(gameObject, atlasId, texName + "0", pivot);
			} else {
				sprite = MenuUtility.SpriteCreate(gameObject, atlas, texName + "0", pivot);
			}
			
			sprite.gameObject.name = string.Format("number{0:00}", loopInt);
			listSprite.Add(sprite);
			
			sprite.depth = depth;
		}
		
		// カンマ用生成
		listCommaSprite = new List<UISprite>();
		maxDispCommaNum = 0;
		
		if (isUseComma || isUseTimeColon) 
		{
			string commaName;
			if (isUseComma) {
				stepCommaNum = 3;
				commaName = "Comma";
			} else {
				stepCommaNum = 2;
				commaName = "Colon";
			}
			
			// Separator count for a full row. With commas, 7 digits gives 7/3-1=1, plus 1 for the
			// remainder, so 2; 6 digits gives 1; 1 digit gives -1+1=0.
			maxDispCommaNum = maxDispDigitNum / stepCommaNum - 1;
			if (maxDispDigitNum % stepCommaNum > 0) { maxDispCommaNum++; }
			
			for (int loopInt = 0; loopInt < maxDispCommaNum; loopInt++)
			{
				UISprite sprite = null;
				
				if (atlasName != AtlasId.Non.ToString()) {
					AtlasId atlasId = PopupAttribute.GetEnumValue<AtlasId>(atlasName);
					sprite = MenuUtility.SpriteCreate(gameObject, atlasId, texName + commaName, pivot);
				} else {
					sprite = MenuUtility.SpriteCreate(gameObject, atlas, texName + commaName, pivot);
				}
				
				sprite.gameObject.name = string.Format("comma{0:00}", loopInt);
				listCommaSprite.Add(sprite);
				
				sprite.depth = depth;
				sprite.color = spriteColor;
			}
		}

		// プラス用生成
		if (dispPlus) 
		{
			if (atlasName != AtlasId.Non.ToString()) {
				AtlasId atlasId = PopupAttribute.GetEnumValue<AtlasId>(atlasName);
				plusSprite = MenuUtility.SpriteCreate(gameObject, atlasId, texName + "Plus", pivot);
			} else {
				plusSprite = MenuUtility.SpriteCreate(gameObject, atlas, texName + "Plus", pivot);
			}
			
			plusSprite.gameObject.name = "plus";
			
			plusSprite.depth = depth;
			plusSprite.color = spriteColor;
		}

		// 最大文字数から幅を求める
		dispWidth = maxDispDigitNum * digitIntervalW + maxDispCommaNum * commaIntervalW;
		if (dispPlus) { dispWidth += plusSprite.width; }
		currentDispWidth = dispWidth;
						  
		// 初期化前に値を設定した時の為にここで表示更新
		blStart = true;
		ChangeValue(value);
	}

	//============================================================
	//============================================================
	// <summary>表示を更新</summary>
	//============================================================
	void Update(){
		if (value != preValue) {
			ChangeValue(value);
		}
	}

	//============================================================
	// <summary>表示を更新</summary>
	// <param name="value">値</param>
	//============================================================
	void ChangeValue(int value) {

		// Builds the sprites first if Unity has not yet run Start.
		Start();

		this.value = value;
		preValue = this.value;
		
		if (texName == null) { 
			texName = string.Empty;
		}
		
		// 数字テクスチャ入れ替え
		for (int loopInt = 0; loopInt < maxDispDigitNum; loopInt++)
		{
			UISprite sprite = listSprite[loopInt];
			// The parameter is consumed lowest digit first, so slot n gets the digit for 10 to the
			// power n; the field keeps the full value.
			int index = value % 10;
			
			if (texNameFormatFlag) {
				MenuUtility.ChangeSpriteTexture(sprite, string.Format(texName, index));
			} else {
				MenuUtility.ChangeSpriteTexture(sprite, texName + index);
			}
			
			sprite.color = spriteColor;
			
			value /= 10;
		}
		
		if (plusSprite != null) {
			plusSprite.color = spriteColor;
		}

		// 表示切り替え
		RenewActive();
		
		// 位置決め
		float startX = 0f;
		// Distance from the ones digit to the highest visible digit. Left pivots start there so
		// the leftmost digit ends at x 0, and center pivots start at half. Other pivots start at
		// 0, so the ones digit sits at x 0 and the number grows leftward.
		float dispMaxWidth = (nowDispDigitNum - 1) * digitIntervalW + nowDispCommaNum * commaIntervalW;
		
		if (pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.TopLeft) {
			startX = dispMaxWidth;
		} else if (pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.Top) {
			startX = dispMaxWidth / 2;
		}

		int nowCommaCount = 0;
		
		for (int loopInt = 0; loopInt < nowDispDigitNum; loopInt++)
		{
			if (nowCommaCount < nowDispCommaNum)
			{
				// A separator goes before every stepCommaNum-th digit counting from the ones
				// digit, for commas between hundreds and thousands.
				if ((loopInt) > 0 && (loopInt) % stepCommaNum == 0) 
				{
					float posX = startX;
					if (pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.TopLeft){
						// Example with left pivot, digit step 20, comma step 10 and value 1234.
						// The span is 3*20+10=70, so 4 sits at 70, 3 at 50, 2 at 30, the comma at
						// 10+20-10=20 and 1 at 0.
						posX = startX + digitIntervalW - commaIntervalW;
					} else if (pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.Top){
						posX = startX + digitIntervalW - commaIntervalW/2;
					} else {
						posX = startX;
					}
					MenuUtility.SetLocalPositionX(listCommaSprite[nowCommaCount].gameObject, posX);
					nowCommaCount++;
					startX -= commaIntervalW;
				}
			}
			
			MenuUtility.SetLocalPositionX(listSprite[loopInt].gameObject, startX);
			
			startX -= digitIntervalW;
		}
		
		if (plusSprite != null) {
			// The plus sign takes the next digit step to the left of the highest visible digit.
			MenuUtility.SetLocalPositionX(plusSprite.gameObject, startX);
		}

	}

	//============================================================
	// <summary>表示・非表示を切り替える</summary>
	//============================================================
	private void RenewActive(){
		
		nowDispDigitNum = 0;
		nowDispCommaNum = 0;
		
		int runningValue = value;
		for (int loopInt = 0; loopInt < maxDispDigitNum; loopInt++)
		{
			UISprite sprite = listSprite[loopInt];
			bool isActive = dispUpperZero;
			if (isActive == false) {
				// Leading zeros are hidden: a slot shows if it is the ones digit or the remaining
				// higher part is nonzero. So 45 in 5 slots shows two digits, and 0 shows one.
				isActive = (loopInt == 0 || runningValue > 0);
			}

			sprite.gameObject.SetActive(isActive);

			if (isActive == true) nowDispDigitNum++;

			runningValue /= 10;
		}

		if (isUseComma || isUseTimeColon) {
			// Same separator formula as in Start, but applied to the visible digits and capped at
			// the pool size.
			nowDispCommaNum = nowDispDigitNum / stepCommaNum - 1;
			if (nowDispDigitNum % stepCommaNum > 0) { nowDispCommaNum++; }
			if (nowDispCommaNum > maxDispCommaNum) { nowDispCommaNum = maxDispCommaNum; }
		}

		for (int loopInt = 0; loopInt < maxDispCommaNum; loopInt++)
		{
			UISprite sprite = listCommaSprite[loopInt];
			if (loopInt < nowDispCommaNum) {
				sprite.gameObject.SetActive(true);
			} else {
				sprite.gameObject.SetActive(false);
			}
		}

		if (plusSprite != null) {
			plusSprite.gameObject.SetActive(dispPlus);
		}

		// For example, four digits with one comma at steps 20 and 10 give 90, plus the plus
		// sprite's width when dispPlus is set.
		currentDispWidth = nowDispDigitNum * digitIntervalW + nowDispCommaNum * commaIntervalW;
		if (dispPlus) { currentDispWidth += plusSprite.width; }

	}

}
