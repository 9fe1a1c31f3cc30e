/*
 * Runs the deck-editing screen as one long coroutine on top of the current menu content. Create
 * loads and instantiates the screen's prefab, and Run then loads three helper prefabs, builds the
 * right-hand menu, fetches the user's decks and opens the first sub-scene. Edit, Select and List
 * are child panels, and only the current one is active. RunChangeSubScene plays the out/in
 * animations between them, and switching to Max ends Run. Input is turned off with
 * SetControl(false) and given back with RetControl around each step, so those calls are kept in
 * pairs.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------
// デッキ編集用UI操作クラス.
//----------------------------------------
internal sealed class DeckMakeAdditionalContent : AdditionalContentAdapterForNGUI {
	/// <summary>
	/// Also used as the folder for the helper prefabs loaded in RunInitPrefab. Each asset is found
	/// as PREFAB_PATH + "/" + name, with ".prefab" added for the second path form.
	/// </summary>
	internal static readonly string PREFAB_PATH = "Menu/AdditionalContent/DeckMakeAdditionalContent";
	internal static readonly string FILE_NAME = "DeckMakeAdditionalContent";

	[SerializeField]
	internal UIAtlas atlas; // シーン上の.
	[SerializeField]
	internal UIPanel panelRoot; // シーン上の.
	[SerializeField]
	private DeckMakeAdditionalContentSubEdit subEdit; // シーン上の.
	[SerializeField]
	private DeckMakeAdditionalContentSubSelect subSelect; // シーン上の.
	[SerializeField]
	private DeckMakeAdditionalContentSubList subList; // シーン上の.
	[SerializeField]
	internal DeckMakeDialogFilter filter; // シーン上の.
	/// <summary>
	/// These three hold loaded prefab assets, not scene instances. RunInitPrefab sets them only
	/// when they are null, and EndPrefab clears them.
	/// </summary>
	internal GameObject prefabSelectCursor;
	internal GameObject prefabAbilityIcon;
	internal GameObject prefabRecordStyle;

	/// <summary>
	/// Assigned at the start of Run. SetControl and RetControl use it without a null check, so they
	/// must not run before Run has set it.
	/// </summary>
	private MenuContentBase menuContent;
	internal int CurrentDeckId { get; set; }
	internal RightMenu rightMenu; // シーン上の.
	
	/// <summary>
	/// Starts at Max, so the first RunChangeSubScene finds no current panel to hide or end.
	/// </summary>
	private SubScene subScene = SubScene.Max;
	/// <summary>
	/// Indexed by (int)subScene, so the order must follow the SubScene values 0 to 2. The fourth
	/// entry sits at index 3, which is Max, and is never read because that lookup is skipped for
	/// Max.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]{
		MenuTitleAmount.Type.DeckMakeStyleName,
		MenuTitleAmount.Type.DeckMakeSelect,
		MenuTitleAmount.Type.DeckMakeAbilityList,
		MenuTitleAmount.Type.DeckMake
	};
	/// <summary>
	/// Set only when RunChangeSubScene lands on Max. Run polls it every frame and tears down once
	/// it is true.
	/// </summary>
	private bool isEnd;
	private MenuSimpleDialog dialogSimple;
	
	/// <summary>
	/// Entries 0, 1 and 2 match the indexes that ChangeRightMenuEffect picks for Edit, Select and
	/// List, and their names line up with the OnRightMenuButton handlers below.
	/// </summary>
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]{
		new RightMenu.ButtonData("Deck", 0, 0.1f, 0.3f, -(RightMenu.CellH * 0)),
		new RightMenu.ButtonData("DeckSelect", 0, 0.2f, 0.2f, -(RightMenu.CellH * 1)),
		new RightMenu.ButtonData("DeckAbilityList", 0, 0.3f, 0.1f, -(RightMenu.CellH * 2)),
	};

	/// <summary>
	/// True only while RunDispDialog has a dialog on screen.
	/// </summary>
	internal bool IsDispDialog {
		get {
			return dialogSimple != null;
		}
	}
	
	public DeckMakeAdditionalContent() {
	}

	//----------------------------------------
	// 生成.
	//----------------------------------------
	internal static IEnumerator Create(System.Action<DeckMakeAdditionalContent> onFinished) {
		_Log.W("DeckMakeAdditionalContent.Create() S");
		
		// Stays null unless the load callback runs, and in that case onFinished receives null.
		DeckMakeAdditionalContent additionalContent = null;
		
		GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;

		yield return gameManager.StartCoroutine(
			ExternalResourceManager.FunctionalLoad<GameObject>(
				PREFAB_PATH + "/" + FILE_NAME,
				PREFAB_PATH + "/" + FILE_NAME  + ".prefab",
				PREFAB_PATH,
				FILE_NAME,
				null,
				(GameObject _prefab) => {
					additionalContent = Utility.Instantiate<DeckMakeAdditionalContent>(null, _prefab);
		}));
		
		if(onFinished != null) {
			onFinished(additionalContent);
		}
		
		_Log.W("DeckMakeAdditionalContent.Create() E");
	}

	//----------------------------------------
	// 起動.
	//----------------------------------------
	internal IEnumerator Run() {
		yield return StartCoroutine(Run(SubScene.Edit));
	}

	/// <summary>
	/// Order matters here: prefabs load with input off, the title and right menu are pointed at
	/// this object, then decks are fetched. Only after that does the first sub-scene open and input
	/// come back.
	/// </summary>
	internal IEnumerator Run(SubScene initScene) {
		_Log.W("DeckMakeAdditionalContent.Run() S");

		menuContent = MenuUtility.GetNowMenuContent();

		SetControl(false);
		yield return StartCoroutine(RunInitPrefab());
		RetControl();

		{
			MenuTitleAmount title = menuContent.titleAmount;
			title.ChangeTargetObject(this.gameObject);
		}
		{
			CurrentDeckId = DeckData.GetCurrentDeckId();
		}
		{
			rightMenu = RightMenu.Create(panelRoot.gameObject);
			rightMenu.Init(this.gameObject, buttonData, atlas);
			
			// The back button goes Home when the current menu content is a DeckMakeContent and to
			// the previous screen otherwise.
			bool isDeckMakeContent = (menuContent as DeckMakeContent) != null;
			RightMenu.BackType backType = RightMenu.BackType.Home;
			if(!isDeckMakeContent) {
				backType = RightMenu.BackType.Prev;
			}
			rightMenu.ChangeBackType(backType);
		}

		yield return 0;// これをしないと、ボタンがdisp()を認識しないので.
		
		yield return StartCoroutine(RunDeckLoad());
		menuContent.RenewReinforceList();
		
		// If isEnd is already set, the sub-scene steps are skipped and Run goes straight to
		// teardown.
		if(!isEnd) {
			rightMenu.ReqDisp(true, false, true);
			
			yield return StartCoroutine(RunChangeSubScene(initScene));
			
			// Input stays off until the right menu has finished its appear animation.
			while(!rightMenu.IsDispInEndAll()) { yield return 0; }
			
			SetControl(true);
			
			while(!isEnd) { yield return 0; }
			
			RetControl();
			
			yield return 0;
		}
		
		{
			// Hands the title bar back to the menu content that owned it before Run.
			MenuTitleAmount title = menuContent.titleAmount;
			title.ChangeTargetObject(menuContent.gameObject);
		}
		
		// OnDestroy calls this too. A second call is harmless because each field is only cleared.
		EndPrefab();

		_Log.W("DeckMakeAdditionalContent.Run() E");
	}

	//----------------------------------------
	// 破棄.
	//----------------------------------------
	private void OnDestroy() {
		_Log.W("DeckMakeAdditionalContent.OnDestroy() S");

		EndPrefab();

		_Log.W("DeckMakeAdditionalContent.OnDestroy() E");
	}

	//----------------------------------------
	// サブプレハブ.
	//----------------------------------------
	private IEnumerator RunInitPrefab() {
		_Log.W("DeckMakeAdditionalContent.RunInitPrefab() S");

		// Each prefab is fetched only when its field is still empty. The loads run one after
		// another, each waiting on the GameManager coroutine before the next starts.
		if(prefabSelectCursor == null) {
			string fileName = DeckMakeAbilitySelectCursor.FILE_NAME;
			yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(
				ExternalResourceManager.FunctionalLoad<GameObject>(
					PREFAB_PATH + "/" + fileName,
					PREFAB_PATH + "/" + fileName  + ".prefab",
					PREFAB_PATH,
					fileName,
					null,
					(GameObject _prefab) => {
						_Log.Y("SelectCursor _prefab:" + _prefab);
						prefabSelectCursor = _prefab;
					}));
		}
		if(prefabAbilityIcon == null) {
			string fileName = DeckMakeAbilityIcon.FILE_NAME;
			yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(
				ExternalResourceManager.FunctionalLoad<GameObject>(
					PREFAB_PATH + "/" + fileName,
					PREFAB_PATH + "/" + fileName  + ".prefab",
					PREFAB_PATH,
					fileName,
					null,
					(GameObject _prefab) => {
						_Log.Y("AbilityIcon _prefab:" + _prefab);
						prefabAbilityIcon = _prefab;
					}));
		}
		if(prefabRecordStyle == null) {
			string fileName = DeckMakeRecordStyle.FILE_NAME;
			yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(
				ExternalResourceManager.FunctionalLoad<GameObject>(
					PREFAB_PATH + "/" + fileName,
					PREFAB_PATH + "/" + fileName  + ".prefab",
					PREFAB_PATH,
					fileName,
					null,
					(GameObject _prefab) => {
						_Log.Y("RecordStyle _prefab:" + _prefab);
						prefabRecordStyle = _prefab;
					}));
		}

		_Log.W("DeckMakeAdditionalContent.RunInitPrefab() E");
	}
	
	//----------------------------------------
	// サブプレハブ.
	//----------------------------------------
	private void EndPrefab() {
		_Log.W("DeckMakeAdditionalContent.EndPrefab() S");

		if(prefabSelectCursor != null) {
			prefabSelectCursor = null;
		}
		if(prefabAbilityIcon != null) {
			prefabAbilityIcon = null;
		}
		if(prefabRecordStyle != null) {
			prefabRecordStyle = null;
		}
		
		_Log.W("DeckMakeAdditionalContent.EndPrefab() E");
	}

	//----------------------------------------
	// コントロールオン/オフ.
	//----------------------------------------
	internal void SetControl(bool sw) {
		// Ability icon input in the Edit panel follows the same switch as the menu content.
		menuContent.SetControl(sw);
		subEdit.enableControlAbilityIcon = sw;
	}

	internal void RetControl() {
		// Icon input is set from the state menuContent.RetControl returns, so it matches the
		// restored state instead of assuming input is back on.
		bool sw = menuContent.RetControl();
		subEdit.enableControlAbilityIcon = sw;
	}
	
	//----------------------------------------
	// パネルのアクティブ.
	//----------------------------------------
	private void RenewActive() {
		// At most one panel is active, and none is active when subScene is Max.
		subEdit.gameObject.SetActive(subScene == SubScene.Edit);
		subSelect.gameObject.SetActive(subScene == SubScene.Select);
		subList.gameObject.SetActive(subScene == SubScene.List);
	}
	
	//----------------------------------------
	// シーン変更起動.
	//----------------------------------------
	private IEnumerator RunChangeSubScene(SubScene nextSubScene) {
		// Leaving Edit while its current style is empty is refused for every target, Max included.
		// A dialog is shown and subScene and isEnd stay unchanged.
		if(subScene == SubScene.Edit && subEdit.IsCurrentStyleEmpty()) {
			yield return StartCoroutine(RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_STYLE_EMPTY")));
			yield break;
		}

		SetControl(false);

		ChangeRightMenuEffect(nextSubScene);
		// For Max nothing new appears, so the title and panel out-animations are skipped; the old
		// panel still gets RunEnd.
		if(nextSubScene != SubScene.Max) {
			menuContent.TitleAmountReqDisp(false);
		}
		{
			MenuContentSubBase sub = GetNowSubScene();
			if(sub != null) {
				if(nextSubScene != SubScene.Max) {
					sub.ReqDispOut();
					while(!sub.IsDispOutEnd()) {
						yield return 0;
					}
				}
				yield return StartCoroutine(sub.RunEnd());
			}
		}
		if(nextSubScene != SubScene.Max) {
			while(!menuContent.TitleAmountIsDispOutEnd()) {
				yield return 0;
			}
		}
		yield return 0;
		
		// The switch happens only after the old panel's RunEnd, so the new panel's RunInit never
		// overlaps it.
		subScene = nextSubScene;
		RenewActive();
		{
			MenuContentSubBase sub = GetNowSubScene();
			if(sub != null) {
				yield return StartCoroutine(sub.RunInit());
				sub.ReqDispIn();
				if(subScene == SubScene.List) {
					// The scroll bar collider of the List panel is refreshed once that panel is
					// initialized and asked to appear.
					subList.recordListOutside.RenewScrollBarCollider();
				}
			}
			if(subScene != SubScene.Max) {
				// Example: subScene List (2) gives DeckMakeAbilityList, which becomes the title
				// shown.
				MenuTitleAmount.Type type = menuTitleAmountTypeData[(int)subScene];
				if(type != MenuTitleAmount.Type.Max) {
					menuContent.TitleAmountChange(type);
					menuContent.TitleAmountReqDisp(true);
				}
			}
			if(subScene != SubScene.Max) {
				if(sub != null) {
					while(!sub.IsDispInEnd()) {
						yield return 0;
					}
				}
				while(!menuContent.TitleAmountIsDispInEnd()) {
					yield return 0;
				}
			}
		}
		yield return 0;

		if(subScene == SubScene.Edit) {//エディットのみ.
			// If the tutorial reports that it ran, the Edit panel is rebuilt through a full out,
			// RunEnd, RunInit and in cycle, with the title following the same animations.
			bool isExec = false;
			yield return StartCoroutine(subEdit.RunTutorial((bool _isExec) => {
				isExec = _isExec;
			}));
			if(isExec) {
				subEdit.ReqDispOut();
				menuContent.TitleAmountReqDisp(false);
				while(!subEdit.IsDispOutEnd()) {
					yield return 0;
				}
				while(!menuContent.TitleAmountGetTween().IsDispOutEnd()) {
					yield return 0;
				}
				yield return StartCoroutine(subEdit.RunEnd());
				yield return StartCoroutine(subEdit.RunInit());
				subEdit.ReqDispIn();
				menuContent.TitleAmountReqDisp(true);
				while(!subEdit.IsDispInEnd()) {
					yield return 0;
				}
				while(!menuContent.TitleAmountGetTween().IsDispInEnd()) {
					yield return 0;
				}
			}
		}
		// Checked each time Edit is entered. Example: costNow 12 with costMax 10 shows the
		// cost-over dialog, while 10 against 10 does not.
		if(subScene == SubScene.Edit && subEdit.costNow > subEdit.costMax) {
			yield return StartCoroutine(RunDispCostOverDialog());
		}

		RetControl();

		// isEnd is set last, after control is restored, so Run's wait loop sees it only when the
		// whole transition is finished.
		if(subScene == SubScene.Max) {
			isEnd = true;
		}
	}
	
	//----------------------------------------
	// 現在のシーン
	//----------------------------------------
	private MenuContentSubBase GetNowSubScene() {
		MenuContentSubBase sub = null;
		if(subScene == SubScene.Edit) {
			sub = subEdit;
		}
		else if(subScene == SubScene.Select) {
			sub = subSelect;
		}
		else if(subScene == SubScene.List) {
			sub = subList;
		}
		
		return sub;
	}

	//----------------------------------------
	// 右メニューのエフェクトを変更.
	//----------------------------------------
	private void ChangeRightMenuEffect(SubScene sub) {
		if(rightMenu == null) {
			return;
		}
		
		// -1 remains for Max, which clears the right menu's highlight instead of selecting a
		// button.
		int index = -1;
		if(sub == SubScene.Edit) {
			index = 0;
		}
		else if(sub == SubScene.Select) {
			index = 1;
		}
		else if(sub == SubScene.List) {
			index = 2;
		}
		
		if(index >= 0) {
			rightMenu.SetSelectEffect(buttonData[index].baseName, 0, true);
		}
		else {
			rightMenu.ClearSelectEffect();
		}
	}

	//----------------------------------------
	// デッキ情報の取得要求.
	//----------------------------------------
	internal IEnumerator RunDeckLoad() {
		// Input is off for the whole server request, and the request shows a loading indicator.
		SetControl(false);
		
		MessageDeckGetUserDecks msg = new MessageDeckGetUserDecks(null);
		msg.isDispIndicator = true;

		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, null));

		RetControl();
	}
	
	//----------------------------------------
	// デッキを保存.
	// 名前だけの場合はOnlyName.
	//----------------------------------------
	internal IEnumerator RunDeckSave(DeckData deckData, bool isOnlyName, MenuUtility.DelegateIsError delegateIsError) {
		// isError becomes true for any after-action other than Success, and delegateIsError
		// receives it only after the quest and reinforce steps.
		bool isError = false;

		MessageDeckSaveUserDeck msg = new MessageDeckSaveUserDeck(deckData, null);
		msg.isDispIndicator = true;
		string strError = MenuUtility.GetText("C_MENU_DECKMAKE_SAVE_ERROR", deckData.name);

		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, strError,
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) {
				isError = _afterAction != MessageResultCodeUtility.AfterExpectAction.Success;
		}));

		// Quest progress and the reinforce list are updated only on a full save that the response
		// marks as edited. Name-only saves skip both.
		if(!isOnlyName && msg.isEdited) {
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.EditStyle, GlobalDefinition.EDIT_STYLE, 1));
		}

		if(!isOnlyName && msg.isEdited) {
			menuContent.RenewReinforceList();
		}

		if(delegateIsError != null) {
			delegateIsError(isError);
		}
	}
	
	//----------------------------------------
	// 現在のデッキを更新保存.
	//----------------------------------------
	internal IEnumerator RunSaveCurrentDeck(int deckId) {
		// Unlike the other requests, this one sets no indicator and takes no error text or
		// callback.
		MessageUserSaveCurrentDeck msg =  new MessageUserSaveCurrentDeck(deckId, null);

		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
	}

	//----------------------------------------
	// 処理.
	//----------------------------------------
	private void LateUpdate() {
		if(menuContent != null) {
			// LocalControl is copied from the menu content every frame, after all Update calls
			// have run.
			LocalControl = menuContent.IsControl();
		}
	}

	//----------------------------------------
	// 合成画面からの遷移.
	//----------------------------------------
	internal IEnumerator RunChangeSceneItemSynth(int reinforceOwnedItemId) {
		// Sets where the menu goes next, then leaves through Max, which ends Run.
		menuContent.DeckMakeSetChangeContentItemSynthContent(reinforceOwnedItemId);
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}
	
	//----------------------------------------
	// シンプルダイアログ.
	//----------------------------------------
	internal IEnumerator RunDispDialog(string message) {
		dialogSimple = MenuSimpleDialog.Create(panelRoot.gameObject, MenuSimpleDialog.Type.Back, message);
		// dialogSimple stays set for the whole display, so IsDispDialog is true until the dialog
		// is destroyed.
		yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialogSimple));
		MenuUtility.Destroy(dialogSimple.gameObject);
		dialogSimple = null;
	}

	internal IEnumerator RunDispCostOverDialog() {
		yield return StartCoroutine(RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_COST_OVER")));
	}

	//----------------------------------------
	// 右メニューのイベント.
	//----------------------------------------
	internal IEnumerator OnRightMenuButtonBackStart() {
		// Start and end form their own control pair around the back action.
		SetControl(false);
		
		yield break;
	}

	internal IEnumerator OnRightMenuButtonBackEnd() {
		RetControl();

		yield break;
	}
	
	internal IEnumerator OnRightMenuButtonBack() {
		SetControl(false);

		// Goes to Max, which ends Run unless the Edit style-empty check refuses the change.
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
		
		RetControl();
	}
	
	//----------------------------------------
	// 右メニューのイベント.
	//----------------------------------------
	internal IEnumerator OnRightMenuButtonDeck() {
		SetControl(false);
		
		// Nothing happens when this sub-scene is already shown, but the control pair still runs.
		if(subScene != SubScene.Edit) {
			yield return StartCoroutine(RunChangeSubScene(SubScene.Edit));
		}
		
		RetControl();
	}

	private IEnumerator OnRightMenuButtonDeckSelect() {
		SetControl(false);
		
		if(subScene != SubScene.Select) {
			yield return StartCoroutine(RunChangeSubScene(SubScene.Select));
		}
		
		RetControl();
	}

	private IEnumerator OnRightMenuButtonDeckAbilityList() {
		SetControl(false);
		
		if(subScene != SubScene.List) {
			yield return StartCoroutine(RunChangeSubScene(SubScene.List));
		}
		
		RetControl();
	}
	
	//----------------------------------------
	// メニュータイトルボタン.
	//----------------------------------------
	internal IEnumerator OnMenuTitleButtonRight() {
		// アビリティ詳細が出ているとコントロールしない.
		if(subScene == SubScene.Edit && subEdit.IsIconControl()) {
			yield break;
		}

		// Control stays off while the filter opens, so no other input can start during its
		// animation.
		SetControl(false);
		
		DeckMakeDialogFilter.Mode mode = DeckMakeDialogFilter.Mode.List;
		if(subScene == SubScene.Edit) {
			// The Ability mode is used only in Edit while an auto ability slot is being selected;
			// every other case uses List.
			mode = subEdit.IsSelectingAutoAbilitySlot ? DeckMakeDialogFilter.Mode.Ability : DeckMakeDialogFilter.Mode.List;
		}
		filter.Init(mode);
		filter.ReqDispIn();
		
		while(!filter.IsDispInEnd()) {
			yield return 0;
		}

		//フィルター表示中はコントロールする.
		menuContent.SetControl(true);

		// Waits until the filter closes. The two restores below undo the menu content's
		// SetControl(true) first and then the SetControl(false) above.
		while(!filter.IsDispOutEnd()) {
			yield return 0;
		}
		
		menuContent.RetControl();

		RetControl();
	}

	//----------------------------------------
	// サブシーン.
	//----------------------------------------
	internal enum SubScene {
		Edit = 0,
		Select = 1,
		List = 2,
		Max = 3,
	}
}
