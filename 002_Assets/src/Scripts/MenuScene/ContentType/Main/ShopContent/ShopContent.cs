/*
 * Runs the shop menu screen, switching among sub-shops through coroutines. OnInitialize builds the
 * right menu, title and delivery data. Open then loads the discount list and map and enters the
 * requested sub-scene. Every switch goes through RunChangeSubScene: it fades out the current
 * sub-shop and title, swaps which objects are active, fades in the new one, then runs the crystal
 * and box-limit checks. Touch permission is a stack of bools, and only its top value counts, so
 * every SetCanTouchSubScene push needs a matching ResetCanTouchSubScene pop. LateUpdate polls for
 * a server-date change or an explicit request to refresh the discount list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Sub-shops are switched by SubScene value. Only the sub-scenes that have a serialized component
/// below, plus Recommend, can be shown; any other value leads RunChangeSubScene to leave the
/// content.
/// </summary>
internal sealed class ShopContent : MenuContentBase
{
    [SerializeField] private StoreKitEventListener storeKitEventListener;
    /// <summary>
    /// Sub-shop components selected by GetNowSubScene and shown or hidden by RenewActive. All six
    /// are dereferenced without null checks in RenewActive and RenewRightMenuSaleIcon, so each must
    /// be assigned in the prefab.
    /// </summary>
    [SerializeField] private ShopContentSubShopConsume subShopConsume = null;
    [SerializeField] private ShopContentSubShopByExp subShopByExp = null;
    [SerializeField] private ShopContentSubShopCrystal subShopCrystal = null;
    [SerializeField] private ShopContentSubShopSymbolSilver subShopSymbolSilver = null;
    [SerializeField] private ShopContentSubShopSymbolGold subShopSymbolGold = null;
    [SerializeField] private ShopContentSubShopSymbolAgito subShopSymbolAgito = null;
    /// <summary>
    /// Recommend has no sub-shop component, so RunChangeSubScene animates this group through
    /// menuTweenRecommend instead of the RunEnd/RunInit path.
    /// </summary>
    [SerializeField] private GameObject groupRecommend = null;
    [SerializeField] private MenuTween menuTweenRecommend = null;

    /// <summary>
    /// Target for the map loaded in Open with mapKey. It is skipped when the content was reached
    /// from a mission or raid mission.
    /// </summary>
    [SerializeField] private Transform mapParent;
    [SerializeField] private string mapKey;

    // ショップ表示形態
    internal enum ShopSymbolDisp { AllHide, AllDisp, Max, }

    // サブ画面列挙
    internal enum SubScene
    {
        /// <summary>
        /// The numeric order matters: values ShopConsume (0) through ShopSymbolAgito (10) index
        /// menuTitleAmountTypeData one-to-one.
        /// </summary>
        ShopConsume,
        ShopMaterial,
        ShopRecipe,
        ShopWeapon,
        ShopWear,
        ShopAccessory,
        ShopByExp,
        ShopCrystal,
        ShopSymbolSilver,
        ShopSymbolGold,
        ShopSymbolAgito,
        Recommend,
        StarPointCategoryConsume,
        /// <summary>
        /// Max means "no sub-scene". It is the state before the first transition, and passing it to
        /// RunChangeSubScene makes the content exit.
        /// </summary>
        Max,
    }

    // 定数
    [Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Menu/Content/ShopContent/ShopContent";
    internal static readonly int TIMEOUT_CNT = 300;

    /// <summary>
    /// Set in OnInitialize and never null afterwards, because a null delivery is replaced by a
    /// default instance. It supplies ReqMode, the mission flags, PopContent and the right-menu
    /// settings.
    /// </summary>
    internal ShopContentDelivery contentDelivery;
    internal bool isEnableIAP;
    /// <summary>
    /// Overwritten in OnInitialize from the ENABLE_BUY_CRYSTAL constant. When false, entering the
    /// crystal shop shows a notice and returns to the previous sub-scene.
    /// </summary>
    internal bool isEnableBuyCrystal = true;

    /// <summary>
    /// Current sub-scene. It changes only inside RunChangeSubScene, between the fade-out and
    /// fade-in halves.
    /// </summary>
    private SubScene subScene = SubScene.Max;
    /// <summary>
    /// Sub-scene that was current when the latest RunChangeSubScene began. It is used as the return
    /// target after the crystal and box-limit checks.
    /// </summary>
    private SubScene subScenePre = SubScene.Max;
    /// <summary>
    /// Sub-scene saved when a right-menu sub menu opens, so OnRightMenuSubMenuMask can restore its
    /// highlight if the sub menu is dismissed.
    /// </summary>
    private SubScene subSceneSubMenuBak = SubScene.Max;

    /// <summary>
    /// Reset to null at the start of each fetch and replaced only when the fetch succeeds, so after
    /// a failed fetch it reads null.
    /// </summary>
    private List<DiscountShopData> listDiscountShopData; // シークレットセール対象商品情報
    internal List<DiscountShopData> ListDiscountShopData { get { return listDiscountShopData; } }

    /// <summary>
    /// Once set, RunRequestIAPProduct returns immediately, so the product request runs at most once
    /// per content instance.
    /// </summary>
    private bool isProductRequested = false;
    /// <summary>
    /// Server time of the last successful discount fetch. LateUpdate compares only its calendar
    /// date with the current server date.
    /// </summary>
    private DateTime? lastUpdateDiscountListTime = null;
    private bool isUpdateDiscountListRequested = false;

    /// <summary>
    /// Touch-permission stack. It starts with one true entry so the top exists before any push;
    /// balanced push/pop calls leave that entry in place.
    /// </summary>
    private List<bool> listCanTouchSubSceneStack = new List<bool>() { true };

    // 右メニューボタン
    private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
    {
        new RightMenu.ButtonData("Crystal", 0, 0.1f, 0.3f, -(RightMenu.CellH * 0f)),
        new RightMenu.ButtonData("Item", 0, 0.2f, 0.2f, -(RightMenu.CellH * 1f)),
        new RightMenu.ButtonData("ByExp", 0, 0.3f, 0.1f, -(RightMenu.CellH * 2f)),
    };

    // 右メニューボタン（シンボル表示あり）
    private RightMenu.ButtonData[] buttonDataSymbol = new RightMenu.ButtonData[]
    {
        new RightMenu.ButtonData("Crystal", 0, 0.1f, 0.4f, -(RightMenu.CellH * 0f)),
        new RightMenu.ButtonData("Symbol", 0, 0.2f, 0.3f, -(RightMenu.CellH * 1f)),
        new RightMenu.ButtonData("Item", 0, 0.3f, 0.2f, -(RightMenu.CellH * 2f)),
        new RightMenu.ButtonData("ByExp", 0, 0.4f, 0.1f, -(RightMenu.CellH * 3f)),
        new RightMenu.ButtonData("SymbolGold", 40, 0.05f, 0.05f, "Symbol", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
        new RightMenu.ButtonData("SymbolSilver", 40, 0.05f, 0.15f, "Symbol", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
        new RightMenu.ButtonData("SymbolAgito", 40, 0.1f, 0.1f, "Symbol", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
    };

    // サブ画面ごとのタイトル表示
    private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
    {
        MenuTitleAmount.Type.ItemShop,
        MenuTitleAmount.Type.SynthShop,
        MenuTitleAmount.Type.SynthShop,
        MenuTitleAmount.Type.EquipShop,
        MenuTitleAmount.Type.EquipShop,
        MenuTitleAmount.Type.EquipShop,
        MenuTitleAmount.Type.ByExpShop,
        MenuTitleAmount.Type.CrystalShop,
        MenuTitleAmount.Type.SilverSymbolShop,
        MenuTitleAmount.Type.GoldSymbolShop,
        MenuTitleAmount.Type.AgitoSymbolShop,
    };

    /// <summary>
    /// False while the top of the touch stack is false or the current sub-shop has a dialog open.
    /// For example, after one SetCanTouchSubScene(false) the stack is [true, false] and this
    /// returns false.
    /// </summary>
    internal bool CanTouchSubScene
    {
        get
        {
            bool enableCanTouch = true;
            // サブ画面の状態
            if (listCanTouchSubSceneStack.Count > 0 && !listCanTouchSubSceneStack[listCanTouchSubSceneStack.Count - 1])
            {
                enableCanTouch = false;
            }
            // コンテンツ固有の状態
            ShopContentSubBase now = GetNowSubScene() as ShopContentSubBase;
            if (now != null && now.dialogItem != null)
                enableCanTouch = false;
            return enableCanTouch;
        }
    }

    #region コンテント共通処理
    /// <summary>
    /// Steps run in order: background, right menu, title, delivery, crystal flag, visibility and
    /// sale icons. The sale icons need the right-menu buttons, so they must come after
    /// RightMenuCreate.
    /// </summary>
    public override void OnInitialize(object delivery)
    {
        base.OnInitialize(delivery);

        MenuBgCreate();

        // 右メニュー
        ShopSymbolDisp dispType = getEventGachaDisplay();
        // SYMBOL_SHOP_DISPLAY selects the layout. Zero or less gives the three-button menu; one or
        // more gives the layout with the Symbol button and its three sub buttons.
        if (dispType == ShopSymbolDisp.AllHide)
        {
            RightMenuCreate(buttonData);
        }
        else if (dispType == ShopSymbolDisp.AllDisp)
        {
            RightMenuCreate(buttonDataSymbol);
        }

        // タイトル上職統合
        TitleAmountCreate();

        // 遷移データ
        this.contentDelivery = (ShopContentDelivery)delivery;
        // A delivery that is not a ShopContentDelivery makes the cast throw; only null falls back
        // to the default instance.
        if (this.contentDelivery == null)
        {
            this.contentDelivery = new ShopContentDelivery();
        }

        // Apple IAP
        this.isEnableBuyCrystal = Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_BUY_CRYSTAL").IntValue != 0 || false;
        if (this.storeKitEventListener == null)
        {
        }

        // 表示状態更新
        RenewActive();

        // 右メニュー売却アイコンの更新
        RenewRightMenuSaleIcon();
    }

    public override void OnFinalize()
    {
        if (this.isEnableBuyCrystal)
        {
        }
        base.OnFinalize();
    }
    #endregion

    /// <summary>
    /// The completion callback fires right after the base open, so the caller resumes while this
    /// coroutine keeps loading the discount list, map and first sub-scene.
    /// </summary>
    public override System.Collections.IEnumerator Open(ContentCompletedCallback onCompleted)
    {
        // 開始前設定
        yield return StartCoroutine(base.Open(null));

        // Open完了
        ContentManager.CallCompleted(onCompleted);

        // キャッシュ作成開始
        MenuRecordItem.ReqCreateCache(this, 3);

        // Awaited before the first sub-scene starts, so sub-shops initialise with the discount
        // list already fetched, or null if the fetch failed.
        yield return StartCoroutine(RunGetDiscountItemList());

        // [マップ]
        if (!contentDelivery.IsFromMission && !contentDelivery.IsFromRaidMission)
        {
            bool wait = true;
            // The flag is cleared only by the load callback and polled once per frame. If the
            // callback never runs, Open never reaches the first sub-scene.
            MapManager.Load(mapKey, mapParent.gameObject, () => { wait = false; });
            while (wait) { yield return 0; }
        }

        // 右メニュー売却アイコンの更新
        RenewRightMenuSaleIcon();

        // 初期サブ画面
        yield return StartCoroutine(RunChangeSubScene(contentDelivery.ReqMode));
    }

    public override System.Collections.IEnumerator ReqClose(ContentFinishedCallback onFinished)
    {
        // キャッシュ破棄
        MenuRecordItem.DestroyCacheAll();

        yield return StartCoroutine(base.ReqClose(null));

        // Close完了
        ContentManager.CallFinished(onFinished, true);
    }

    /// <summary>
    /// Activates at most one sub-shop or the recommend group. For Max and for sub-scenes without a
    /// component, every one of them is hidden.
    /// </summary>
    private void RenewActive()
    {
        subShopConsume.gameObject.SetActive(subScene == SubScene.ShopConsume);
        subShopByExp.gameObject.SetActive(subScene == SubScene.ShopByExp);
        subShopCrystal.gameObject.SetActive(subScene == SubScene.ShopCrystal);
        groupRecommend.SetActive(subScene == SubScene.Recommend);
        subShopSymbolSilver.gameObject.SetActive(subScene == SubScene.ShopSymbolSilver);
        subShopSymbolGold.gameObject.SetActive(subScene == SubScene.ShopSymbolGold);
        subShopSymbolAgito.gameObject.SetActive(subScene == SubScene.ShopSymbolAgito);
    }

    /// <summary>
    /// First half: lock control and touch, highlight the target button, fade out the title and
    /// current sub-shop, and end it. Then switch subScene and visibility. Second half: show the
    /// right menu and title, init and fade in the new sub-shop or leave the content, then unlock.
    /// The crystal and box-limit checks run after the unlock, and they manage control themselves.
    /// </summary>
    private System.Collections.IEnumerator RunChangeSubScene(SubScene nextSubScene)
    {
        SetControl(false);
        SetCanTouchSubScene(false);
        // Recorded before the switch. Re-entering the same sub-scene, as the discount refresh
        // does, makes subScenePre equal to subScene.
        subScenePre = subScene;

        // 右メニュー
        ChangeRightMenuEffect(nextSubScene);

        // 画面が変わるタイミングで消す
        if (nextSubScene != SubScene.Max)
        {
            TitleAmountReqDisp(false);
        }

        {
            MenuContentSubBase sub = GetNowSubScene();
            if (sub != null)
            {
                // When leaving with Max the sub-shop's fade-out is not requested; only RunEnd
                // runs.
                if (nextSubScene != SubScene.Max)
                {
                    sub.ReqDispOut();
                    while (!sub.IsDispOutEnd())
                    {
                        yield return 0;
                    }
                }
                yield return StartCoroutine(sub.RunEnd());
            }
            else if (subScene == SubScene.Recommend)
            {
                menuTweenRecommend.ReqDispOut();
                while (!menuTweenRecommend.IsDispOutEnd())
                {
                    yield return 0;
                }
            }
        }

        if (nextSubScene != SubScene.Max)
        {
            // Waits only when the title fade-out was requested above; otherwise this wait would
            // never be needed.
            while (!TitleAmountIsDispOutEnd())
            {
                yield return 0;
            }
        }
        // サーバリクエストの間は何もしたくないので
        yield return 0;

        subScene = nextSubScene;
        RenewActive();

        if (subScene != SubScene.Max)
        {
            // Right-menu settings are reapplied on each transition from the delivery.
            // RightMenuReqDisp(true) runs whether or not the menu layout was changed.
            rightMenu.ChangeBackType(contentDelivery.RightMenuBackType);
            if (!contentDelivery.IsDispRightMenu)
            {
                RightMenuChange(999);
            }
            RightMenuReqDisp(true);
        }

        // The bound check skips values past the table. For example, Recommend (11) fails 11 < 11,
        // so the title keeps its current type, while ShopCrystal (7) maps to CrystalShop.
        if (subScene != SubScene.Max && (int)subScene < menuTitleAmountTypeData.Length)
        {
            MenuTitleAmount.Type type = menuTitleAmountTypeData[(int)subScene];
            TitleAmountChange(type);
            TitleAmountReqDisp(true);
        }

        {
            // Called again because subScene has changed, so this now returns the incoming
            // sub-shop.
            MenuContentSubBase sub = GetNowSubScene();
            if (sub != null)
            {
                // RunInit must finish before ReqDispIn so the sub-shop is populated before it
                // animates in.
                yield return StartCoroutine(sub.RunInit());
                sub.ReqDispIn();
                while (!sub.IsDispInEnd())
                {
                    yield return 0;
                }
            }
            else if (subScene == SubScene.Recommend)
            {
                menuTweenRecommend.ReqDispIn();
                while (!menuTweenRecommend.IsDispInEnd())
                {
                    yield return 0;
                }
            }
            else
            {
                // 遷移先がない場合はポップの戻り値を確認
                if (this.contentDelivery.PopContent != null)
                {
                    // This branch runs whenever the new sub-scene has no component and is not
                    // Recommend, including Max. The content then pops back to its caller or
                    // changes to backContentId.
                    ContentManager.ReqPopContent(null, this.contentDelivery.OnPopFinished);
                }
                else
                {
                    ContentManager.ReqChangeContentFromClass(backContentId, null, null);
                }
            }
        }

        if (subScene != SubScene.Max)
        {
            while (!RightMenuIsDispInEndAll())
            {
                yield return 0;
            }
        }

        // サーバリクエストの間は何もしたくないので
        yield return 0;

        // Pops the touch lock pushed at the start of this method; the push and the pop must stay
        // paired.
        ResetCanTouchSubScene();
        RetControl();

        // After entering the crystal shop: if purchase is disabled, a notice is shown and the
        // previous sub-scene is restored; otherwise the one-time product request runs.
        if (subScene == SubScene.ShopCrystal)
        {
            if (!isEnableBuyCrystal)
            {
                yield return StartCoroutine(RunCheckDisableBuyCrystal(subScenePre));
            }
            else
            {
                yield return StartCoroutine(RunRequestIAPProduct());
            }
        }

        // ボックスエラー
        if (this.contentDelivery.PopContent == null &&
            subScene != SubScene.ShopCrystal &&
            subScene != SubScene.Max)
        {
            yield return StartCoroutine(RunCheckBoxLimit(subScenePre));
        }
    }

    /// <summary>
    /// Chooses which inventory boxes to check from the current sub-scene. For example, ShopByExp
    /// checks the item, equip and house boxes, and each symbol shop checks the item, equip, ability
    /// and material boxes. The figure box is never checked.
    /// </summary>
    private System.Collections.IEnumerator RunCheckBoxLimit(SubScene returnScene)
    {
        bool checkItemBox = subScene == SubScene.ShopConsume;
        bool checkEquipBox = subScene == SubScene.ShopWeapon ||
                             subScene == SubScene.ShopWear ||
                             subScene == SubScene.ShopAccessory;
        bool checkMaterialBox = subScene == SubScene.ShopMaterial ||
                             subScene == SubScene.ShopRecipe;
        bool checkAbilityBox = false;
        bool checkHouseBox = false;
        bool checkFigureBox = false;
        if (subScene == SubScene.ShopByExp)
        {
            checkItemBox = true;
            checkEquipBox = true;
            checkHouseBox = true;
        }
        else if (subScene == SubScene.ShopSymbolSilver || subScene == SubScene.ShopSymbolGold || subScene == SubScene.ShopSymbolAgito)
        {
            checkItemBox = true;
            checkEquipBox = true;
            checkAbilityBox = true;
            checkMaterialBox = true;
        }

        bool isEnd = false;
        // The callback receives the error type found, and Max means no box was over its limit.
        yield return StartCoroutine(MenuDialogItemError.RunCheckBoxLimitChangeSubScene((MenuDialogItemError.Type _errorType) =>
        {
            isEnd = _errorType != MenuDialogItemError.Type.Max;
        }, gameObject, checkItemBox, checkEquipBox, checkMaterialBox, checkAbilityBox, checkFigureBox, checkHouseBox));

        if (isEnd)
        {
            // この処理に来たということは買い物をしていないのでリストア必要なし
        }
    }

    /// <summary>
    /// Shows a notice naming the crystal currency, highlighted yellow, and then transitions to
    /// returnScene. Worked trace: when Open enters ShopCrystal first, subScenePre is Max, so this
    /// returns to Max and the content exits.
    /// </summary>
    private System.Collections.IEnumerator RunCheckDisableBuyCrystal(SubScene returnScene)
    {
        SetControl(false);
        if (subScene == SubScene.ShopCrystal && !isEnableBuyCrystal)
        {
            string crystalName = MenuUtility.TextColorYellow + TextDataAttributeExtensions.GetNameText(PaymentMethodType.Crystal) + MenuUtility.TextColorWhite;
            string str = MenuUtility.GetText("C_MENU_SHOP_DISABLE_BUY_CRYSTAL", crystalName);
            MenuSimpleDialog dialog = MenuSimpleDialog.Create(str, this.gameObject);
            yield return 0;
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
            yield return 0;
            yield return StartCoroutine(RunChangeSubScene(returnScene));
        }
        RetControl();
    }

    private System.Collections.IEnumerator RunRequestIAPProduct()
    {
        // Returns immediately if the request was already made, if purchase is disabled, or if the
        // crystal shop is not the current sub-scene.
        if (isProductRequested) yield break;
        if (!isEnableBuyCrystal) yield break;
        if (subScene != SubScene.ShopCrystal) yield break;

        SetControl(false);

        bool isError = false;
        if (!isError)
        {
            this.isProductRequested = true;
        }
        else
        {
            SubScene returnScene = SubScene.Max;
            if (this.contentDelivery.PopContent == null)
            {
                returnScene = subScenePre;
                if (returnScene == SubScene.Max)
                {
                    returnScene = SubScene.ShopConsume;
                }
            }
            yield return StartCoroutine(RunChangeSubScene(returnScene));
        }

        RetControl();
    }

    /// <summary>
    /// Maps the current sub-scene to its component. It returns null for Max, for Recommend, and for
    /// every value without a field here.
    /// </summary>
    internal MenuContentSubBase GetNowSubScene()
    {
        MenuContentSubBase sub = null;
        if (subScene == SubScene.ShopConsume)
        {
            sub = subShopConsume;
        }
        else if (subScene == SubScene.ShopByExp)
        {
            sub = subShopByExp;
        }
        else if (subScene == SubScene.ShopCrystal)
        {
            sub = subShopCrystal;
        }
        else if (subScene == SubScene.ShopSymbolSilver)
        {
            sub = subShopSymbolSilver;
        }
        else if (subScene == SubScene.ShopSymbolGold)
        {
            sub = subShopSymbolGold;
        }
        else if (subScene == SubScene.ShopSymbolAgito)
        {
            sub = subShopSymbolAgito;
        }
        return sub;
    }

    /// <summary>
    /// Highlights the right-menu button that groups the sub-scene. Weapon, wear and accessory share
    /// "Equip"; material and recipe share "SynthItem"; the three symbol shops share "Symbol".
    /// Anything else clears the highlight.
    /// </summary>
    private void ChangeRightMenuEffect(SubScene sub)
    {
        if (sub == SubScene.ShopConsume)
        {
            RightMenuSetSelectEffect("Item", 0, true);
        }
        else if (sub == SubScene.ShopCrystal)
        {
            RightMenuSetSelectEffect("Crystal", 0, true);
        }
        else if (sub == SubScene.ShopByExp)
        {
            RightMenuSetSelectEffect("ByExp", 0, true);
        }
        else if (sub == SubScene.ShopWeapon || sub == SubScene.ShopWear || sub == SubScene.ShopAccessory)
        {
            RightMenuSetSelectEffect("Equip", 0, true);
        }
        else if (sub == SubScene.ShopMaterial || sub == SubScene.ShopRecipe)
        {
            RightMenuSetSelectEffect("SynthItem", 0, true);
        }
        else if (sub == SubScene.ShopSymbolSilver || sub == SubScene.ShopSymbolGold || sub == SubScene.ShopSymbolAgito)
        {
            RightMenuSetSelectEffect("Symbol", 0, true);
        }
        else
        {
            RightMenuClearSelectEffect();
        }
    }

    // 右メニュー売却アイコンの更新
    internal void RenewRightMenuSaleIcon()
    {
        // Null means refresh every sub-shop and every icon.
        RenewRightMenuSaleIcon(null);
    }
    /// <summary>
    /// Works in two passes: first each targeted sub-shop recomputes HasSaleItems, then the matching
    /// icons are set from those values. Example: with the gold shop as target, only the gold shop
    /// is recomputed, then the Symbol and SymbolGold icons are updated.
    /// </summary>
    internal void RenewRightMenuSaleIcon(ShopContentSubBase targetShop)
    {
        // 各ショップ状態確認
        if (targetShop == null || targetShop == subShopConsume) { subShopConsume.RenewHasSaleItems(); }
        if (targetShop == null || targetShop == subShopByExp) { subShopByExp.RenewHasSaleItems(); }
        if (targetShop == null || targetShop == subShopCrystal) { subShopCrystal.RenewHasSaleItems(); }
        if (targetShop == null || targetShop == subShopSymbolSilver) { subShopSymbolSilver.RenewHasSaleItems(); }
        if (targetShop == null || targetShop == subShopSymbolGold) { subShopSymbolGold.RenewHasSaleItems(); }
        if (targetShop == null || targetShop == subShopSymbolAgito) { subShopSymbolAgito.RenewHasSaleItems(); }

        // メニューアイコンの有効化
        if (targetShop == null || targetShop == subShopConsume) { rightMenu.SetEnableSaleIcon("Item", 0, subShopConsume.HasSaleItems); }
        if (targetShop == null || targetShop == subShopByExp) { rightMenu.SetEnableSaleIcon("ByExp", 0, subShopByExp.HasSaleItems); }
        if (targetShop == null || targetShop == subShopCrystal) { rightMenu.SetEnableSaleIcon("Crystal", 0, subShopCrystal.HasSaleItems); }
        // The parent Symbol icon is the OR of all three symbol shops, so it is refreshed whenever
        // any one of them is the target.
        if (targetShop == null || targetShop == subShopSymbolSilver || targetShop == subShopSymbolGold || targetShop == subShopSymbolAgito) { rightMenu.SetEnableSaleIcon("Symbol", 0, subShopSymbolSilver.HasSaleItems || subShopSymbolGold.HasSaleItems || subShopSymbolAgito.HasSaleItems); }

        // シンボルupは、SubMenuの方にも表示
        if (targetShop == null || targetShop == subShopSymbolSilver) { rightMenu.SetEnableSaleIcon("SymbolSilver", 0, subShopSymbolSilver.HasSaleItems); }
        if (targetShop == null || targetShop == subShopSymbolGold) { rightMenu.SetEnableSaleIcon("SymbolGold", 0, subShopSymbolGold.HasSaleItems); }
        if (targetShop == null || targetShop == subShopSymbolAgito) { rightMenu.SetEnableSaleIcon("SymbolAgito", 0, subShopSymbolAgito.HasSaleItems); }
    }

    /// <summary>
    /// Enables or disables only the main buttons: the first three entries of buttonData, or the
    /// first four of buttonDataSymbol. The symbol sub-menu buttons after them are left unchanged.
    /// </summary>
    internal void SetRightMenuDisable(bool sw)
    {
        ShopSymbolDisp dispType = getEventGachaDisplay();
        if (dispType == ShopSymbolDisp.AllHide)
        {
            for (int i = 0; i < 3; i++)
            {
                if (sw)
                {
                    RightMenuButtonDisable(buttonData[i].baseName, buttonData[i].groupId);
                }
                else
                {
                    RightMenuButtonEnable(buttonData[i].baseName, buttonData[i].groupId);
                }
            }
        }
        else if (dispType == ShopSymbolDisp.AllDisp)
        {
            for (int i = 0; i < 4; i++)
            {
                if (sw)
                {
                    RightMenuButtonDisable(buttonDataSymbol[i].baseName, buttonDataSymbol[i].groupId);
                }
                else
                {
                    RightMenuButtonEnable(buttonDataSymbol[i].baseName, buttonDataSymbol[i].groupId);
                }
            }
        }
    }

    /// <summary>
    /// Shows a back-type dialog with touch locked for its duration. Control is not locked here, so
    /// callers that need that must do it themselves.
    /// </summary>
    internal System.Collections.IEnumerator RunDispDialog(string textKey)
    {
        SetCanTouchSubScene(false);
        string str = MenuUtility.GetText(textKey);
        MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Back, str);
        yield return 0;
        yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
        MenuUtility.Destroy(dialog.gameObject);
        ResetCanTouchSubScene();
    }

    internal bool IsNowSubSceneShopSymbol()
    {
        bool result = (subScene == SubScene.ShopSymbolSilver || subScene == SubScene.ShopSymbolGold || subScene == SubScene.ShopSymbolAgito);
        return result;
    }

    #region シークレットセール割引商品リスト取得系処理
    /// <summary>
    /// The list is cleared before the request, so a failed request leaves it null. The timestamp is
    /// updated only on success, so it keeps the previous value on failure.
    /// </summary>
    private System.Collections.IEnumerator RunGetDiscountItemList()
    {
        listDiscountShopData = null;
        var msgDiscountList = new MessageShopGetDiscountItemList(null)
        {
            IsShopContent = true,
        };
        yield return StartCoroutine(MenuMessage.Run(msgDiscountList, MenuMessage.ErrorAction.Cont));
        if (msgDiscountList.isSuccess)
        {
            listDiscountShopData = msgDiscountList.DiscountItemsArray;
            lastUpdateDiscountListTime = GameManager.ServerTime;
        }
    }

    /// <summary>
    /// Values of zero or less give AllHide and values of one or more give AllDisp, so every integer
    /// maps to one of the two.
    /// </summary>
    internal ShopSymbolDisp getEventGachaDisplay()
    {
        ShopSymbolDisp dispType = ShopSymbolDisp.AllDisp;

        int val = Database<GameConstantDatabase, GameConstantData>.Get("SYMBOL_SHOP_DISPLAY").IntValue;
        if (val <= 0)
        {
            dispType = ShopSymbolDisp.AllHide;
        }
        else if (val >= 1)
        {
            dispType = ShopSymbolDisp.AllDisp;
        }

        return dispType;
    }
    /// <summary>
    /// Locks control and touch, shows the update notice, refetches the list, updates the sale
    /// icons, and then re-runs RunChangeSubScene on the current sub-scene. That runs RunEnd and
    /// RunInit again so the sub-shop rebuilds from the new list.
    /// </summary>
    private System.Collections.IEnumerator RunDispDialogAndUpdateDiscountItemList()
    {
        SetControl(false);
        SetCanTouchSubScene(false); // イベント商品グループからは更新させない
        // Cleared before the first yield so a request made while the dialog is open is not lost.
        isUpdateDiscountListRequested = false;
        string str = MenuUtility.GetText("C_MENU_SALE_SHOP_MESSAGE_UPDATE");
        MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, str);
        yield return 0;
        yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
        MenuUtility.Destroy(dialog.gameObject);
        yield return StartCoroutine(RunGetDiscountItemList());
        RenewRightMenuSaleIcon();
        yield return StartCoroutine(RunChangeSubScene(subScene)); // ★暫定対応
        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Pushes a touch state; only the most recent one decides CanTouchSubScene.
    /// </summary>
    internal void SetCanTouchSubScene(bool enable)
    {
        listCanTouchSubSceneStack.Add(enable);
    }
    internal void ResetCanTouchSubScene()
    {
        // Each call must pair with an earlier SetCanTouchSubScene. Popping an empty list makes
        // RemoveAt(-1) throw.
        listCanTouchSubSceneStack.RemoveAt(listCanTouchSubSceneStack.Count - 1);
    }
    internal void SendRequestToUpdateDiscountItemList()
    {
        // Only raises the flag; LateUpdate starts the refresh on a frame when touch is allowed.
        isUpdateDiscountListRequested = true;
    }

    /// <summary>
    /// While a sub-shop other than the crystal shop is shown and touchable, a refresh starts when
    /// the server date has moved past the last fetch or a refresh was requested. The coroutine
    /// pushes false before its first yield, so CanTouchSubScene is false on later frames and the
    /// refresh does not start twice.
    /// </summary>
    internal void LateUpdate()
    {
        // 処理順を縛りたいのでLateUpdate
        ShopContentSubBase shopContentSubBase = GetNowSubScene() as ShopContentSubBase;
        if (shopContentSubBase != null && subScene != SubScene.Max && subScene != SubScene.ShopCrystal && CanTouchSubScene)
        {
            DateTime now = GameManager.ServerTime;
            // With no successful fetch yet, the clock starts now, so the first change of date
            // triggers a refresh.
            if (!lastUpdateDiscountListTime.HasValue)
            {
                lastUpdateDiscountListTime = now;
            }
            // Compares calendar dates only. For example, a fetch at 23:59 and a check at 00:00 the
            // next day differ and trigger a refresh, while 00:01 and 23:59 on the same day do not.
            if (lastUpdateDiscountListTime.Value.Date != now.Date || isUpdateDiscountListRequested)
            {
                StartCoroutine(RunDispDialogAndUpdateDiscountItemList());
                isUpdateDiscountListRequested = false; // リクエスト完了（エラーで失敗してもフラグは落とす）
            }
        }
    }
    #endregion
    #region 右メニュー <back>
    internal System.Collections.IEnumerator OnRightMenuButtonBackStart()
    {
        _Log.W("ShopContent.OnRightMenuButtonBackStart() S");

        // Paired with the pop in OnRightMenuButtonBackEnd.
        SetCanTouchSubScene(false);

        _Log.W("ShopContent.OnRightMenuButtonBackStart() E");
        yield break;
    }
    internal System.Collections.IEnumerator OnRightMenuButtonBackEnd()
    {
        _Log.W("ShopContent.OnRightMenuButtonBackEnd() S");

        ResetCanTouchSubScene();

        _Log.W("ShopContent.OnRightMenuButtonBackEnd() E");
        yield break;
    }

    internal IEnumerator OnRightMenuButtonBack()
    {
        _Log.W("ShopContent.OnRightMenuButtonBack() S");

        // Defaults to leaving, so paths without a confirmation message leave the content directly.
        bool isChangeScene = true;

        SetCanTouchSubScene(false);

        _Log.W("ReqMode:" + contentDelivery.ReqMode + " isBuyCrystal:" + subShopCrystal.isBuyCrystal);

        // Tests ReqMode, the mode the content was opened with, not the current sub-scene. The
        // prompt appears only when the shop was opened for crystals and none were bought.
        if (contentDelivery.ReqMode == SubScene.ShopCrystal && subShopCrystal.isBuyCrystal == false)
        {
            string strKey = null;
            PurchasePathType type = contentDelivery.GetPurchasePathType;
            _Log.W("type:" + type);
            if (type == PurchasePathType.MissionGameOver)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_MISSION";
            }
            else if (type == PurchasePathType.RaidMissionGameOver)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_RAID_MISSION";
            }
            else if (type == PurchasePathType.MissionSelectShortageAct)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_MISSION_SELECT";
            }
            else if (type == PurchasePathType.RaidShortageAct)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_RAID";
            }
            else if (type == PurchasePathType.GachaShortageCrystal)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_GACHA";
            }
            else if (type == PurchasePathType.SynthGenerateRecovery || type == PurchasePathType.SynthReinforceRecovery)
            {
                strKey = "C_MENU_SHOP_RETURN_DONT_BUY_CRYSTAL_SYNTH";
            }
            if (strKey != null)
            {
                MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.BackStay, MenuUtility.GetText(strKey), this.gameObject);
                yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
                // Leaves only if the first dialog button was chosen; otherwise the shop stays
                // open.
                isChangeScene = dialog.result == MenuSimpleDialog.Result.Button1;
                MenuUtility.Destroy(dialog.gameObject);
            }
        }

        if (isChangeScene)
        {
            // Max makes RunChangeSubScene end the current sub-shop and then pop or change the
            // content.
            yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
        }

        ResetCanTouchSubScene();

        _Log.W("ShopContent.OnRightMenuButtonBack() E");
    }
    #endregion
    #region 右メニュー クリスタル
    internal IEnumerator OnRightMenuButtonCrystal()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        // Pressing the button for the sub-scene already shown changes nothing but still takes and
        // releases the locks.
        if (subScene != SubScene.ShopCrystal)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopCrystal));
        }

        ResetCanTouchSubScene();
        RetControl();
    }
    #endregion
    #region 右メニュー 経験値工房
    internal IEnumerator OnRightMenuButtonByExp()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        if (subScene != SubScene.ShopByExp)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopByExp));
        }

        ResetCanTouchSubScene();
        RetControl();
    }
    #endregion
    #region 右メニュー j「シンボルチケット」と「シンボルアップ(金、銀、アギト)」を切り替えて表示する
    /// <summary>
    /// Saves the current sub-scene and opens the sub menu whose group matches the 40 used by the
    /// three symbol sub buttons. The touch lock pushed here is not popped here; it is popped by
    /// whichever symbol sub button or the mask handler closes the sub menu.
    /// </summary>
    internal IEnumerator OnRightMenuButtonSymbol()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        subSceneSubMenuBak = subScene;
        RightMenuSetSelectEffect("Symbol", 0, true);
        RightMenuReqDispSubMenuIn(40);
        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();
    }

    /// <summary>
    /// Closes the sub menu and switches to the silver symbol shop. ResetCanTouchSubScene here pops
    /// the lock pushed by OnRightMenuButtonSymbol, so this handler pushes none of its own.
    /// </summary>
    internal IEnumerator OnRightMenuButtonSymbolSilver()
    {
        SetControl(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopSymbolSilver)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolSilver));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Same flow as the silver handler, for the gold symbol shop, popping the lock left by
    /// OnRightMenuButtonSymbol.
    /// </summary>
    internal IEnumerator OnRightMenuButtonSymbolGold()
    {
        SetControl(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopSymbolGold)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolGold));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Same flow as the silver handler, for the Agito symbol shop, popping the lock left by
    /// OnRightMenuButtonSymbol.
    /// </summary>
    internal IEnumerator OnRightMenuButtonSymbolAgito()
    {
        SetControl(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopSymbolAgito)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolAgito));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }
    #endregion
    #region 右メニュー j「合成品」と「道具」を切り替えて表示する
    /// <summary>
    /// A main-menu button, so it pushes and pops its own lock. It also closes any open sub menu
    /// before switching to the consume shop.
    /// </summary>
    internal IEnumerator OnRightMenuButtonItem()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopConsume)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopConsume));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Enters the equipment shops at the weapon tab.
    /// </summary>
    internal IEnumerator OnRightMenuButtonEquip()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopWeapon)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopWeapon));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }
    

    /// <summary>
    /// Opens the synthesis sub menu and saves the current sub-scene. Its touch lock is popped by
    /// the material, recipe or mask handler.
    /// </summary>
    internal IEnumerator OnRightMenuButtonSynthItem()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        subSceneSubMenuBak = subScene;
        RightMenuSetSelectEffect("SynthItem", 0, true);
        RightMenuReqDispSubMenuIn(30);
        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();
    }

    /// <summary>
    /// Runs when the sub menu is dismissed without a choice. It restores the highlight of the
    /// sub-scene saved when the sub menu opened and pops the lock the opening handler left.
    /// </summary>
    internal IEnumerator OnRightMenuSubMenuMask()
    {
        SetControl(false);

        ChangeRightMenuEffect(subSceneSubMenuBak);
        RightMenuReqDispSubMenuOut();
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Pops the lock left by OnRightMenuButtonSynthItem, so it pushes none of its own.
    /// </summary>
    internal IEnumerator OnRightMenuButtonMaterial()
    {
        SetControl(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopMaterial)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopMaterial));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Pops the lock left by OnRightMenuButtonSynthItem, so it pushes none of its own.
    /// </summary>
    internal IEnumerator OnRightMenuButtonRecipe()
    {
        SetControl(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopRecipe)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopRecipe));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    /// <summary>
    /// Unlike the material and recipe handlers, this pushes and pops its own lock.
    /// </summary>
    internal IEnumerator OnRightMenuButtonEquipWeapon()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopWeapon)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopWeapon));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonEquipWear()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopWear)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopWear));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonEquipAccessory()
    {
        SetControl(false);
        SetCanTouchSubScene(false);

        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.ShopAccessory)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopAccessory));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        ResetCanTouchSubScene();
        RetControl();
    }
    #endregion
    #region エラー応答のコンテント終了
    /// <summary>
    /// After an item error dialog, refreshes the shown count on every record of the current
    /// sub-shop's list, then repeats the box-limit check.
    /// </summary>
    internal IEnumerator OnMenuDialogItemErrorContentPopFinished()
    {
        MenuContentSubBase sub = GetNowSubScene();
        if (sub != null)
        {
            foreach (GameObject obj in sub.recordListOutside.GetList())
            {
                MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
                record.RenewItemNum();
            }
        }
        // ボックスエラー
        yield return StartCoroutine(RunCheckBoxLimit(subScenePre));
    }
    #endregion

    /// <summary>
    /// Title tab to the left: the gold and Agito shops go to silver. Any other sub-scene only takes
    /// and releases control.
    /// </summary>
    internal IEnumerator OnMenuTitleButtonLeft()
    {
        SetControl(false);

        if (subScene == SubScene.ShopSymbolSilver)
        {
            // nop.
        }
        else if (subScene == SubScene.ShopSymbolGold)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolSilver));
        }
        else if (subScene == SubScene.ShopSymbolAgito)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolSilver));
        }

        RetControl();
    }

    /// <summary>
    /// In the crystal and consume shops this shows the paid, free and total crystal counts. In the
    /// symbol shops it goes to gold from silver or Agito.
    /// </summary>
    internal IEnumerator OnMenuTitleButtonRight()
    {
        SetControl(false);

        if (subScene == SubScene.ShopCrystal || subScene == SubScene.ShopConsume)
        {
            UserData userData = GameManager.UserData.ReferenceValue;
            MenuDialogCrystalDetail dialog = MenuDialogCrystalDetail.Create(panelRoot.gameObject);
            dialog.Init(this.gameObject, userData.PaidCrystal, userData.FreeCrystal, userData.TotalCrystal);
            yield return StartCoroutine(MenuDialogCrystalDetail.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
            dialog = null;
        }
        else if (subScene == SubScene.ShopSymbolSilver)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolGold));
        }
        else
        {
            if (subScene == SubScene.ShopSymbolGold)
            {
                // nop.
            }
            else if (subScene == SubScene.ShopSymbolAgito)
            {
                yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolGold));
            }
        }

        RetControl();
    }

    /// <summary>
    /// Second right title tab: the silver and gold shops go to Agito.
    /// </summary>
    internal IEnumerator OnMenuTitleButtonRight2()
    {
        SetControl(false);

        if (subScene == SubScene.ShopSymbolSilver)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolAgito));
        }
        else if (subScene == SubScene.ShopSymbolGold)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.ShopSymbolAgito));
        }
        else if (subScene == SubScene.ShopSymbolAgito)
        {
            // nop
        }

        RetControl();
    }
}
