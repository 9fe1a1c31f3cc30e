/*
 * Runs the "generate" page of the item synthesis screen. RunInit builds one record per owned
 * recipe that matches the current category and parks it in the waiting-room group. The filter
 * dialog then picks which records move into the visible list. Picking a record swaps the list for
 * a detail panel showing materials, cost, gil and success rate. The synth button passes the box
 * check and the confirm dialog, sends the produce request and plays the demo. Most handlers lock
 * input with content.SetControl(false), wait for each tween by yielding a frame at a time, then
 * call RetControl. selectRecordRecipe, materialNum, messageRecieve and the saved scroll fields
 * link these steps.
 */
using System;
using System.Collections.Generic;
using System.Collections;

/// アイテム合成画面関連.
[Serializable]
sealed class ItemSynthContentSubGenerate : ItemSynthContentSubBase
{
    /// <summary>
    /// Holds every recipe record built by RunInit, whether or not it passes the current filter.
    /// Each refilter reads from here, so a record stays alive while hidden.
    /// </summary>
    List<ItemSynthContentRecordRecipe> listAllRecord = new List<ItemSynthContentRecordRecipe>();
    [UnityEngine.SerializeField]
    UnityEngine.GameObject recordRecipeSource = null;
    [UnityEngine.SerializeField]
    UnityEngine.GameObject recordMaterialSource = null;
    [UnityEngine.SerializeField]
    MenuTween tweenDetail = null;
    [UnityEngine.SerializeField]
    UILabel labelItemName = null;
    [UnityEngine.SerializeField]
    UISprite spriteItemNameBase = null;
    [UnityEngine.SerializeField]
    UILabel labelLevel = null;
    [UnityEngine.SerializeField]
    UILabel labelDescription = null;
    [UnityEngine.SerializeField]
    UILabel labelCost = null;
    [UnityEngine.SerializeField]
    UILabel labelGil = null;
    [UnityEngine.SerializeField]
    ItemIconSetter itemIcon = null;
    [UnityEngine.SerializeField]
    UISprite spriteRarity = null;
    [UnityEngine.SerializeField]
    UISprite spriteButtonGenerate = null;
    [UnityEngine.SerializeField]
    MenuDecimalSprite decimalSuccessRate = null;
    [UnityEngine.SerializeField]
    MenuNumberSprite numberFailedCount = null;
    [UnityEngine.SerializeField]
    MenuButtonSetterSimple buttonArrowUp = null;
    [UnityEngine.SerializeField]
    MenuButtonSetterSimple buttonArrowDown = null;

    /// <summary>
    /// Created lazily in RunInit and destroyed in RunEnd. ReqDisp and the IsDisp checks use it
    /// without a null check, so they assume RunInit has run.
    /// </summary>
    MenuFilterSortBundleSell dialogFilter = null;
    /// <summary>
    /// Materials list inside the detail panel, parented under tweenDetail. It is rebuilt on each
    /// RunInit, and Update skips its work while this is null.
    /// </summary>
    RecordList recordListMaterials = null;

    /// <summary>
    /// RunChangeDetail sets entry 0 as the product name background.
    /// </summary>
    string[] ProductItemNameBgSpriteNames = new string[]
    {
        "uiWindowNameBaseCommon",
        "uiWindowNameBaseUnCommon",
        "uiWindowNameBaseRare",
        "uiWindowNameBaseSRare"
    };

