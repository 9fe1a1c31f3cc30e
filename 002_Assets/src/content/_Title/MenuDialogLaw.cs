/*
 * Shows a scrollable dialog with a title and a long wrapped message, for example legal text, and
 * closes it when Back is pressed. Create resolves a null parent to the current menu content's
 * panelRoot, sets each label's font size, wraps the message to the message label and resizes both
 * labels. RunDisp follows the same input and tween cycle as the crystal dialog: input off during
 * the enter tween, on while waiting, off during the exit tween. It waits for result to leave None
 * and resets the scroll bar to 0 just after entry starts. The Back handler sets result to Back,
 * which stays readable after RunDisp ends.
 */
using UnityEngine;
using Carnage;
using System.Collections;

[System.Serializable]
internal sealed class MenuDialogLaw : MonoBehaviour
    , IMenuDisp
{
    /// <summary>
    /// None while open, Back once the back button is pressed; Max is never assigned.
    /// </summary>
    internal enum Result
    {
        None,
        Back,
        Max,
    }

    internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogLaw/MenuDialogLaw";

    [SerializeField]
    private MenuTween menuTween;
    [SerializeField]
    private UILabel labelTitle;
    [SerializeField]
    private UILabel labelMessage;
    [SerializeField]
    private UIDraggablePanel draggablePanel;

    /// <summary>
    /// Internal so callers can read how the dialog was closed after RunDisp finishes.
    /// </summary>
    internal Result result = Result.None;

    internal static MenuDialogLaw Create(GameObject parent, int titleFontW, int titleFontH, string title, int messageFontW, int messageFontH, string message)
    {
        MenuDialogLaw dialog = null;

        // コンテンツからの呼び出し
        if (parent == null)
        {
            MenuContentBase menuContent = MenuUtility.GetNowMenuContent();	// コンテンツクラス取得を取得
            if (menuContent != null)
            {
                parent = menuContent.panelRoot.gameObject;
            }
        }
        // If the prefab cannot be created, null is returned and no label is touched.
        dialog = MenuUtility.CreateFromPrefab<MenuDialogLaw>(parent, PREFAB_NAME);

        if (dialog != null)
        {
            dialog.labelTitle.SetFontWH(titleFontW, titleFontH);
            dialog.labelTitle.text = title;
            dialog.labelTitle.RenewWH();

            dialog.labelMessage.SetFontWH(messageFontW, messageFontH);
            // Wrapping uses labelMessage's current settings, so it must come after SetFontWH for
            // the line breaks to match the new font size.
            dialog.labelMessage.text = MenuUtility.WrapText(message, dialog.labelMessage);
            dialog.labelMessage.RenewWH();
        }

        return dialog;
    }

    /**
	 * 実行
	 */
    internal static IEnumerator RunDisp(MenuDialogLaw dialog)
    {
        _Log.W("MenuDialogLaw.RunDisp() S");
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
        // The caller must start this as a coroutine; input stays off until the enter tween has
        // finished.
        yield return 0;

        dialog.ReqDispIn();
        yield return 0;
        // Runs one frame after ReqDispIn has activated the tween object; the bar is written to 0.5
        // and then to 0, so it ends at 0.
        dialog.draggablePanel.verticalScrollBar.value = 0.5f;
        dialog.draggablePanel.verticalScrollBar.value = 0;
        while (!dialog.IsDispInEnd())
        {
            yield return 0;
        }
        if (menuContent != null)
        {
            menuContent.SetControl(true);	// コントロールを戻す
        }
        else
        {
            content.LocalControl = true;	// コントロールを戻す
        }

        // Waits until OnClickButtonBack sets result to Back.
        while (dialog.result == Result.None)
        {
            yield return 0;
        }

        // ここから退場処理（終了後からメニューは使えない）
        if (menuContent != null)
        {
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
        _Log.W("MenuDialogLaw.RunDisp() E");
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

    internal IEnumerator OnClickButtonBack()
    {
        // Only records the choice; the exit tween and the return of input are left to RunDisp.
        result = Result.Back;
        yield break;
    }
}
