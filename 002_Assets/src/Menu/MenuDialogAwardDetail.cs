/*
 * Builds and lays out a detail popup for one item. Init sorts the item into a Type by testing
 * equip, ability bond, ability, material and recipe in that order. It then restyles the window by
 * rarity, sizes it, and places the icon, name, rarity and description groups relative to the
 * window's half extents. Equip, ability and ability-bond items get a status label block placed
 * inside a scrolling RecordList, material items get one list row per synthesis item, and
 * consumables and recipes get no list. The list is created once and reused by later Init calls.
 * Update drives the scroll arrows for material lists, and the arrow click coroutines scroll by one
 * row height while menu input is off.
 */
using UnityEngine;
using Carnage;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal sealed class MenuDialogAwardDetail : MonoBehaviour
    , IMenuDisp
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogAwardDetail/MenuDialogAwardDetail";

    /// <summary>
    /// Init assigns only the first six values; Max is never chosen by this class.
    /// </summary>
    internal enum Type
    {
        Consume,
        Equip,
        Ability,
        AbilityBond,
        Material,
        Recipe,
        Max,
    }

    [SerializeField]
    private GameObject groupName;
    [SerializeField]
    private GameObject groupRarity;
    [SerializeField]
    private GameObject groupDescription;
    [SerializeField]
    private GameObject groupListEquip;
    [SerializeField]
    private GameObject groupListMaterial;
    [SerializeField]
    private GameObject groupButton;

    [SerializeField]
    private MenuTween menuTween;
    [SerializeField]
    private WindowSetter window;
    [SerializeField]
    private ItemIconSetter itemIcon;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private UISprite spriteNameBase;
    [SerializeField]
    private UILabel labelLv;
    [SerializeField]
    private UILabel labelDescription;
    [SerializeField]
    private UISprite spriteRarity;

    [SerializeField]
    private UISprite spriteArrowUp;
    [SerializeField]
    private UISprite spriteArrowDown;
    [SerializeField]
    private GameObject groupArrowUp;
    [SerializeField]
    private GameObject groupArrowDown;

    /// <summary>
    /// Item from the last Init; InitEquip, InitAbility, InitAbilityBond and InitMaterial all read
    /// it.
    /// </summary>
    private ItemData itemData;
    /// <summary>
    /// Kind chosen by Init; Update checks it so the arrow sprites are driven only for Material.
    /// </summary>
    private Type type;
    /// <summary>
    /// Null until the first Init that needs a list, then kept and re-initialised on later Init
    /// calls instead of being created again.
    /// </summary>
    private RecordList recordList;

    private LabelSetterStatusCharacter labelStatusCharacter;
    private LabelSetterStatusAbility labelStatusAbility;
    private LabelSetterStatusAbilityBond labelStatusAbilityBond;

    /// <summary>
    /// Height of one material row, also used as the scroll step of the arrow buttons so one click
    /// moves the list by exactly one row.
    /// </summary>
    private static readonly float RecordMaterialCellH = 55;


    internal static MenuDialogAwardDetail Create(GameObject parent)
    {
        // Only instantiates the prefab under parent; Init must be called before the dialog shows
        // anything meaningful.
        return MenuUtility.CreateFromPrefab<MenuDialogAwardDetail>(parent, PREFAB_NAME);
    }

    /**
	 * 初期化
	 */
    internal void Init(int itemId)
    {
        // Looks the item up in ItemDatabase by id and continues with the ItemData overload.
        Init(Database<ItemDatabase, ItemData>.Get(itemId));
    }
    /**
	 * 初期化
	 */
    internal void Init(ItemData itemData)
    {
        this.itemData = itemData;

        // The order of tests decides ties: an item passing several checks takes the first match,
        // so one that is both ability bond and ability becomes AbilityBond. An item matching none
        // of them stays Consume.
        type = Type.Consume;
        if (itemData.IsItemEquip()) type = Type.Equip;
        else if (itemData.IsItemAbilityBond()) type = Type.AbilityBond;
        else if (itemData.IsItemAbility()) type = Type.Ability;
        else if (itemData.IsItemMaterial()) type = Type.Material;
        else if (itemData.IsItemRecipes()) type = Type.Recipe;

        bool blConsume = type == Type.Consume;
        bool blEquip = (type == Type.Equip);
        bool blAbility = (type == Type.Ability);
        bool blAbilityBond = (type == Type.AbilityBond);
        bool blMaterial = (type == Type.Material);
        bool blRecipe = (type == Type.Recipe);

        // 仕様によってWindowSetterのパラメータ変更
        RarityCategory rarityCategory = itemData.commonItemData.rarity.GetRarityCategory();
        // Only Uncommon through SuperSuperRare restyle the window; any other category leaves base,
        // frame and stone as the prefab or a previous Init left them.
        switch (rarityCategory)
        {
            case RarityCategory.Uncommon:
                window.BaseName = "uiPopupWindowBaseUnCommon";
                window.SetType(UISprite.Type.Tiled);
                window.FrameName = "uiPopupWindowFrameUnCommon";
                window.StoneName = string.Empty;
                break;
            case RarityCategory.Rare:
                window.BaseName = "uiPopupWindowBaseRare";
                window.SetType(UISprite.Type.Tiled);
                window.FrameName = "uiPopupWindowFrameRare";
                window.StoneName = string.Empty;
                break;
            case RarityCategory.SuperRare:
                window.BaseName = "uiPopupWindowBaseSRare";
                window.SetType(UISprite.Type.Tiled);
                window.FrameName = "uiPopupWindowFrameSRare";
                window.StoneName = string.Empty;
                break;
            case RarityCategory.SuperSuperRare:
                window.BaseName = "uiPopupWindowBaseSSRare";
                window.SetType(UISprite.Type.Tiled);
                window.FrameName = "uiPopupWindowFrameSSRare";
                window.StoneName = string.Empty;
                break;
        }

        // Width is always 740; height is 500 unless the item is Consume (280) or Recipe (320), the
        // two kinds that get no list area.
        int width = 740;
        int height = 500;
        if (blConsume) height = 280;
        if (blRecipe) height = 320;
        window.Width = width;
        window.Height = height;

        GameObject recordListTarget = null;
        Rect rectClip = new Rect();
        Rect rectScrollBar = new Rect();
        float recordListY = 0;
        // Each list kind uses its own host group, clip rect and scroll bar rect. Material puts the
        // scroll bar at 9999,9999, far from its clip rect, and keeps recordListY at 0 instead of
        // 10.
        if (blEquip || blAbility || blAbilityBond)
        {
            recordListTarget = groupListEquip;
            rectClip = new Rect(250, -60, 400, 176);
            rectScrollBar = new Rect(230, 57, 11, 170);
            recordListY = 10;
        }
        else if (blMaterial)
        {
            recordListTarget = groupListMaterial;
            rectClip = new Rect(240, -55, 480, 160);
            rectScrollBar = new Rect(9999, 9999, 11, 170);
        }

        // For Consume and Recipe no target is chosen, so the list is neither created nor
        // re-initialised.
        if (recordListTarget != null)
        {
            if (recordList == null)
            {
                recordList = RecordList.Create(recordListTarget);
            }
            // Re-initialised on every qualifying Init with this dialog's object and the window
            // atlas, and given an empty string to show when there are no rows.
            recordList.InitInside(gameObject, window.Atlas, rectClip, rectScrollBar, 25);
            recordList.SetStringRecordNone(string.Empty);
            recordList.gameObject.SetLocalPositionXY(0, recordListY);
        }

        itemIcon.ReqSet(this.itemData, 1);
        labelName.text = this.itemData.name;
        string nameBase = "NameBase";
        // Status kinds use the larger name base, which goes with the rarity and description rows
        // being pushed lower for them further down.
        if (blEquip || blAbility || blAbilityBond) nameBase = "NameBaseL";
        spriteNameBase.ChangeSpriteTexture(nameBase);

        // Both arrow colliders get center.x set to 15, with y and z kept; an arrow without a
        // BoxCollider is skipped.
        BoxCollider colliderArrowUp = groupArrowUp.GetComponent<BoxCollider>();
        if (colliderArrowUp != null)
        {
            Vector3 cent = colliderArrowUp.center;
            cent.x = 15;
            colliderArrowUp.center = cent;
        }
        colliderArrowUp = groupArrowDown.GetComponent<BoxCollider>();
        if (colliderArrowUp != null)
        {
            Vector3 cent = colliderArrowUp.center;
            cent.x = 15;
            colliderArrowUp.center = cent;
        }

        labelLv.text = MenuUtility.GetLevelString(itemData);
        labelDescription.text = this.itemData.commonItemData.description;
        spriteRarity.ChangeSpriteTexture(MenuUtility.GetRarityTextureName(this.itemData));

        // Setting the inactive group to false also hides a list left visible by a previous Init of
        // another kind.
        groupListEquip.SetActive(blEquip || blAbility || blAbilityBond);
        groupListMaterial.SetActive(blMaterial);

        // Positions are offsets from the window's corners. For a Consume item the height of 280
        // gives winHH 140, so the icon goes to (-370 + 80, 140 - 80) = (-290, 60) and the button
        // group to y = -140 + 75 = -65.
        float winHW = width / 2.0f;
        float winHH = height / 2.0f;

        itemIcon.gameObject.SetLocalPositionXY(-winHW + 80, winHH - 80);
        groupName.SetLocalPositionXY(-winHW + 140, winHH - 55);

        // The rarity row sits 55 below the top edge, 40 more for status kinds; with height 500 an
        // equip item gets 250 - 55 - 40 = 155. It is hidden for Consume.
        float posBaseY = winHH - 55;
        if (blEquip || blAbility || blAbilityBond) posBaseY -= 40;
        groupRarity.SetLocalPositionXY(270, posBaseY);
        groupRarity.SetActive(!blConsume);

        // The description starts 85 below the top edge, 25 more for status kinds, so an equip item
        // gets 250 - 85 - 25 = 140.
        posBaseY = winHH - 85;
        if (blEquip || blAbility || blAbilityBond) posBaseY -= 25;
        groupDescription.SetLocalPositionXY(-winHW + 145, posBaseY);
        groupButton.SetLocalPositionXY(0, -winHH + 75);

        // クラス削除
        if (labelStatusAbility != null)
        {
            // Ability and ability-bond blocks from a previous Init are destroyed and cleared
            // before a new block is built, so a reused dialog does not show two of them.
            MenuUtility.Destroy(labelStatusAbility.gameObject);
            labelStatusAbility = null;
        }
        if (labelStatusAbilityBond != null)
        {
            MenuUtility.Destroy(labelStatusAbilityBond.gameObject);
            labelStatusAbilityBond = null;
        }

        // 装備(現状装備品と、装備アビリティ）
        if (blEquip)
        {
            // Each status kind builds its block and returns, Material fills rows, and Consume and
            // Recipe end here with no list content.
            InitEquip();
            return;
        }
        if (blAbility)
        {
            InitAbility();
            return;
        }
        if (blAbilityBond)
        {
            InitAbilityBond();
            return;
        }
        // 素材
        if (blMaterial)
        {
            InitMaterial();
            return;
        }
    }

    /// <summary>
    /// Adds a character status block as a child of the list's draggable panel, 50 above its origin,
    /// so it scrolls with the list, and fills it from itemData; it relies on Init having created
    /// recordList.
    /// </summary>
    private void InitEquip()
    {
        // ステータス
        GameObject target = Utility.NewGameObject(recordList.DraggablePanel.gameObject);
        target.SetLocalPositionXY(0, 50);
        target.name = "LabelSetterStatusCharacter";
        labelStatusCharacter = target.AddComponent<LabelSetterStatusCharacter>();
        labelStatusCharacter.Init(false);
        labelStatusCharacter.Renew(itemData);
    }

    /// <summary>
    /// Same pattern as InitEquip, but with an ability status block initialised with true, -150 and
    /// 120 before it is filled.
    /// </summary>
    private void InitAbility()
    {
        // ステータス
        GameObject target = Utility.NewGameObject(recordList.DraggablePanel.gameObject);
        target.SetLocalPositionXY(0, 50);
        target.name = "LabelSetterStatusAbility";
        labelStatusAbility = target.AddComponent<LabelSetterStatusAbility>();
        labelStatusAbility.Init(true, -150, 120);
        labelStatusAbility.Renew(itemData);
    }

    /// <summary>
    /// Same pattern again with an ability-bond block in OwnAbility display mode.
    /// </summary>
    private void InitAbilityBond()
    {
        //エージェント
        GameObject target = Utility.NewGameObject(recordList.DraggablePanel.gameObject);
        target.SetLocalPositionXY(0, 50);
        target.name = "LabelSetterStatusAbility";
        labelStatusAbilityBond = target.AddComponent<LabelSetterStatusAbilityBond>();
        labelStatusAbilityBond.Init(LabelSetterStatusAbilityBond.DispMode.OwnAbility, -150, 120);
        labelStatusAbilityBond.Renew(itemData);
    }

    private void InitMaterial()
    {
        // One row per synthItems entry, in collection order; an empty collection leaves the list
        // with no rows, so it shows the empty string set in Init.
        foreach (ItemData synthItem in itemData.synthItems)
        {
            AddRecordMaterial(synthItem);
        }
    }

    /// <summary>
    /// Builds one row: a 480-wide collider of row height at z -1 for drag input, a half-scale icon
    /// at x -150 and a left-pivoted name label at x -110, both at depth 10, then appends it to
    /// recordList.
    /// </summary>
    private void AddRecordMaterial(ItemData synthItem)
    {
        string name = synthItem.name;

        GameObject target = Utility.NewGameObject(gameObject);
        // The prefix is the current row count in two digits, so the third row (Count 2) is named
        // "02 " followed by the item name.
        target.name = string.Format("{0:00} ", recordList.Count) + name;
        target.SetLocalPositionX(0);

        BoxCollider collider = target.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 0, -1);
        collider.size = new Vector3(480, RecordMaterialCellH, 1);
        target.AddComponent<UIDragPanelContentsLimit>();

        GameObject resObj = Utility.NewGameObject(target);
        resObj.name = "ItemIcon";
        ItemIconSetter itemIcon = resObj.AddComponent<ItemIconSetter>();
        itemIcon.Depth = 10;
        itemIcon.ReqSet(synthItem);
        itemIcon.RenewDispFrame(false);
        resObj.SetLocalPositionX(-150);
        resObj.SetLocalScaleXY(0.5f, 0.5f);

        UILabel label = MenuUtility.LabelCreate(target, name, 35, 40, UIWidget.Pivot.Left);
        label.name = "Lable (Name)";
        label.depth = 10;
        label.gameObject.SetLocalPositionX(-110);

        recordList.AddRecord(target);
    }

    private void Update()
    {
        // Runs each frame for material lists only: up is enabled while ScrollPos is above
        // ScrollMin, down while it is below ScrollMax, and both arrows are hidden whenever the
        // list reports IsFit.
        if (type == Type.Material && recordList != null) {	// 特殊素材
            float scrollPos = recordList.ScrollPos;
            MenuUtility.ButtonSpriteEnable(spriteArrowUp, scrollPos > recordList.ScrollMin);
            MenuUtility.ButtonSpriteEnable(spriteArrowDown, scrollPos < recordList.ScrollMax);

            bool blFit = recordList.IsFit;
            spriteArrowUp.gameObject.SetActive(!blFit);
            spriteArrowDown.gameObject.SetActive(!blFit);
        }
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
        ReqDisp(blIn, 0);
    }
    public void ReqDisp(bool blIn, float addDelay)
    {
        // The tween object is activated before the request so the request also runs when it was
        // inactive.
        menuTween.gameObject.SetActive(true);
        menuTween.ReqDisp(blIn);
    }
    public bool IsDispInEnd()
    {
        // Callers poll these each frame; both only report the MenuTween state.
        return menuTween.IsDispInEnd();
    }
    public bool IsDispOutEnd()
    {
        return menuTween.IsDispOutEnd();
    }

    IEnumerator OnClickButtonBack()
    {
        // Menu input is off until the exit tween reports done, then handed back with RetControl;
        // the dialog object itself is not destroyed here.
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
        menuContent.SetControl(false);

        menuTween.ReqDispOut();
        while (!menuTween.IsDispOutEnd())
        {
            yield return 0;
        }

        menuContent.RetControl();
    }

    IEnumerator OnClickButtonArrowUp()
    {
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
        menuContent.SetControl(false);

        // The target is one row above the current position, for example 110 - 55 = 55, and it is
        // not clamped here. Input stays off until IsScroll turns false.
        float value = recordList.ScrollPos - RecordMaterialCellH;
        recordList.ReqScroll(value, 0.066666669f);
        while (recordList.IsScroll)
        {
            yield return 0;
        }

        menuContent.RetControl();
    }

    IEnumerator OnClickButtonArrowDown()
    {
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
        menuContent.SetControl(false);

        // Mirror of the up arrow: one row further down, for example 0 + 55 = 55, with the same
        // wait on IsScroll before input returns.
        float value = recordList.ScrollPos + RecordMaterialCellH;
        recordList.ReqScroll(value, 0.066666669f);
        while (recordList.IsScroll)
        {
            yield return 0;
        }

        menuContent.RetControl();
    }
}