    /// <summary>
    /// Order matters: the base init comes first, then the filter dialog, then the outer list.
    /// Records are built next, then filtered into view, and the materials list is made last.
    /// </summary>
    internal override IEnumerator RunInit()
    {
        yield return StartCoroutine(base.RunInit());
        ItemSynthContent synthContent = (ItemSynthContent)content;

        // Cleared first so that running init again does not keep records from the earlier pass in
        // the filter source.
        listAllRecord.Clear();

        // 検索・並び替えダイアログ.
        if (dialogFilter == null)
        {
            // Reused on a later init; it is only created again after RunEnd has set it to null.
            dialogFilter = MenuFilterSortBundleSell.Create(gameObject);
        }

        // Defaults to the synth-item layout when neither the equip flag nor the ability flag is
        // set.
        MenuFilterSortBundleSell.DispType type = MenuFilterSortBundleSell.DispType.GenerateSynthItem;
        if (synthContent.IsCategoryEquip)
        {
            type = MenuFilterSortBundleSell.DispType.GenerateEquip;
        }
        else if (synthContent.IsCategoryAbility)
        {
            type = MenuFilterSortBundleSell.DispType.GenerateAbility;
        }
        dialogFilter.Init(type, gameObject);

        // リスト作成.
        UnityEngine.Rect rectClip = new UnityEngine.Rect(0.0f, 176.0f, 768.0f, 464.0f);
        UnityEngine.Rect rectScrollBar = new UnityEngine.Rect(300.0f, -180.0f, 11.0f, 310.0f);
        // The outer list must exist before the empty-list text is set and before records are
        // filtered into it.
        yield return StartCoroutine(RunRecordListInit(gameObject, 168.0f, rectClip, rectScrollBar));

        // リストが無い時の表示情報.
        recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_ITEMSYNTH_LIST_EMPTY", synthContent.categoryName));

        // 持っているレシピの一覧.
        List<OwnedItemSynthRecipeData> listOwned = GameManager.ItemSynthRecipes.ReferenceValue;

        // Entries without recipe data are skipped, and so are products whose category does not fit
        // the active tab. The synth-item tab accepts both Material and ItemSynthRecipe products.
        // Example: on the equip tab, an Ability product fails the check at the equip line and gets
        // no record.
        int dataNum = listOwned.Count;
        for (int idx = 0; idx < dataNum; idx++)
        {
            ItemSynthRecipeData recipesData = listOwned[idx].itemData.itemSynthRecipeData;
            if (recipesData == null)
            {
                continue;
            }

            ItemCategory category = recipesData.itemDataProduct.category_id;
            if (synthContent.IsCategoryEquip && category != ItemCategory.Equippable)
            {
                continue;
            }
            if (synthContent.IsCategoryAbility && category != ItemCategory.Ability)
            {
                continue;
            }
            if (synthContent.IsCategorySynthItem && category != ItemCategory.Material && category != ItemCategory.ItemSynthRecipe)
            {
                continue;
            }

            // Each record is a fresh clone of recordRecipeSource. It is not shown yet;
            // RunRenewListFiltering decides that.
            ItemSynthContentRecordRecipe record = MenuUtility.Clone<ItemSynthContentRecordRecipe>(null, this.recordRecipeSource.gameObject);
            record.Init(listOwned[idx], gameObject, false);
            AddRecordWaitingRoom(record);
        }

        // 一覧をリストに反映.
        yield return StartCoroutine(RunRenewListFiltering());

        // 素材表示用のリスト作成.
        if (recordListMaterials != null)
        {
            MenuUtility.Destroy(recordListMaterials.gameObject);
            recordListMaterials = null;
        }
        // Any earlier materials list is destroyed before this one is made, so repeated inits do
        // not stack lists. Its view height is ListMaterialH.
        recordListMaterials = RecordList.Create(tweenDetail.gameObject);
        recordListMaterials.InitInside(gameObject, content.atlas, RecordMaterialCellH, new UnityEngine.Rect(180.0f, -64.0f, 600.0f, ListMaterialH), new UnityEngine.Rect(9999.0f, 9999.0f, 11.0f, 360.0f), 18);
        MenuUtility.SetLocalPositionY(recordListMaterials.gameObject, 22.0f);  // dialogGenerateConfirmより下側にしておく(画像の関係で).
        yield return 0;
    }

