/*
 * Shows a detail dialog for a material item: rarity frame and name plate, icon, name, owned count
 * colored against the stack limit, description, and a scrolling list of the entries in its
 * synthItems. Create only instantiates the prefab. RunInit is a coroutine that fills the widgets,
 * rebuilds the list over several frames and picks the normal or gacha button group; it also hides
 * the tween root, which ReqDisp later turns back on. The Back and Sell handlers hide the dialog
 * and then set result, which callers read through IsEnd; Back also sends
 * OnMenuDialogMaterialDetailEnd to eventTarget.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class MenuDialogMaterialDetail : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogMaterialDetail/MenuDialogMaterialDetail";
	[SerializeField]
	private MenuTween			menuTween;

	[SerializeField]
	private RarityWindowSetter	rarityWindow;

	[SerializeField]
	private ItemIconSetter		itemIcon;

	[SerializeField]
	private UISprite			spriteNameBase;

	[SerializeField]
	private UILabel				labelName;

	[SerializeField]
	private UILabel				labelAmountNum;

	[SerializeField]
	private UILabel				labelDescription;

	[SerializeField]
	private GameObject			groupNormalButton;

	[SerializeField]
	private GameObject			groupGachaButton;

	[SerializeField]
	private UISprite			spriteButtonSell;

	[SerializeField]
	private GameObject			groupSynthItems;

	[SerializeField]
	private GameObject			recordSynthSource;

	// カード獲得数情報
	private MenuRecordItemBase	record;

	// ボタン処理
	internal enum Result
	{
		None,
		Back,
		Sell,
		Max,
	}
	/// <summary>
	/// Stays None until a button handler has finished its hide animation, and IsEnd is true for any
	/// other value. Nothing in this class sets it back to None.
	/// </summary>
	internal Result		result	= Result.None;

	// リストクラス
	private RecordList		recordListSynthItem	= null;

	/// <summary>
	/// Receives the end message from OnClickButtonBack only; it may be null, in which case no
	/// message is sent.
	/// </summary>
	private GameObject		eventTarget			= null;

	/// <summary>
	/// Name-plate sprite names, indexed by rarity category minus one; five entries.
	/// </summary>
	private string[] nameBaseNameData = new string[] {
		"PanelNameBaseCommon",
		"PanelNameBaseUncommon",
		"PanelNameBaseRare",
		"PanelNameBaseSRare",
		"PanelNameBaseSSRare"
	};

	/// リクエストして完了した？
	internal bool IsEnd()
	{
		if( result == Result.None ) {
			return false;
		}
		return true;
	}
	
	// ダイアログ画像
	internal MenuTween Tween
	{
		get { return this.menuTween; }
	}
	
	// 初期化
	internal static MenuDialogMaterialDetail Create(GameObject parent)
	{
		var instance = MenuUtility.CreateFromPrefab<MenuDialogMaterialDetail>(parent, PREFAB_NAME);
		return (instance);
	}
	
	internal IEnumerator RunInit(MenuRecordItemBase record, GameObject eventTarget)
	{
		_Log.W("MenuDialogMaterialDetail.RunInit() S");
		
		// カード獲得数情報
		this.record = record;
		this.eventTarget = eventTarget;
		
		// レア度
		RarityCategory rcategory = MenuUtility.GetRarityCategory(this.record.itemData);
		// The category value is shifted down by one. For example, category 3 gives index 2, which
		// is "PanelNameBaseRare". Any result outside 0..4, such as category 0 giving -1, falls
		// back to the first plate.
		int idx = (int)rcategory - 1;
		if (idx < 0 || idx >= this.nameBaseNameData.Length)
			idx = 0;
		MenuUtility.ChangeSpriteTexture(this.spriteNameBase, this.nameBaseNameData[idx]);
		this.rarityWindow.SetRarity(this.record.itemData);
		this.itemIcon.ReqSet(record);
		
		// カード・装備属性名前
		this.labelName.text = this.record.StrName;
		
		// 所持個数
		{
			string numberNum = string.Empty;
			int itemNum = GameManager.GetItemCount(this.record.itemData.id);
			string color = MenuUtility.TextColorWhite;
			// The count is colored against the MAX_STACK_COUNT constant: equal is light yellow,
			// above is red, below stays white. With a limit of 99, a count of 99 is yellow and 100
			// is red. The color prefix is concatenated in front of the number.
			int stackMax = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
			if (itemNum == stackMax)
				color = MenuUtility.TextColorLightYellow;
			else
			if (itemNum > stackMax)
				color = MenuUtility.TextColorRed;
			numberNum = color + itemNum;
			this.labelAmountNum.text = numberNum;
		}
		
		// 説明
		{
			string description = MenuUtility.GetText("C_MENU_BUYSELL_MATERIAL_DETAIL_DESCRIPTION1");
			// The second description line is added only for sellable records.
			if ( this.record.IsSellable )
				description += "\n" + MenuUtility.GetText("C_MENU_BUYSELL_MATERIAL_DETAIL_DESCRIPTION2");
			this.labelDescription.text = description;
		}
		
		// 開始時は、画面外に出す
		this.menuTween.gameObject.SetActive(false);
		
		// リストの準備
		if (this.recordListSynthItem != null) {
			// A list left over from an earlier RunInit is destroyed first, so repeated calls on
			// one instance do not stack lists.
			MenuUtility.Destroy(this.recordListSynthItem.gameObject);
			recordListSynthItem = null;
		}
		this.recordListSynthItem = RecordList.Create(this.groupSynthItems);
		this.recordListSynthItem.InitInside( this.gameObject
												, this.spriteButtonSell.atlas
												, 50
												, new Rect(185, 2, 590, 211)
												, new Rect(280, -5, 11, 200)
												, 22 );
		// 準備ができたので、Y方向を調整
		MenuUtility.SetLocalPositionY( this.recordListSynthItem.gameObject , 0 );
		
		// なしの場合の処理を設定
		this.recordListSynthItem.SetStringRecordNone( MenuUtility.GetText("C_MENU_DIALOG_MATERIAL_DETAIL_EMPTY") , 35 , 40 );
		
		// Yields one frame after the list is set up, before any records are added.
		yield return 0;
		// アイテムをひとつずつ作成
		foreach (ItemData synthItem in record.itemData.synthItems) {
			
			// Each synth item clones recordSynthSource. The first UILabel and the first
			// ItemIconSetter found among its children, inactive ones included, get the name and
			// the icon.
			GameObject groupEffectItem = Utility.Instantiate(this.gameObject, this.recordSynthSource);
			
			UILabel label = groupEffectItem.GetComponentsInChildren<UILabel>(true)[0];
			label.text = synthItem.name;
			
			ItemIconSetter icon = groupEffectItem.GetComponentsInChildren<ItemIconSetter>(true)[0];
			icon.ReqSet(synthItem);
			
			if (icon.ability != null) {
				BoxCollider[] boxCollis = icon.ability.GetComponentsInChildren<BoxCollider>(true);
				if (boxCollis != null) {
					foreach (BoxCollider boxColli in boxCollis) {
						// Every BoxCollider under the icon's ability object is resized to 4×4×1.
						boxColli.size = new Vector3(4.0f, 4.0f, 1.0f);
					}
				}
			}
			
			// 登録
			this.recordListSynthItem.AddRecord(groupEffectItem);
		}
		
		yield return 0;
		
		// 最初に左端に移動
		this.recordListSynthItem.ReqScrollMin(0);
		
		yield return 0;

		// Inside gacha content only the gacha button group shows. Elsewhere the normal group
		// shows, and the sell button is enabled only for sellable records.
		bool isGachaContent = (MenuUtility.GetNowMenuContent() as GachaContent);
		if (isGachaContent) {
			groupNormalButton.SetActive(false);
			groupGachaButton.SetActive(true);
		}
		else {
			groupNormalButton.SetActive(true);
			groupGachaButton.SetActive(false);
			MenuUtility.ButtonSpriteEnable(this.spriteButtonSell, this.record.IsSellable);
		}

		_Log.W("MenuDialogMaterialDetail.RunInit() E");
		yield break;
  	}
	
	/// 出現リクエスト
	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}
	
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}
	
	/// 消滅リクエスト
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}
	
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}
	
	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0);
	}
	
	/// <summary>
	/// On show, the target position is x -90, or 0 when the current menu content is a GachaContent.
	/// Hiding keeps whatever position was set last.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn) {
			float fixPosX = -90.0f;
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			if (menuContent is GachaContent)
				fixPosX = 0;
			else
				fixPosX = -90.0f;
			this.menuTween.DispPos = new Vector3(fixPosX, 0, 0);
		}
		this.menuTween.gameObject.SetActive(true);
		this.menuTween.ReqDisp(blIn);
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
	
	// ボタンを押したイベント
	IEnumerator OnClickButtonBack() {
		_Log.W("MenuDialogMaterialDetail.OnClickButtonBack() S");
		// Input is locked on the current menu content for the whole hide animation. The handler
		// then notifies eventTarget, returns control, and only then sets result, so IsEnd becomes
		// true after the dialog is fully hidden.
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		
		// ダイアログ終了
		this.menuTween.ReqDispOut();
		while (this.menuTween.IsDispOutEnd() == false) {
			yield return 0;
		}
		
		// コールバック
		if (this.eventTarget != null) {
			// With DontRequireReceiver, a target that lacks the handler raises no error; the
			// dialog itself is passed as the argument.
			this.eventTarget.SendMessage("OnMenuDialogMaterialDetailEnd", this, SendMessageOptions.DontRequireReceiver);
		}
		
		_Log.W("MenuDialogMaterialDetail.OnClickButtonBack() E");
		menuContent.RetControl();
		result = Result.Back;
		yield break;
	}
	
	/// <summary>
	/// Follows the same hide sequence as Back but sends no message; callers learn of it only
	/// through result.
	/// </summary>
	IEnumerator OnClickButtonSell() {
		_Log.W("MenuDialogMaterialDetail.OnClickButtonBack() S");
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		
		// ダイアログ終了
		this.menuTween.ReqDispOut();
		while (this.menuTween.IsDispOutEnd() == false) {
			yield return 0;
		}
		
		_Log.W("MenuDialogMaterialDetail.OnClickButtonBack() E");
		menuContent.RetControl();
		result = Result.Sell;
		yield break;
	}
}
