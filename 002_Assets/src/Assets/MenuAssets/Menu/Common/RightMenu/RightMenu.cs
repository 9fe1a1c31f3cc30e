/*
 * Builds and drives a scrollable column of menu buttons plus Go and Back buttons. Init clones one
 * button per ButtonData from a template, parks the clones under an inactive stage object and sets
 * the Go, Back and base sprites from the atlas. ReqDisp moves the buttons whose groupId matches
 * the current group into the draggable panel, lays them out by their y values, works out whether
 * the column needs scrolling and starts every show or hide tween. ReqDispSubMenu moves another
 * group into a separate panel anchored on a parent button, and Update keeps that panel, the
 * particle size and the scroll arrows in step every frame. Clicks are forwarded to targetObject
 * through SendMessage, so the order is Create, then Init, then Change and ReqDisp.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
internal sealed class RightMenu : MonoBehaviour
{
	[SerializeField]
	private UIAtlas atlasCommon;
	/// <summary>
	/// Template cloned once for each ButtonData entry in ButtonData.Init.
	/// </summary>
	[SerializeField]
	private GameObject buttonCloneSource;
	/// <summary>
	/// Holds the buttons of the main group on display; ReqDisp resets its position and clip range
	/// each time it shows the menu.
	/// </summary>
	[SerializeField]
	private UIDraggablePanel draggablePanel;
	/// <summary>
	/// Receives the buttons of the sub-menu group; Update keeps it on top of the parent button.
	/// </summary>
	[SerializeField]
	private UIPanel panelSubMenu;
	/// <summary>
	/// Active only while a sub-menu group is being shown.
	/// </summary>
	[SerializeField]
	private UISprite spriteSubMenuMask;
	/// <summary>
	/// Parking parent for buttons not on display and for both particle effects while detached; it
	/// is kept inactive so everything under it stays hidden.
	/// </summary>
	[SerializeField]
	private GameObject groupButtonBackStage;
	/// <summary>
	/// Set to null by Init when the atlas has no "IconGo" sprite; every later use checks for null.
	/// </summary>
	[SerializeField]
	private MenuTween tweenButtonGo;
	[SerializeField]
	private UISprite spriteButtonGo;
	/// <summary>
	/// Set to null by Init when the atlas has no "IconBaseU" sprite.
	/// </summary>
	[SerializeField]
	private MenuTween tweenButtonBaseU;
	[SerializeField]
	private UISprite spriteButtonBaseU;
	[SerializeField]
	private MenuTween menuTweenBack;
	[SerializeField]
	internal UISprite spriteButtonBack;
	[SerializeField]
	private UISprite spriteButtonBaseD;
	[SerializeField]
	private GameObject groupArrowUp;
	[SerializeField]
	private GameObject groupArrowDown;
	[SerializeField]
	private UISprite spriteArrowUp;
	[SerializeField]
	private UISprite spriteArrowDown;
	/// <summary>
	/// Played in reverse on show when the Go button is shown too.
	/// </summary>
	[SerializeField]
	private TweenAlpha tweenAlphaShadowUp;
	[SerializeField]
	private TweenAlpha tweenAlphaShadowDown;

	// 参照
	private GameObject		targetObject;
	private UIAtlas			atlas;
	private ParticleSystem		particleSelectEffect;
	private ParticleSystem		particleButtonGoEffect;

	/// <summary>
	/// Entries of every group, as passed to Init; each entry owns its cloned RightMenuButton.
	/// </summary>
	private ButtonData[]		buttonData;

	/// <summary>
	/// Main group on display; starts at 0, is set by Change and is read by ReqDisp.
	/// </summary>
	private int			groupId;
	/// <summary>
	/// Button of the parent entry of the open sub-menu; Update follows it while subGroupId is 0 or
	/// more.
	/// </summary>
	private RightMenuButton		buttonSubMenuParent;
	/// <summary>
	/// Number of current-group buttons placed by the last ReqDisp; sets the scroll range of the
	/// arrows in Update.
	/// </summary>
	private int			dispMainButtonNum;
	private BackType		backType;
	private bool			isDisp;
	private bool 			isDispGoBase;
	private bool 			isDispGoButton;
	private bool			isDispBackButtonBase;

	/// <summary>
	/// Height of the visible drag region worked out by the last ReqDisp that showed buttons.
	/// </summary>
	private float			clipH;

	/// <summary>
	/// Entry whose button currently carries the select particle, or null.
	/// </summary>
	private ButtonData		effectButtonData;

	internal static readonly string	PREFAB_NAME				= "Menu/Common/RightMenu/RightMenu";
	internal static readonly float		ButtonW					= 144f;
	internal static readonly float		ButtonH					= 144f;
	internal static readonly float		CellH					= ButtonH;
	internal static readonly float		Top					= 0f;
	/// <summary>
	/// Equals -(144 * 2.8) = -403.2, the lowest bottom edge allowed before the column must scroll,
	/// before screen height is added.
	/// </summary>
	internal static readonly float		ClipDefaultMaxY				= -(CellH * 2.8f);
	private bool			forceDispFlag;
	/// <summary>
	/// Suffix appended to the Back and bottom base sprite names; set by ChangeTexture.
	/// </summary>
	private string			baseNameAddKey = "";
	private float			effectSizeRate = 0.9f;
	internal UISprite SpriteButtonGo { get { return spriteButtonGo; } }
	internal UISprite SpriteButtonBack { get { return spriteButtonBack; } }

	private MenuSimpleDialog	dialogConfirmReturnHome;

	/// <summary>
	/// -1 while no sub-menu is open.
	/// </summary>
	private int			subGroupId = -1;

	// メインメニューがドラッグ画面内に収まるか
	bool isMainMenuFits = true;

	//================================================================================
	// 公開関数
	//================================================================================
	internal bool IsDisp() { return(isDisp); }
	internal bool IsDispGoBase() { return(isDispGoBase); }
	internal bool IsDispGoButton() { return(isDispGoButton); }
	internal int GetGroupId() { return(groupId); }
	internal int GetSubGroupId() { return(subGroupId); }
	internal BackType GetBackType() { return(backType); }
	internal UIDraggablePanel GetDraggablePanel() { return(draggablePanel); }
	//================================================================================
	// Monobehaviour関数
	//================================================================================
	private void Awake()
	{
		string	effectFileName = "System/Effect/shop_serect00";
		effectSizeRate = 0.9f;
		// Both effects start under the hidden stage and only become visible once reparented onto a
		// button.
		particleSelectEffect	 = MenuUtility.CreateFromPrefab<ParticleSystem>(groupButtonBackStage, effectFileName);

		string	effectFileName2 = "System/Effect/touch_select08";
		particleButtonGoEffect	= MenuUtility.CreateFromPrefab<ParticleSystem>(groupButtonBackStage, effectFileName2);

		groupButtonBackStage.SetActive(false);
		spriteSubMenuMask.gameObject.SetActive(false);
	}

	//
	internal static RightMenu Create(GameObject parent)
	{
		// Loads the prefab under parent; the serialized references above come from that prefab.
		return(MenuUtility.CreateFromPrefab<RightMenu>(parent, RightMenu.PREFAB_NAME));
	}

	//
	internal void Init(GameObject targetObject, ButtonData[] buttonData)
	{
		Init(targetObject, buttonData, null);
	}

	//
	internal void Init(GameObject targetObject, ButtonData[] buttonData, UIAtlas atlas)
	{
		Init(targetObject, buttonData, atlas, false);
	}

	//
	internal void Init(GameObject targetObject, ButtonData[] buttonData, UIAtlas atlas, bool forceDispFlag)
	{
		// Must be set before the loop below, because ButtonData.Init calls FindButton on this
		// array to resolve parents.
		this.buttonData = buttonData;
		if(atlas == null)
		{
			// Without an atlas argument the atlas of the current menu content is used.
			atlas = MenuUtility.GetNowMenuContent().atlas;
		}
		this.atlas = atlas;
		this.targetObject = targetObject;
		this.forceDispFlag = forceDispFlag;

		// ボタン生成
		foreach(ButtonData data in buttonData)
		{
			// Each entry gets a fresh clone, and an entry with parentGroupId 0 or more looks up
			// its parent entry by name.
			RightMenuButton button = data.Init(this, buttonCloneSource, targetObject, atlas);
			// New buttons wait on the hidden stage until ReqDisp or ReqDispSubMenu moves them.
			Utility.SetParent(groupButtonBackStage, button.gameObject);
		}

		// バックボタンの台座の変更
		if((atlas != null) && (atlas.GetSprite("IconBaseU") != null))
		{
			MenuUtility.ChangeSpriteAtlas(spriteButtonBaseU, atlas, "IconBaseU");
		}
		else
		{
			// Hidden and its tween dropped, so ReqDisp and the IsDisp*EndAll checks skip this
			// base.
			spriteButtonBaseU.gameObject.SetActive(false);
			tweenButtonBaseU = null;
		}

		// GOボタンの変更
		if((atlas != null) && (atlas.GetSprite("IconGo") != null))
		{
			MenuUtility.ChangeSpriteAtlas(spriteButtonGo, atlas, "IconGo");
		}
		else
		{
			spriteButtonGo.gameObject.SetActive(false);
			tweenButtonGo.gameObject.SetActive(false);
			tweenButtonGo = null;
		}

		//
		ChangeBackType(backType);

		//
		groupButtonBackStage.SetActive(false);
		spriteSubMenuMask.gameObject.SetActive(false);
	}

	//
	private void Update()
	{
		float deltaTime = Time.deltaTime;

		// スケール
		if(particleSelectEffect != null)
		{
			MenuContentBase content = MenuUtility.GetNowMenuContent();
			if((content != null) && (content.uiRootEx != null))
			{
				// Example: with ResolutionCorrespondenceRate 2 the size is 1/2 * 0.9 = 0.45; it is
				// only pushed when it differs from startSize.
				float effectSize = 1f / content.uiRootEx.ResolutionCorrespondenceRate * effectSizeRate;
				if(effectSize != particleSelectEffect.startSize)
				{
					MenuUtility.SetParticleSystemStartSize(particleSelectEffect.gameObject, effectSize);
				}
			}
		}

		// サブメニューの座標を補正する
		if(subGroupId >= 0)
		{
			// The parent button sits inside the draggable panel, so its position is summed with
			// the panel's; the sub-menu then follows the list while it is dragged.
			MenuUtility.SetLocalPositionXY(panelSubMenu.gameObject,
				draggablePanel.transform.localPosition.x + buttonSubMenuParent.transform.localPosition.x,
				draggablePanel.transform.localPosition.y + buttonSubMenuParent.transform.localPosition.y);
		}

		// Arrows can only fade in while the menu is shown, has buttons and does not fit its drag
		// range.
		bool  isActive = (this.isDisp) && (dispMainButtonNum > 0) && !isMainMenuFits;
		float panelPosY = draggablePanel.transform.localPosition.y;
		// A quarter cell, 36 units, that the list must be dragged past before an arrow appears.
		float margin = CellH / 4f;

		// スクロール矢印のフェード
		float minY = -CellH / 2f;
		float moveRateUp;
		if(isActive && (panelPosY > minY + margin))
		{
			// Alpha moves 5 per second, a full fade in 0.2 seconds, clamped to 0..1 below.
			moveRateUp = deltaTime * 5;
		}
		else
		{
			moveRateUp = -deltaTime * 5;
		}
		spriteArrowUp.alpha = Mathf.Clamp01(spriteArrowUp.alpha + moveRateUp);

		// Example: 5 buttons and clipH 400 give -72 + 720 - 400 = 248, so the down arrow shows
		// while the panel is below 212.
		float maxY = minY + (CellH * dispMainButtonNum) - clipH;
		float moveRateDown;
		if(isActive && (panelPosY < maxY - margin))
		{
			moveRateDown = deltaTime * 5;
		}
		else
		{
			moveRateDown = -deltaTime * 5;
		}
		spriteArrowDown.alpha = Mathf.Clamp01(spriteArrowDown.alpha + moveRateDown);
	}

	//================================================================================
	// 外部制御用関数
	//================================================================================
	//
	internal void ReqDispIn(bool blIn, bool blDispGo)
	{
		// Always shows; blIn is passed on as the Go base flag and blDispGo as the Go button flag.
		ReqDisp(true, blIn, blDispGo);
	}

	//
	internal void ReqDispIn()
	{
		ReqDisp(true);
	}

	//
	internal void ReqDispOut()
	{
		ReqDisp(false, true, true);
	}

	//
	internal void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, true, true);
	}

	//
	internal void ReqDisp(bool blIn, bool isDispGoBase, bool isDispGoButton)
	{
		ReqDisp(blIn, isDispGoBase, isDispGoButton, true);
	}


	//
	internal void ReqDisp(bool blIn, bool isDispGoBase, bool isDispGoButton, bool isDispBackButtonBase)
	{
		// A request in the current direction is ignored, flags included; to show another group
		// after Change the menu must be hidden first.
		if(blIn == this.isDisp)
		{
			return;
		}
		this.isDisp = blIn;
		this.isDispGoBase = isDispGoBase;
		this.isDispGoButton = isDispGoButton;
		this.isDispBackButtonBase = isDispBackButtonBase;

		//
		if(blIn)
		{
			Transform parentTransform = draggablePanel.transform;
			for(int i = 0, count = parentTransform.childCount; i < count; i++)
			{
				// Every child of the panel, including buttons of an earlier group, goes back to
				// the stage; GetChild(0) is used because each move shortens the child list and
				// count was fixed beforehand.
				Utility.SetParent(groupButtonBackStage, parentTransform.GetChild(0).gameObject);
			}
		}
		dispMainButtonNum = 0;
		// On hide these stay reset, which turns off the drag limits and clipping below.
		isMainMenuFits = true;

		//
		if(buttonData != null)
		{
			// Added to both ends of the clip height so the soft edge falls outside the buttons.
			float maskingSoftness = draggablePanel.panel.clipSoftness.y;

			float cellYMax = float.MinValue;
			float cellYMin = float.MaxValue;

			for(int i = 0 ; i < buttonData.Length; i++)
			{
				ButtonData data = buttonData[i];
				if(data.groupId != groupId)
				{
					continue;
				}

				RightMenuButton button = data.rightMenuButton;
				// Buttons move into the panel on hide as well, so their out tween plays in place.
				Utility.SetParent(draggablePanel.gameObject, button.gameObject);
				MenuUtility.SetLocalPositionXY(button.gameObject, 0f, data.y);
				if(data.y > cellYMax)
				{
					cellYMax = data.y;
				}
				if(data.y < cellYMin)
				{
					cellYMin = data.y;
				}

				// 表示登録
				button.ReqDisp(blIn, forceDispFlag);
				dispMainButtonNum++;
			}
			if(dispMainButtonNum <= 0)
			{
				// With no buttons in the group the extremes fall back to 0 instead of staying at
				// the sentinels.
				cellYMax = 0f;
				cellYMin = 0f;
			}

			//
			if(blIn && (dispMainButtonNum > 0))
			{
				// 表示座標の調整
				// 画面に対して一番上となるように補正を加える
				float topCellY = cellYMax + (CellH/2f);
				float bottomCellY = cellYMin - (CellH/2f);
				float allowClipRange = 0;

				if(MenuUtility.GetNowMenuContent() != null)
				{
					// The limit is lowered by the screen adjust height, so taller screens fit more
					// buttons.
					allowClipRange = RightMenu.ClipDefaultMaxY - MenuUtility.GetScreenAdjustHeight();
				}
				else
				{

					// UIRootExを探して
					UIRootEx uiRootEx = SingletonMonoBehaviour<ContentManager>.Instance.gameObject.GetComponentInChildren<UIRootEx>();
					// サイズを探して
					float userdefinedScreenHeight = Screen.height;
						
					if ( uiRootEx != null )
					{
						userdefinedScreenHeight = Mathf.Ceil( uiRootEx.ScerrnHeight );
					}

					// Without menu content the extra height over the base screen height lowers the
					// limit; Max keeps shorter screens from raising it.
					allowClipRange = RightMenu.ClipDefaultMaxY - (Mathf.Max(GlobalDefinition.BaseScreenHeight, userdefinedScreenHeight) - GlobalDefinition.BaseScreenHeight);

				}

				// In the example -504 is below -403.2, so the bottom is clamped and scrolling is
				// turned on.
				if(bottomCellY < allowClipRange)
				{
					// ドラッグ範囲に収まっていない
					bottomCellY = allowClipRange;
					isMainMenuFits = false;
				}

				// 位置補正
				float basePosY = -(CellH/2f);
				// Every show puts the panel back at (-72, -72), resetting any earlier scroll.
				MenuUtility.SetLocalPositionXY(draggablePanel.gameObject, -(ButtonW/2f), basePosY);

				// ドラッグ範囲設定
				clipH = topCellY - bottomCellY;

				float centerPosY = ( (topCellY + bottomCellY) / 2f );
				// Clip width is 144 * 1.3 = 187.2, centred on x = 0.
				draggablePanel.panel.clipRange = new Vector4(0f, centerPosY, ButtonW * 1.3f, clipH + (maskingSoftness * 2f));

				// 矢印の座標補正
				MenuUtility.SetLocalPositionY(groupArrowUp, cellYMax);
				// Sits one clip height plus a sixth of a cell below the up arrow.
				float arrowDownPosY = cellYMax - (clipH + (CellH / 6f));
				MenuUtility.SetLocalPositionY(groupArrowDown, arrowDownPosY);
			}
		}

		// ドラッグ範囲に収まらない場合のみドラッグ制限を有効にする
		if(buttonData != null)
		{
			foreach(ButtonData data in buttonData)
			{
				if(data.groupId != groupId)
				{
					continue;
				}

				var dc = data.rightMenuButton.gameObject.GetComponent<UIDragPanelContentsLimit>();
				if(dc != null)
				{
					// Drag limits are only enabled when the column is longer than its drag range.
					dc.enabled = !isMainMenuFits;
				}
			}
		}

		// クリッピング
		if(isMainMenuFits)
		{
			draggablePanel.panel.clipping = UIDrawCall.Clipping.None;
		}
		else
		{
			draggablePanel.panel.clipping = UIDrawCall.Clipping.SoftClip;
		}

		// メニューTween
		bool dispGoButton = this.isDispGoButton && (tweenButtonGo != null);

		if(this.isDispGoBase && (tweenButtonBaseU != null))
		{
			tweenButtonBaseU.ReqDisp(blIn, 0f, forceDispFlag);
		}
		if(dispGoButton)
		{
			tweenButtonGo.ReqDisp(blIn, 0f, forceDispFlag);
		}

		bool dispBackButton = this.isDispBackButtonBase && (menuTweenBack != null);
		if(dispBackButton)
		{
			menuTweenBack.ReqDisp(blIn, 0f, forceDispFlag);
		}

		bool inAlpha = blIn;
		if(blIn)
		{
			if(dispGoButton)
			{
				inAlpha = false;
			}
		}
		tweenAlphaShadowUp.Play(inAlpha);
		tweenAlphaShadowDown.Play(blIn);

		// Keeps the stage hidden whatever was moved back onto it.
		groupButtonBackStage.SetActive(false);
	}

	//
	internal void Change(int groupId)
	{
		// Takes effect on the next ReqDisp that changes direction.
		this.groupId = groupId;
		groupButtonBackStage.SetActive(false);
	}

	//
	internal void ReqDispSubMenuIn(int groupId)
	{
		ReqDispSubMenu(true, groupId);
	}

	//
	internal void ReqDispSubMenuOut()
	{
		// Hides the group opened last; subGroupId is reset to -1 inside.
		ReqDispSubMenu(false, subGroupId);
	}

	//
	internal void ReqDispSubMenu(bool blIn, int groupId)
	{
		bool existInGroup = false;
		// Left null when no entry of the group is found, which also stops Update from following.
		buttonSubMenuParent = null;
		if(buttonData != null)
		{
			if(blIn)
			{
				subGroupId = groupId;
			}
			else
			{
				subGroupId = -1;
			}

			bool checked_ = false;
			for(int i = 0 ; i < buttonData.Length; i++)
			{
				ButtonData data = buttonData[i];

				if(data.groupId != groupId)
				{
					continue;
				}

				if(checked_ == false)
				{
					// The first matching entry gives the anchor; it needs a resolved parent, so
					// sub-menu entries must be built with a parent name and group that exist.
					buttonSubMenuParent = data.parent.rightMenuButton;
					MenuUtility.SetLocalPositionXY(panelSubMenu.gameObject, draggablePanel.transform.localPosition.x + buttonSubMenuParent.transform.localPosition.x, draggablePanel.transform.localPosition.y + buttonSubMenuParent.transform.localPosition.y);

					checked_ = true;
				}

				RightMenuButton button = data.rightMenuButton;
				Utility.SetParent(panelSubMenu.gameObject, button.gameObject);

				MenuTween tween = button.menuTween;
				// Each button rests at (x, y) and tweens from and to an offset of (-x, -y), the
				// panel origin where the parent button sits.
				tween.DispPos = new Vector3(data.x, data.y, data.rightMenuButton.transform.localPosition.z);
				Vector2 pos = new Vector2(-data.x, -data.y);
				tween.InCustom = pos;
				tween.OutCustom = pos;

				tween.ReqDisp(blIn);
				if(blIn)
				{
					existInGroup = true;
				}
			}
		}

		groupButtonBackStage.SetActive(false);
		// The mask is only shown when at least one entry was shown in.
		spriteSubMenuMask.gameObject.SetActive(existInGroup);
	}

	//
	internal bool IsDispInEndAll()
	{
		// ボタン
		bool ret = true;
		if(buttonData != null)
		{
			// Checks entries of every group, not just the group on display.
			foreach(ButtonData data in buttonData)
			{
				if(data.rightMenuButton.menuTween.GetStatus == MenuTween.Status.In)
				{
					ret = false;
					break;
				}
			}
		}

		// ボタン系
		if(ret)
		{
			// Returns false if any button, Back, Go or base tween still reports Status.In.
			if(	((menuTweenBack != null) && (menuTweenBack.GetStatus == MenuTween.Status.In)) ||
				((tweenButtonGo != null) && (tweenButtonGo.GetStatus == MenuTween.Status.In)) ||
				((tweenButtonBaseU != null) && (tweenButtonBaseU.GetStatus == MenuTween.Status.In)) )
			{
				ret = false;
			}
		}

		return(ret);
	}

	//
	internal bool IsDispOutEndAll()
	{
		// ボタン
		bool ret = true;
		if(buttonData != null)
		{
			foreach(ButtonData data in buttonData)
			{
				if(data.rightMenuButton.menuTween.GetStatus == MenuTween.Status.Out)
				{
					ret = false;
					break;
				}
			}
		}

		// ボタン系
		if(ret)
		{
			// Returns false if any tween still reports Status.Out, using the same order of checks.
			if(	((menuTweenBack != null) && (menuTweenBack.GetStatus == MenuTween.Status.Out)) ||
				((tweenButtonGo != null) && (tweenButtonGo.GetStatus == MenuTween.Status.Out)) ||
				((tweenButtonBaseU != null) && (tweenButtonBaseU.GetStatus == MenuTween.Status.Out)) )
			{
				ret = false;
			}
		}

		return(ret);
	}

	//
	internal ButtonData FindButton(string name, int groupId = 0)
	{
		ButtonData findButton = null;
		foreach(ButtonData button in buttonData)
		{
			if(button.groupId == groupId)
			{
				// The first entry of the group whose name compares equal wins; string.CompareTo
				// compares culture-sensitively.
				if(button.baseName.CompareTo(name) == 0)
				{
					findButton = button;
					break;
				}
			}
		}
		return(findButton);
	}

	//
	internal void ChangeTexture(string baseNameAddKey)
	{
		// Stored before ChangeBackType so the Back sprites are looked up with the new suffix.
		this.baseNameAddKey = baseNameAddKey;
		if(buttonData != null)
		{
			for(int i = 0 ; i < buttonData.Length; i++)
			{
				ButtonData data = buttonData[i];

				// Every entry in every group gets the new key.
				data.rightMenuButton.ChangeTexture(baseNameAddKey);
			}
		}
		ChangeBackType(backType);
	}

	//
	internal void ChangeBackType(BackType backType)
	{
		this.backType = backType;

		string spriteName;

		// Home and Home_NoDialog both use the home icon; only Prev switches to "IconBack".
		spriteName = "IconBackHome";
		if(backType == BackType.Prev)
		{
			spriteName = "IconBack";
		}
		// Example: Prev with suffix "_b" looks up "IconBack_b".
		spriteName = spriteName + baseNameAddKey;

		if((atlas != null) && (atlas.GetSprite(spriteName) != null))
		{
			MenuUtility.ChangeSpriteAtlas(spriteButtonBack, atlas, spriteName);
		}
		else
		{
			// A missing sprite hides the Back button; nothing here shows it again.
			spriteButtonBack.gameObject.SetActive(false);
		}

		spriteName = "IconBaseD" + baseNameAddKey;
		if((atlas != null) && (atlas.GetSprite(spriteName) != null))
		{
			MenuUtility.ChangeSpriteAtlas(spriteButtonBaseD, atlas, spriteName);
		}
		else
		{
			spriteButtonBaseD.gameObject.SetActive(false);
		}
	}

	//
	internal void SetNoticeNum(string name, int groupId, int noticeNum)
	{
		if(buttonData == null)
		{
			return;
		}

		for(int i = 0 ; i < buttonData.Length; i++)
		{
			ButtonData data = buttonData[i];
			if(groupId == data.groupId)
			{
				if(name.CompareTo(data.baseName) == 0)
				{
					// Only the first matching entry is updated.
					data.rightMenuButton.SetNoticeNum(noticeNum);
					break;
				}
			}
		}
	}

	//	
	internal void SetEnableNewIcon(string name, int groupId, bool isEnable)
	{
		if(buttonData == null)
		{
			return;
		}
		
		for(int i = 0 ; i < buttonData.Length; i++)
		{
			ButtonData data = buttonData[i];
			if(groupId == data.groupId)
			{
				if(name.CompareTo(data.baseName) == 0)
				{
					data.rightMenuButton.SetEnableNewIcon(isEnable);
					break;
				}
			}
		}
	}
	
	//	
	internal void SetEnableSaleIcon(string name, int groupId, bool isEnable)
	{
		if(buttonData == null)
		{
			return;
		}
		
		for(int i = 0 ; i < buttonData.Length; i++)
		{
			ButtonData data = buttonData[i];
			if(groupId == data.groupId)
			{
				if(name.CompareTo(data.baseName) == 0)
				{
					data.rightMenuButton.SetEnableSaleIcon(isEnable);
					break;
				}
			}
		}
	}


	//
	internal void SetSelectEffect(string name, int groupId, bool sw)
	{
		if(buttonData == null)
		{
			return;
		}

		for(int i = 0 ; i < buttonData.Length; i++)
		{
			ButtonData data = buttonData[i];
			if(groupId == data.groupId)
			{
				if(name.CompareTo(data.baseName) == 0)
				{
					if(sw)
					{
						// Switching off clears the effect wherever it is, not only on this button.
						SetSelectEffect(data);
					}
					else
					{
						ClearSelectEffect();
					}
					break;
				}
			}
		}
	}

	internal void SetSelectEffect(string name, int groupId, bool withSound, bool sw = true)
	{
		SetSelectEffect(name, groupId, sw);
		// The sound plays whenever sw is on, even when no entry matched the name.
		if(withSound && sw)
		{
			SoundUtility.PlaySE("MENU_SYSTEM_OK");
		}
	}

	//
	internal ButtonData GetSelectEffect()
	{
		return(effectButtonData);
	}

	//
	internal void SetSelectEffect(ButtonData button)
	{
		if(button != null)
		{
			// Reparenting only when the effect moves, so selecting the same button again does not
			// restart it.
			if(particleSelectEffect.transform.parent != button.rightMenuButton.transform)
			{
				Utility.SetParent(button.rightMenuButton.gameObject, particleSelectEffect.gameObject);
				particleSelectEffect.Stop(true);
				// Clearing before Play restarts the effect with no leftover particles.
				particleSelectEffect.Clear(true);
				particleSelectEffect.Play(true);

				effectButtonData = button;
			}
		}
		else
		{
			ClearSelectEffect();
		}
	}

	//
	internal void ClearSelectEffect()
	{
		if(buttonData == null)
		{
			// Does nothing before Init has supplied button data.
			return;
		}

		// Back onto the hidden stage, so the effect disappears with it.
		Utility.SetParent(groupButtonBackStage, particleSelectEffect.gameObject);
		particleSelectEffect.Stop(true);

		effectButtonData = null;
	}

	//
	internal void SetButtonGoEffect(bool enable)
	{
		if(enable)
		{
			// As with the select effect, the Go effect restarts only when it moves onto the Go
			// sprite.
			if(particleButtonGoEffect.transform.parent != spriteButtonGo.transform)
			{
				Utility.SetParent(spriteButtonGo.gameObject, particleButtonGoEffect.gameObject);
				particleButtonGoEffect.Stop(true);
				particleButtonGoEffect.Clear(true);
				particleButtonGoEffect.Play(true);
			}
		}
		else
		{
			Utility.SetParent(groupButtonBackStage, particleButtonGoEffect.gameObject);
			particleButtonGoEffect.Stop(true);
		}
	}


	//
	internal void ButtonGoEnable()
	{
		MenuUtility.ButtonSpriteEnable(spriteButtonGo, true);
	}
	
	//	
	internal void ButtonGoDisable()
	{
		MenuUtility.ButtonSpriteEnable(spriteButtonGo, false);
	}
	
	//	
	internal void ButtonBackEnable()
	{
		MenuUtility.ButtonSpriteEnable(spriteButtonBack, true);
	}
	
	//	
	internal void ButtonBackDisable()
	{
		MenuUtility.ButtonSpriteEnable(spriteButtonBack, false);
	}
	
	//	
	internal void ButtonDisable(string name, int groupId = 0)
	{
		if(buttonData == null)
		{
			return;
		}
		
		// Does nothing if no entry of the group has this name.
		ButtonData data = FindButton(name, groupId);
		if(data != null)
		{
			data.rightMenuButton.Disable();
		}
	}
	
	//	
	internal void ButtonHalfEnable(string name, int groupId)
	{
		if(buttonData == null)
		{
			return;
		}
		
		ButtonData data = FindButton(name, groupId);
		if(data != null)
		{
			data.rightMenuButton.HalfEnable();
		}
	}
	
	//	
	internal void ButtonEnable(string name, int groupId)
	{
		if(buttonData == null)
		{
			return;
		}
		
		ButtonData data = FindButton(name, groupId);
		if(data != null)
		{
			data.rightMenuButton.Enable();
		}
	}
	//================================================================================
	// イベント
	//================================================================================
	//
	internal IEnumerator OnClickBack()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Ignored while the current content has control turned off.
		if(menuContent != null && !menuContent.IsControl())
		{
			_Log.W("RightMenu.OnClickBack() skip1");
			yield break;
		}
		// Ignored while the confirmation dialog is open, so repeated taps do not stack dialogs.
		if(dialogConfirmReturnHome != null)
		{
			_Log.W("RightMenu.OnClickBack() skip2");
			yield break;
		}

		if(targetObject != null)
		{
			targetObject.SendMessage("OnRightMenuButtonBackStart", this,SendMessageOptions.DontRequireReceiver);
		}

		bool isBackHome = true;
		// Only a Home back from ItemSynthContent asks for confirmation; every other case goes
		// straight back.
		if((backType == BackType.Home) && ((menuContent as ItemSynthContent) != null))
		{
			if(menuContent != null)
			{
				// Control is turned off for the dialog's lifetime and handed back after it closes.
				menuContent.SetControl(false);
			}
			dialogConfirmReturnHome = MenuSimpleDialog.Create(
				MenuSimpleDialog.Type.BackHomeCancel,
				MenuUtility.GetText("C_MENU_COMMON_RETURN_HOME?"));
			yield return
			menuContent.StartCoroutine(
				MenuSimpleDialog.RunDisp(dialogConfirmReturnHome));
			// Only Button1 confirms going back; any other result cancels.
			isBackHome = (dialogConfirmReturnHome.result == MenuSimpleDialog.Result.Button1);
			MenuUtility.Destroy(dialogConfirmReturnHome.gameObject);
			dialogConfirmReturnHome = null;
			if(menuContent != null)
			{
				menuContent.RetControl();
			}
		}

		if(isBackHome)
		{
			if(targetObject != null)
			{
				// Sent without DontRequireReceiver, so Unity logs an error if targetObject has no
				// handler.
				targetObject.SendMessage("OnRightMenuButtonBack", this);
			}
		}

		if(targetObject != null)
		{
			// The end message is sent even after a cancel, pairing with the start message.
			targetObject.SendMessage("OnRightMenuButtonBackEnd", this,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//	
	internal IEnumerator OnClickGo()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		if(menuContent != null && !menuContent.IsControl())
		{
			yield break;
		}

		if( targetObject != null )
		{
			targetObject.SendMessage("OnRightMenuButtonGo", this);
		}

		yield break;
	}
	
	//
	internal IEnumerator OnClickSubMenuMask(SimpleOnClickCall obj)
	{
		// Forwards a tap on the sub-menu mask, under the same control check as the other clicks.
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		if(menuContent != null && !menuContent.IsControl())
		{
			yield break;
		}
		if(targetObject != null)
		{
			targetObject.SendMessage("OnRightMenuSubMenuMask", this);
		}

		yield break;
	}

	//================================================================================
	//
	//================================================================================
	internal static class PosIndex { internal const int Left = 0; }
	/// <summary>
	/// Same value as the subGroupId that marks no open sub-menu.
	/// </summary>
	internal static class GroupId { internal const int InvalidValue = -1; }

	/// <summary>
	/// Home and Home_NoDialog pick the same icon, but only Home can bring up the confirmation
	/// dialog in OnClickBack.
	/// </summary>
	internal enum BackType
	{
		Home,
		Home_NoDialog,
		Prev,
		Max,
		Default = Home,
	}

	//================================================================================
	//
	//================================================================================
	internal class ButtonData
	{
		/// <summary>
		/// Lookup key for FindButton and the Set* methods, unique only within a group.
		/// </summary>
		internal string	baseName;
		internal int groupId;
		internal float	delayIn;
		internal float	delayOut;
		/// <summary>
		/// Local y inside the main panel, or inside the sub panel for sub-menu entries.
		/// </summary>
		internal float	y;
		internal RightMenuButton rightMenuButton;
		
		internal string parentName = null;
		internal int parentGroupId = -1;
		/// <summary>
		/// Resolved in Init from parentName and parentGroupId; stays null for main menu entries.
		/// </summary>
		internal ButtonData parent = null;
		/// <summary>
		/// Only used by sub-menu entries.
		/// </summary>
		internal float x;

		/// <summary>
		/// Main menu entry: parentGroupId stays -1, so no parent is looked up.
		/// </summary>
		public ButtonData(string baseName, int groupId, float delayIn, float delayOut, float y)
		{
			this.baseName = baseName;
			this.groupId = groupId;
			this.delayIn = delayIn;
			this.delayOut = delayOut;
			this.y = y;
		}

		/// <summary>
		/// Sub-menu entry that is placed at (x, y) relative to its parent's button.
		/// </summary>
		public ButtonData(string baseName, int groupId, float delayIn, float delayOut, string parentName, int parentGroupId, float x, float y)
		{
			this.baseName = baseName;
			this.groupId = groupId;
			this.delayIn = delayIn;
			this.delayOut = delayOut;
			this.parentName = parentName;
			this.parentGroupId = parentGroupId;
			parent = null;
			this.x = x;
			this.y = y;
		}
		
		public RightMenuButton
		Init(RightMenu rightMenu, GameObject buttonCloneSource, GameObject targetObject, UIAtlas atlas)
		{
			if(rightMenuButton != null)
			{
				GameObject.Destroy(rightMenuButton);
			}

			// The clone is not parented here; RightMenu.Init moves it onto the stage.
			GameObject button = GameObject.Instantiate(buttonCloneSource) as GameObject;
			rightMenuButton = button.GetComponent<RightMenuButton>();
			rightMenuButton.Init(this, targetObject, atlas);

			if(rightMenu != null)
			{
				if(parentGroupId >= 0)
				{
					// Parent is looked up only with a RightMenu and a parent group of 0 or more;
					// it stays null if no match.
					parent = rightMenu.FindButton(parentName, parentGroupId);
				}
			}

			return(rightMenuButton);
		}
	}
}