    /// <summary>
    /// Tears down the filter dialog and the record list before the base end runs.
    /// </summary>
    internal override IEnumerator RunEnd()
    {
        _Log.W("ItemSynthContentSubGenerate.RunEnd() S");
        if (dialogFilter != null)
        {
            MenuUtility.Destroy(dialogFilter.gameObject);
            dialogFilter = null;
        }

        listAllRecord.Clear();

        yield return StartCoroutine(base.RunEnd());
        _Log.W("ItemSynthContentSubGenerate.RunEnd() E");
    }

    /// <summary>
    /// Registers a record as a filter candidate and parents it under the hidden waiting-room group
    /// until filtering places it in the list.
    /// </summary>
    internal void AddRecordWaitingRoom(ItemSynthContentRecordRecipe record)
    {
        listAllRecord.Add(record);
        Utility.SetParent(groupRecordWaitingRoom, record.gameObject);
    }

    /// <summary>
    /// Serves as both the material row height and the step of one arrow press. ListMaterialH = 42 ×
    /// 3 = 126, so three material rows are visible at once.
    /// </summary>
    static readonly float RecordMaterialCellH = 42.0f;
    static readonly float ListMaterialH = RecordMaterialCellH * 3.0f;

    /// <summary>
    /// Runs every frame. Each arrow looks disabled once the list reaches that end: at ScrollMin the
    /// up arrow is dimmed. Both arrows are hidden when all rows fit.
    /// </summary>
    void Update()
    {
        if (recordListMaterials != null)
        {
            float pos   = recordListMaterials.ScrollPos;
            bool  isFit = recordListMaterials.IsFit;
            MenuUtility.ButtonSpriteEnable(buttonArrowUp.gameObject.GetComponent<UISprite>(), pos > recordListMaterials.ScrollMin, true);
            MenuUtility.ButtonSpriteEnable(buttonArrowDown.gameObject.GetComponent<UISprite>(), pos < recordListMaterials.ScrollMax, true);
            buttonArrowUp.gameObject.SetActive(!isFit);
            buttonArrowDown.gameObject.SetActive(!isFit);
        }
    }

    /// <summary>
    /// The filter dialog animates in and out with the list. The IsDispInEnd and IsDispOutEnd
    /// overrides report done only when both have finished.
    /// </summary>
    public override void ReqDisp(bool blIn, float addDelay)
    {
        base.ReqDisp(blIn, addDelay);
        dialogFilter.ReqDisp(blIn, addDelay);
    }
    public override bool IsDispInEnd()
    {
        bool bl = (
            base       .IsDispInEnd() &&
            dialogFilter.IsDispInEnd()
        );
        return bl;
    }
    public override bool IsDispOutEnd()
    {
        bool bl = (
            base       .IsDispOutEnd() &&
            dialogFilter.IsDispOutEnd()
        );
        return bl;
    }

    /// <summary>
    /// Passes false, so bundle-sell mode is left as it is.
    /// </summary>
    IEnumerator RunRenewListFiltering()
    {
        yield return StartCoroutine(RunRenewListFiltering(false));
    }
    /// <summary>
    /// Hides the list and returns every shown record to the waiting room. It then lets the dialog
    /// filter and sort listAllRecord and adds the result back. Finally it restores the saved scroll
    /// position and shows the list again.
    /// </summary>
    IEnumerator RunRenewListFiltering(bool isBundleSellForceDisable)
    {
        _Log.W("ItemSynthContentSubGenerate.RunRenewListFiltering() S");
        content.SetControl(false);

        RecordList recordList = recordListOutside;
        {
            // リストの表示をアウトさせる.
            ReqDisp(false, 0.0f);
            while (!IsDispOutEnd())
            {
                yield return 0;
            }
        }
        // Bundle-sell mode is switched off only when forced and only if the dialog is currently in
        // that mode.
        if (isBundleSellForceDisable && dialogFilter.IsBundleSell)
        {
            yield return StartCoroutine(dialogFilter.OnClickButtonBundleSellLeft());
        }

        // リストを空にする.
        recordList.SubRecordAll(groupRecordWaitingRoom);

        // フィルタリングをかける.
        List<ItemSynthContentRecordRecipe> sortedList = dialogFilter.Filtering(listAllRecord);

        // 整理したリストを並べる.
        foreach (ItemSynthContentRecordRecipe record in sortedList)
        {
            // Icons are requested only for records that pass the filter.
            recordList.AddRecord(record.gameObject, false);
            record.ReqItemIconSet();
        }
        recordList.ReAlignment();
        recordListOutside.StopScroll();
        // The saved position is read before ResetLastScrollPos clears it, so each saved position
        // is applied once.
        recordListOutside.ReqScroll(GetLastScrollPos(), 0.0f);
        ResetLastScrollPos();

        // リストの表示をインさせる.
        ReqDisp(true, 0.0f);
        while (!IsDispInEnd())
        {
            yield return 0;
        }

        content.RetControl();
        _Log.W("ItemSynthContentSubGenerate.RunRenewListFiltering() E");
    }

