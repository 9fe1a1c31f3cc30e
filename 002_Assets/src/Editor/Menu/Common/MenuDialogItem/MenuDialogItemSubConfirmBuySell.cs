/*
 * Shows the buy or sell confirmation panel for the record selected in the owning item dialog, and
 * runs the transaction when its button is pressed. Init and ReqDisp both call Renew, so each time
 * the panel appears it reads the current record, direction, amount and price from dialogItem.
 * Buying a box-extension record switches the category, description and extension rows to
 * extension-specific text. OnClickButtonBuySell hides the panel and hands the transaction to
 * dialogItem.RunBuySell. It shows the panel again only if that reports an error.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
internal sealed class MenuDialogItemSubConfirmBuySellL : MenuDialogItemSubBase
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubConfirmBuySellL";

    /// <summary>
    /// Width limit passed to SetLabelName when the item name is laid out.
    /// </summary>
    private static readonly float NameMaxW = 274f;

    [SerializeField]
    private RarityWindowSetter rarityWindow;

    [SerializeField]
    private ItemIconSetter itemIcon;

    [SerializeField]
    private UISprite spriteMoneyMark;

    [SerializeField]
    private UISprite spriteButton1;

    [SerializeField]
    private GameObject groupBoxExtension;

    [SerializeField]
    private UISprite spriteNameBase;

    [SerializeField]
    private UILabel labelName;

    [SerializeField]
    private UILabel labelLv;

    [SerializeField]
    private UILabel labelCategory;

    [SerializeField]
    private UILabel labelDescription;

    [SerializeField]
    private UILabel labelBuySellNum;

    [SerializeField]
    private UILabel labelBuySellNumValue;

    [SerializeField]
    private UILabel labelBoxExtensionTitle;

    [SerializeField]
    private UILabel labelBoxExtensionValueBefore;

    [SerializeField]
    private UILabel labelBoxExtensionValueAtfer;

    [SerializeField]
    private UILabel labelPriceTitle;

    [SerializeField]
    private UILabel labelPriceValue;

    internal static MenuDialogItemSubConfirmBuySellL Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<MenuDialogItemSubConfirmBuySellL>(parent, PREFAB_NAME);
    }

    internal override void Init(MenuDialogItem dialogItem)
    {
        _Log.W("MenuDialogItemSubConfirmBuySellL.Init() S");
        base.Init(dialogItem);
        Renew();
        _Log.W("MenuDialogItemSubConfirmBuySellL.Init() E");
    }

    /// <summary>
    /// Rebuilds every label from dialogItem state. It is called from Init and again from ReqDisp,
    /// so changes to the amount or price appear whenever the panel is shown.
    /// </summary>
    internal override void Renew()
    {
        base.Renew();
        MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
        bool isBuy = dialogItem.IsBuy;
        // Extension mode applies only when buying. A box-extension record that is being sold gets
        // the normal category and description, because isBuy false makes flag false.
        bool flag = isBuy && selectRecord.IsBoxExtension;
        SetNameBase(spriteNameBase, selectRecord.itemData);
        rarityWindow.SetRarity(selectRecord.itemData);
        itemIcon.ReqSet(selectRecord);
        string textureName = (!isBuy) ? "ButtonSell" : "ButtonBuy";
        MenuUtility.ChangeSpriteTexture(spriteButton1, textureName);
        SetLabelName(labelName, NameMaxW);
        labelLv.text = selectRecord.StrLvPerMax;
        // In extension mode the category line shows the number of slots added (BoxAddNum) instead
        // of the element category.
        string text = ((!flag) ? MenuUtility.GetCategoryElementName(selectRecord.itemData.id) : MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_ADD_NUM", selectRecord.BoxAddNum));
        labelCategory.text = text;
        // In normal mode the dialog description is wrapped to 540 for labelDescription. In
        // extension mode it is replaced by a message built from BoxMaxNum.
        text = ((!flag) ? MenuUtility.WrapText(selectRecord.GetDescriptionForDialog(), labelDescription, 540) : MenuUtility.GetText("C_MENU_BUYSELL_EXTENSION_MESSAGE", selectRecord.BoxMaxNum));
        labelDescription.text = text;
        text = ((!isBuy) ? MenuUtility.GetText("C_MENU_BUYSELL_SELL_NUM") : MenuUtility.GetText("C_MENU_BUYSELL_BUY_NUM"));
        labelBuySellNum.text = text;
        labelBuySellNumValue.text = string.Empty + dialogItem.SubInputAmountBuySellNum;
        // The extension rows are cleared first so that no values from an earlier extension record
        // stay behind. The whole group is then hidden unless flag is set.
        labelBoxExtensionTitle.text = string.Empty;
        labelBoxExtensionValueBefore.text = string.Empty;
        labelBoxExtensionValueAtfer.text = string.Empty;
        if (flag)
        {
            labelBoxExtensionTitle.text = MenuUtility.GetText("C_MENU_BUYSELL_BOX_EXTENSION_NUM");
            labelBoxExtensionValueBefore.text = GetStrUseBeforeNum();
            labelBoxExtensionValueAtfer.text = GetStrUseAfterNum();
        }
        groupBoxExtension.SetActive(flag);
        string key = ((!isBuy) ? "C_MENU_BUYSELL_SELL_PRICE" : "C_MENU_BUYSELL_BUY_PRICE");
        labelPriceTitle.text = MenuUtility.GetText(key);
        // The "#,0" format rounds to a whole number and adds group separators from the current
        // culture; with comma separators, 12345 becomes "12,345".
        labelPriceValue.text = dialogItem.PriceValue.ToString("#,0");
        MenuUtility.ChangeSpriteTexture(spriteMoneyMark, selectRecord.StrMoneyMarkName);
    }

    /// <summary>
    /// When showing, the target position is set before the tween starts: x is -90, or 100 when the
    /// current menu content shows the avatar at index 0, and y is fixed at -30. When hiding, the
    /// position is left unchanged.
    /// </summary>
    public override void ReqDisp(bool blIn, float addDelay)
    {
        if (blIn)
        {
            float x = -90f;
            MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
            if (nowMenuContent.IsAvatarDisp(0))
            {
                x = 100f;
            }
            menuTween.DispPos = new Vector3(x, -30f, 0f);
        }
        Renew();
        base.ReqDisp(blIn, addDelay);
    }

    /// <summary>
    /// Coroutine that keeps menu control disabled from the start until RetControl, which is reached
    /// on both the success path and the error path. It waits frame by frame for the hide animation
    /// to finish before starting the transaction.
    /// </summary>
    internal IEnumerator OnClickButtonBuySell()
    {
        _Log.W("MenuDialogItemSubConfirmBuySellL.OnClickButtonBuySell() S");
        MenuContentBase content = dialogItem.MenuContent;
        content.SetControl(value: false);
        ReqDispOut();
        while (!IsDispOutEnd())
        {
            yield return 0;
        }
        // The callback writes this flag. If RunBuySell never calls it, the flag stays false and
        // the panel stays hidden.
        bool isError = false;
        yield return StartCoroutine(dialogItem.RunBuySell(delegate (bool _isError)
        {
            isError = _isError;
        }));
        // On error the panel is shown again, and control returns only after the show animation
        // ends.
        if (isError)
        {
            ReqDispIn();
            while (!IsDispInEnd())
            {
                yield return 0;
            }
        }
        content.RetControl();
        _Log.W("MenuDialogItemSubConfirmBuySellL.OnClickButtonBuySell() E");
    }
}
