/*
 * Shows a dialog with bought, free and total crystal counts and runs it through a show, wait and
 * hide cycle. Create places it under the current menu content's panelRoot when no parent is given,
 * instantiates the prefab and runs Init with all counts at 0. Init fills the labels and
 * deactivates the tween object, so nothing shows until ReqDisp activates it again. RunDisp,
 * started as a coroutine by the caller, turns input off, plays the enter tween, turns input on,
 * waits until the Back handler sets status to End, then plays the exit tween with input off and
 * restores input. Input is switched on the current MenuContentBase when one exists, otherwise
 * through the current StandardContentAdapter's LocalControl.
 */
using UnityEngine;
using Carnage;
using System.Collections;

[System.Serializable]
internal sealed class MenuDialogCrystalDetail : MonoBehaviour
    , IMenuDisp
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogCrystalDetail/MenuDialogCrystalDetail";
    /**
	 * 終了状態
	 */
    private enum Status
    {
        /// <summary>
        /// Exec while the dialog is open; only OnClickButtonBack sets End, which ends RunDisp's
        /// wait. Max is never assigned.
        /// </summary>
        Exec,
        End,
        Max,
    }

    [SerializeField]
    private MenuTween menuTween;
    [SerializeField]
    private UILabel labelTitle;
    [SerializeField]
    private UILabel labelBuyText;
    [SerializeField]
    private UILabel labelBuyCount;
    [SerializeField]
    private UILabel labelFreeText;
    [SerializeField]
    private UILabel labelFreeCount;
    [SerializeField]
    private UILabel labelTotalText;
    [SerializeField]
    private UILabel labelTotalCount;
    [SerializeField]
    private UILabel labelText;

    private Status status = Status.Exec;
    private GameObject eventTarget;

    internal static MenuDialogCrystalDetail Create(GameObject parent)
    {
        return Create(parent, null);
    }
    /// <summary>
    /// A null parent stays null when no menu content is current. If CreateFromPrefab returns null,
    /// Init is skipped and null is returned; otherwise every count reads 0 until Init is called
    /// again with other values.
    /// </summary>
    internal static MenuDialogCrystalDetail Create(GameObject parent, GameObject eventTarget)
    {
        MenuDialogCrystalDetail dialog = null;

        // コンテンツからの呼び出し
        if (parent == null)
        {
            MenuContentBase menuContent = MenuUtility.GetNowMenuContent();	// コンテンツクラス取得を取得
            if (menuContent != null)
            {
                parent = menuContent.panelRoot.gameObject;
            }
        }
        dialog = MenuUtility.CreateFromPrefab<MenuDialogCrystalDetail>(parent, PREFAB_NAME);

        if (dialog != null)
        {
            dialog.Init(eventTarget, 0, 0, 0);
        }

        return dialog;
    }

    /**
	 * 実行
	 */
    internal static IEnumerator RunDisp(MenuDialogCrystalDetail dialog)
    {
        // The caller must start this as a coroutine. Input is off during both tweens and on only
        // while the dialog waits for Back.
        _Log.W("MenuDialogCrystalDetail.RunDisp() S");
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();	// コンテンツクラス取得を取得
        StandardContentAdapter content = ContentManager.NowContent as StandardContentAdapter;
        if (menuContent != null)
        {
            menuContent.SetControl(false);	// コントロールを切る
        }
        else
        {
            content.LocalControl = false;	// コントロールを切る
        }

        yield return 0;

        dialog.ReqDispIn();
        while (!dialog.IsDispInEnd())
        {
            yield return 0;
        }

        // Input comes back only after the enter tween ends, so the Back button cannot be pressed
        // while the dialog is still sliding in.
        if (menuContent != null)
        {
            menuContent.SetControl(true);	// コントロールを戻す
        }
        else
        {
            content.LocalControl = true;	// コントロールを戻す
        }

        while (dialog.status != Status.End)
        {
            yield return 0;
        }

        // ここから退場処理（終了後からメニューは使えない）
        if (menuContent != null)
        {
            // On the menu-content path RetControl is called here and again after the exit tween;
            // on the adapter path input is turned off for the exit tween and turned back on
            // afterwards.
            menuContent.RetControl();	// コントロールを戻す
        }
        else
        {
            content.LocalControl = false;	// コントロールを切る
        }

        dialog.ReqDispOut();
        while (!dialog.IsDispOutEnd())
        {
            yield return 0;
        }

        yield return 0;
        if (menuContent != null)
        {
            menuContent.RetControl();	// コントロールを戻す
        }
        else
        {
            content.LocalControl = true;	// コントロールを戻す
        }
        _Log.W("MenuDialogCrystalDetail.RunDisp() E");
    }

    /**
	 * 初期化
	 */
    internal void Init(GameObject eventTarget, int buyCount, int freeCount, int totalCount)
    {
        _Log.W("MenuDialogCrystalDetail.Init() S");
        status = Status.Exec;
        this.eventTarget = eventTarget;

        // The title, total caption and total count get the TextColorLightYellow prefix. Counts use
        // the "#,0" format, so 12345 shows as 12,345 where the culture uses a comma separator, and
        // 0 shows as 0.
        labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_DIALOG_CRYSTAL_DETAIL_TITLE");
        labelBuyText.text = MenuUtility.GetText("C_MENU_DIALOG_CRYSTAL_DETAIL_BUY");
        labelBuyCount.text = buyCount.ToString("#,0");
        labelFreeText.text = MenuUtility.GetText("C_MENU_DIALOG_CRYSTAL_DETAIL_FREE");
        labelFreeCount.text = freeCount.ToString("#,0");
        labelTotalText.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_DIALOG_CRYSTAL_DETAIL_TOTAL");
        labelTotalCount.text = MenuUtility.TextColorLightYellow + totalCount.ToString("#,0");
        labelText.text = MenuUtility.GetText("C_MENU_DIALOG_CRYSTAL_DETAIL_TEXT");

        // Keeps the dialog hidden after creation until ReqDisp activates the tween object.
        menuTween.gameObject.SetActive(false);
        _Log.W("MenuDialogCrystalDetail.Init() E");
    }
    /**
         * 入場リクエスト
         */
    public void ReqDispIn()
    {
        ReqDisp(true);
    }
    /**
         * 入場リクエスト
         */
    public void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }
    /**
         * 退場リクエスト
         */
    public void ReqDispOut()
    {
        ReqDisp(false);
    }
    /**
         * 退場リクエスト
         */
    public void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }
    /**
         * 表示リクエスト
         */
    public void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0);
    }
    /**
         * 表示リクエスト
         */
    public void ReqDisp(bool blIn, float addDelay)
    {
        // Activation must come first because Init left the tween object inactive.
        menuTween.gameObject.SetActive(true);
        menuTween.ReqDisp(blIn);
    }
    /**
         * inの終了チェック
         */
    public bool IsDispInEnd()
    {
        return menuTween.IsDispInEnd();
    }
    /**
         * outの終了チェック
         */
    public bool IsDispOutEnd()
    {
        return menuTween.IsDispOutEnd();
    }

    /**
	 * 初期表示は画面中心で表示
	 */
    internal void SetPosCenter()
    {
        // Moves the tween object to the dialog's local origin, discarding any offset it had.
        menuTween.transform.localPosition = Vector3.zero;
    }

    internal IEnumerator OnClickButtonBack()
    {
        // Only flags End; the exit tween and the return of input are left to RunDisp.
        status = Status.End;
        yield break;
    }
}