    /// <summary>
    /// Category and owned id identify the record to return to; lastScrollPos is the fallback raw
    /// offset. Zero in either key means no record was saved.
    /// </summary>
    ItemCategory lastItemCategory = 0;
    int          lastOwnItemid    = 0;
    float        lastScrollPos    = 0.0f;
    /// <summary>
    /// Setting every field to zero means GetLastScrollPos will return 0, the top of the list.
    /// </summary>
    void ResetLastScrollPos()
    {
        lastItemCategory = 0;
        lastOwnItemid    = 0;
        lastScrollPos    = 0.0f;
    }
    /// <summary>
    /// Saves only the raw scroll offset, with no record to look for.
    /// </summary>
    internal void SetLastScrollPos()
    {
        SetLastScrollPos(null);
    }
    void SetLastScrollPos(ItemSynthContentRecordRecipe record)
    {
        // If the outer list does not exist yet, nothing is saved and the earlier values stay.
        if (recordListOutside == null)
        {
            return;
        }

        ResetLastScrollPos();
        if (record != null)
        {
            lastItemCategory = record.ownedData.ItemCategory;
            lastOwnItemid    = record.ownedData.id;
        }
        lastScrollPos = recordListOutside.ScrollPos;
    }
    /// <summary>
    /// When both keys are positive, it searches the current list for the record with the same
    /// category and owned id and returns that record's top position. This works even if sorting
    /// moved the record. If the record was filtered out, it falls back to the raw offset.
    /// </summary>
    float GetLastScrollPos()
    {
        float pos = lastScrollPos;
        if (lastItemCategory > 0 && lastOwnItemid > 0)
        {
            UnityEngine.GameObject res = null;
            foreach (UnityEngine.GameObject go in recordListOutside.GetList())
            {
                ItemSynthContentRecordRecipe record = go.GetComponent<ItemSynthContentRecordRecipe>();
                if (record == null)
                {
                    continue;
                }
                OwnedItemSynthRecipeData ownedData = record.ownedData;
                if (ownedData == null)
                {
                    continue;
                }

                if (lastItemCategory == ownedData.ItemCategory &&
                    lastOwnItemid    == ownedData.id)
                {
                    res = go;
                    break;
                }
            }
            if (res != null)
            {
                pos = recordListOutside.GetRecordPosInfo(res).top;
            }
        }
        return pos;
    }

    /// <summary>
    /// Fills the detail panel from the record's data in one pass; it yields nothing before ending.
    /// </summary>
    IEnumerator RunChangeDetail(ItemSynthContentRecordRecipe record)
    {
        _Log.W("ItemSynthContentSubGenerate.RunChangeDetail() S");

        ItemSynthRecipeData data     = record.recipeData;

        MenuUtility.ChangeSpriteTexture(spriteItemNameBase, ProductItemNameBgSpriteNames[0]);
        MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(record.rarityCategory));
        // Turns the ratio into a percent: 0.75 displays as 75.
        decimalSuccessRate.Value = record.successRate * 100.0f;
        numberFailedCount. Value = record.FailedCount;

        labelItemName.text       = data.itemDataProduct.name;
        labelDescription.text    = data.itemDataProduct.commonItemData.description;

        // 素材リストの作成.
        recordListMaterials.RemoveRecordAll();
        {
            // The first row is a recipe header row, so material rows start at index 1. The
            // tutorial relies on this order.
            ItemSynthContentRecordMaterial recordMaterial = MenuUtility.Clone<ItemSynthContentRecordMaterial>(null, recordMaterialSource.gameObject);
            recordMaterial.InitRecipe(data);
            recordListMaterials.AddRecord(recordMaterial.gameObject);
        }
        // [idx,0] holds the needed count and [idx,1] the owned count for each of the six slots.
        // materialNum counts only the filled slots. Example: slots 0, 1 and 3 filled gives three
        // material rows and materialNum 3, which RunSynthDemo later receives.
        int[,] numArray = record.materialNumArray;
        materialNum = 0;
        for (int idx = 0; idx < 6; idx++)
        {
            ItemData itemData = data.itemDataMaterial[idx];
            if (itemData == null)
            {
                continue;
            }
            materialNum++;

            int needNum   = numArray[idx, 0];
            int ownedNum  = numArray[idx, 1];

            ItemSynthContentRecordMaterial recordMaterial = MenuUtility.Clone<ItemSynthContentRecordMaterial>(null, recordMaterialSource.gameObject);
            recordMaterial.InitMaterialDetail(itemData, needNum, ownedNum);
            recordListMaterials.AddRecord(recordMaterial.gameObject);
        }
        // Each newly selected recipe's materials open from the top.
        recordListMaterials.ReqScrollMin(0.0f);

        // The cost is always light yellow, while gil turns red when the cost exceeds it. Example:
        // a cost of 12,000 against 8,500 gil shows the gil in red; "#,0" groups the thousands.
        long nowGil  = GameManager.UserData.ReferenceValue.gill;
        long cost    = data.cost;
        string strCol = MenuUtility.TextColorLightYellow;
        if (cost > nowGil)
        {
            strCol = MenuUtility.TextColorRed;
        }
        labelCost.text  = MenuUtility.TextColorLightYellow + cost.ToString("#,0");
        labelGil .text  = strCol                           + nowGil.ToString("#,0");
        labelLevel.text = MenuUtility.GetLevelString(data.itemDataProduct);
        itemIcon.ReqSet(data.itemDataProduct);
        itemIcon.RenewDispFrame(true);

        // 生成ボタンの有効無効色を設定.
        MenuUtility.ButtonSpriteEnable(spriteButtonGenerate, record.synthPossible);

        _Log.W("ItemSynthContentSubGenerate.RunChangeDetail() E");
        yield break;
    }

    /// <summary>
    /// Set by OnClickRecipeRecord. The produce request and SetSendDataMaterial read it without a
    /// null check, so a recipe must be chosen before synthesis.
    /// </summary>
    internal ItemSynthContentRecordRecipe selectRecordRecipe = null;
    /// <summary>
    /// Sends the produce request. messageRecieve is set only when the call reports Success and
    /// NetworkDefinition.bIsGeneratingFail is false. OnClickButtonSynth chooses between its two
    /// paths on whether it is null.
    /// </summary>
    IEnumerator RunMessageProduceItem(int rateUpItemId)
    {
        _Log.W("ItemSynthContentSubGenerate.RunMessageProduceItem() S");
        content.SetControl(false);

        // Level and job level are recorded before the request is sent.
        beforeLv    = GameManager.UserData.ReferenceValue.level;
        beforeJobLv = GameManager.UserData.ReferenceValue.job_level;

        OwnedItemSynthRecipeData ownedData = selectRecordRecipe.ownedData;

        // Reset so that a result from an earlier synthesis cannot carry into this one.
        messageRecieve = null;
        MessageSynthesisProduceItem.MessageSendData sendData = new MessageSynthesisProduceItem.MessageSendData();
        if (ownedData != null)
        {
            sendData.user_item_synth_recipe_id = ownedData.id;

            // Each of the six recipe slots fills its own material id list.
            SetSendDataMaterial(sendData, 0);
            SetSendDataMaterial(sendData, 1);
            SetSendDataMaterial(sendData, 2);
            SetSendDataMaterial(sendData, 3);
            SetSendDataMaterial(sendData, 4);
            SetSendDataMaterial(sendData, 5);

            int ownedItemId = 0;
            // A rateUpItemId of zero or less means no rate-up item and sends 0. Otherwise the
            // owned stack found by GetOwnedItemOne is sent.
            if (rateUpItemId > 0)
            {
                ownedItemId = MenuUtility.GetOwnedItemOne(rateUpItemId).id;
            }
            sendData.user_consumable_item_stack_id = ownedItemId;
        }

        if (ownedData != null)
        {
            MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

            // @20120604 ベンチ対応.
            MessageSynthesisProduceItem msg = new MessageSynthesisProduceItem(sendData, null);
            // ErrorAction.Cont makes MenuMessage.Run return, not stop, on error. The callback
            // copies the outcome so it can be checked after the yield.
            msg.isForceSend = true;
            yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, (MessageResultCodeUtility.AfterExpectAction _afterAction) => {
                msgAfterAction = _afterAction;
            }));

            // @20120604 ベンチ対応.
            if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success &&
                (!NetworkDefinition.bIsGeneratingFail))
            {
                messageRecieve = msg.messageResult as MessageSynthesisProduceItem.MessageRecieveData;
            }
        }

        content.RetControl();
        _Log.W("ItemSynthContentSubGenerate.RunMessageProduceItem() E");
    }

    /// <summary>
    /// Maps slot idx to the recipe's matching itemN_id, itemN_count and material list; any index
    /// outside 0–5 throws. For a non-stackable material, num distinct owned ids are sent. For a
    /// stackable one, only the first id is sent. Example: count 3 sends three ids if non-stackable,
    /// one id if stackable. ownedList is indexed without a bounds check.
    /// </summary>
    void SetSendDataMaterial(MessageSynthesisProduceItem.MessageSendData sendData, int idx)
    {
        ItemSynthRecipeData data = selectRecordRecipe.recipeData;

        int             id;
        int             num;
        List<int>       sendInts;
        if (idx == 0) {
            id       = data.item1_id;
            num      = data.item1_count;
            sendInts = sendData.material_user_item_ids1;
        } else if (idx == 1) {
            id       = data.item2_id;
            num      = data.item2_count;
            sendInts = sendData.material_user_item_ids2;
        } else if (idx == 2) {
            id       = data.item3_id;
            num      = data.item3_count;
            sendInts = sendData.material_user_item_ids3;
        } else if (idx == 3) {
            id       = data.item4_id;
            num      = data.item4_count;
            sendInts = sendData.material_user_item_ids4;
        } else if (idx == 4) {
            id       = data.item5_id;
            num      = data.item5_count;
            sendInts = sendData.material_user_item_ids5;
        } else if (idx == 5) {
            id       = data.item6_id;
            num      = data.item6_count;
            sendInts = sendData.material_user_item_ids6;
        } else {
            throw new Exception("invalid index  idx=" + idx);
        }

        if (data.itemDataMaterial[idx] != null)
        {// 合成素材として使われるアイテム.
            List<OwnedItemData> ownedList = GetOwnedItemList(id);
            for (int i = 0; i < num; i++)
            {
                OwnedItemData owned = ownedList[i];
                sendInts.Add(owned.id);

                if (owned.IsStackable)
                {// 被ることありえないので、数は最初の1つを代表にとる.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Looks up the master item's category to choose the owned list, then collects the owned
    /// entries with that master id.
    /// </summary>
    List<OwnedItemData> GetOwnedItemList(int itemId)
    {
        IVariableListDataHolder dataHolder = GameManager.GetOwnedList(Database<ItemDatabase, ItemData>.Get(itemId).category_id);
        List<OwnedItemData> resList = OwnedItemData.SearchOwnedListFromMasterId(itemId, dataHolder.ListReferenceValue);
        return resList;
    }

    /// <summary>
    /// Switches the content category to match the product and remembers the record and scroll
    /// position. It then hides the list, fills the detail panel and tweens it in.
    /// </summary>
    internal IEnumerator OnClickRecipeRecord(ItemSynthContentRecordRecipe record)
    {
        content.SetControl(false);

        ItemSynthContent            synthContent = (ItemSynthContent)content;
        ItemSynthContent.SynthCategory mode          = ItemSynthContent.SynthCategory.SynthItem;
        if (MenuUtility.IsItemEquip(record.productItemData))
        {
            mode = ItemSynthContent.SynthCategory.Equip;
        }
        else if (MenuUtility.IsItemAbility(record.productItemData))
        {
            mode = ItemSynthContent.SynthCategory.Ability;
        }
        synthContent.ChangeCategory(mode);

        selectRecordRecipe = record;

        // Saved before the list is hidden, so a later refilter returns to this record.
        SetLastScrollPos(record);

        base.ReqDispOut();
        while (!base.IsDispOutEnd())
        {
            yield return 0;
        }

        yield return StartCoroutine(RunChangeDetail(selectRecordRecipe));
        yield return 0;
        tweenDetail.ReqDispIn();
        while (!tweenDetail.IsDispInEnd())
        {
            yield return 0;
        }

        // Runs the walkthrough only until its flag is set. It points at the success rate, then at
        // row 1 (the first material) and row 0 (the recipe row), so at least one material row must
        // exist.
        if (!synthContent.GetTutorialFlag(TutorialType.Synth_Generate_SuccessRate))
        {// 合成詳細画面解説.
            yield return new UnityEngine.WaitForSeconds(0.5f);

            {
                UnityEngine.GameObject go     = decimalSuccessRate.gameObject;
                UnityEngine.GameObject finger = MenuUtility.FingerCreate(go, -220.0f, -20, 20);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_13_00"));
                MenuUtility.Destroy(finger);
            }
            {
                UnityEngine.GameObject go     = recordListMaterials.GetList()[1];
                UnityEngine.GameObject finger = MenuUtility.FingerCreate(go, -340.0f, -20, 20);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_13_01"));
                MenuUtility.Destroy(finger);
            }
            {
                UnityEngine.GameObject go     = recordListMaterials.GetList()[0];
                UnityEngine.GameObject finger = MenuUtility.FingerCreate(go, -340.0f, -20, 20);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_13_02"));
                MenuUtility.Destroy(finger);
            }

            yield return StartCoroutine(synthContent.RunSetTutorialFlag(TutorialType.Synth_Generate_SuccessRate,
                                                                        true));
        }

        content.RetControl();
    }

    /// <summary>
    /// Reverses OnClickRecipeRecord: the detail panel finishes hiding before the list shows again.
    /// </summary>
    internal IEnumerator OnClickDetailCancelButton()
    {
        content.SetControl(false);

        tweenDetail.ReqDispOut();
        while (!tweenDetail.IsDispOutEnd())
        {
            yield return 0;
        }

        base.ReqDispIn();
        while (!base.IsDispInEnd())
        {
            yield return 0;
        }

        content.RetControl();
    }

    /// <summary>
    /// Each gate can set isSynth to false: first the full-box check, then the confirm dialog. The
    /// request is sent only if both pass.
    /// </summary>
    IEnumerator OnClickButtonSynth()
    {
        _Log.W("ItemSynthContentSubGenerate.OnClickButtonSynth() S");
        content.SetControl(false);
        ItemSynthContent synthContent = (ItemSynthContent)content;

        bool isSynth = true;
        {// 袋の中がいっぱい？.
            yield return StartCoroutine(content.RunCheckBoxOver("C_MENU_CAN_NOT_ACTION_SYNTH_ITEMBOX",
                                                                "C_MENU_CAN_NOT_ACTION_SYNTH_ABILITYBOX",
                                                                delegate(bool _isError) {
                                                                    isSynth = !_isError;
                                                                }));
        }

        if (isSynth)
        {
            yield return StartCoroutine(synthContent.RunConfirm(
                                            delegate(bool _isSynth) {
                                                isSynth = _isSynth;
                                            }));
        }

        if (isSynth)
        {
            // Alerts are held from before the request and released on both result paths, after the
            // demo or after the content comes back.
            QuestManager.StartAlertStack();
            int rateUpItemId = synthContent.dialogRateupSelect.GetRateUpItemId();
            yield return StartCoroutine(RunMessageProduceItem(rateUpItemId));
            // The rate-up choice is cleared after each request, whatever the result.
            synthContent.dialogRateupSelect.ResetSelectRecord();

            if (messageRecieve != null)
            {
                bool isSuccess = (messageRecieve.success == Bool.True);

                // The detail tween and the content hide start together; the content hide is
                // awaited first, then the tween.
                tweenDetail.ReqDispOut();
                yield return StartCoroutine(content.RunChangeContentDispOut(true));
                while (!tweenDetail.IsDispOutEnd())
                {
                    yield return 0;
                }

                // The demo gets the success or failure type, the material count from the last
                // RunChangeDetail, the recipe rarity and the class points the server returned.
                MenuBgSynthDemo.DemoType demoType = MenuBgSynthDemo.DemoType.GenerateFailure;
                if (isSuccess)
                {
                    demoType = MenuBgSynthDemo.DemoType.GenerateSuccess;
                }
                yield return StartCoroutine(RunSynthDemo(demoType,
                                                         materialNum,
                                                         selectRecordRecipe.rarityCategory,
                                                         messageRecieve.class_point));
                yield return StartCoroutine(QuestManager.EndAlertStackAndShowAlert());
                synthContent.SendMessage("OnFinishedSynthMessage");
            }
            else
            {
                yield return StartCoroutine(QuestManager.EndAlertStackAndShowAlert());
                // With no usable result, no demo plays and the content is shown again.
                yield return StartCoroutine(content.RunChangeContentDispIn(true, false));
            }
        }

        content.RetControl();
        _Log.W("ItemSynthContentSubGenerate.OnClickButtonSynth() E");
    }

    /// <summary>
    /// Refilters the list with input locked.
    /// </summary>
    IEnumerator OnMenuFilterSortBundleSellFiltering()
    {
        _Log.W("ItemSynthContentSubGenerate.OnMenuFilterSortBundleSellFiltering() S");
        content.SetControl(false);

        yield return StartCoroutine(RunRenewListFiltering());

        content.RetControl();
        _Log.W("ItemSynthContentSubGenerate.OnMenuFilterSortBundleSellFiltering() E");
    }

    /// <summary>
    /// Set by RunMessageProduceItem and RunChangeDetail and kept internal so other code can read
    /// them after the demo.
    /// </summary>
    internal int beforeLv, beforeJobLv;
    internal int materialNum;

    internal MessageSynthesisProduceItem.MessageRecieveData messageRecieve = null;

    /// <summary>
    /// Each press scrolls one material row over about 1/15 s, with input locked until the scroll
    /// stops.
    /// </summary>
    internal IEnumerator OnClickUpArrow()
    {
        content.SetControl(false);
        float scroll = recordListMaterials.ScrollPos;
        recordListMaterials.ReqScroll(scroll - RecordMaterialCellH, 0.06666667f);
        while (recordListMaterials.IsScroll)
        {
            yield return 0;
        }
        content.RetControl();
    }

    /// <summary>
    /// Mirror of OnClickUpArrow, moving one row toward the end of the list.
    /// </summary>
    internal IEnumerator OnClickDownArrow()
    {
        content.SetControl(false);
        float scroll = recordListMaterials.ScrollPos;
        recordListMaterials.ReqScroll(scroll + RecordMaterialCellH, 0.06666667f);
        while (recordListMaterials.IsScroll)
        {
            yield return 0;
        }
        content.RetControl();
    }
}
