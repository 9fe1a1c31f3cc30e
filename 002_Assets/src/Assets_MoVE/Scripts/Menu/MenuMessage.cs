/*
 * Runs one server request from a menu as a coroutine: an optional confirmation dialog, then the
 * request, then a result dialog, then either navigation or a data refresh, depending on the
 * outcome. Every Run overload fills in defaults and starts a more specific overload on the
 * GameManager singleton, ending at the overload that takes a dialog parent and all three dialog
 * types, which does the work. After the message's RequestConnection coroutine finishes, the
 * outcome is read from its AfterAction. The optional callback gets that outcome at the end, or Non
 * if the confirmation is declined. On error outcomes that lead to another screen, the coroutine
 * never ends.
 */
using System;
using System.Collections;
using UnityEngine;

internal static class MenuMessage
{
    /// <summary>
    /// Chooses what happens after an ErrorSupport or ErrorUnexpected result. Cont goes on to the
    /// callback, and Home opens HomeContent. Prev opens the current menu's back content, or
    /// HomeContent if there is no menu content, and Exit goes to login. An ErrorAbort result goes
    /// to login whatever this value is.
    /// </summary>
    internal enum ErrorAction
    {
        Cont,
        Home,
        Prev,
        Exit,
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction)
    {
        // Like every wrapper here, this starts the next overload on the GameManager instance and
        // yields on it, so the caller resumes only when the full run has finished.
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction, null, null, null, null));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction, DelegateRunMessage delegateRunMessage)
    {
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction, null, null, null, delegateRunMessage));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    string strConfirm, string strSuccess, string strError)
    {
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction, strConfirm, strSuccess, strError, null));
    }

    /// <summary>
    /// Receives the final outcome. It is Non when the confirmation was not answered with Button1,
    /// and it is never called when Run navigates to another screen.
    /// </summary>
    internal delegate void DelegateRunMessage(MessageResultCodeUtility.AfterExpectAction action);

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    GameObject dialogParent,
                                    string strConfirm, string strSuccess, string strError,
                                    DelegateRunMessage delegateRunMessage)
    {
        // Uses an OkCancel dialog for the confirmation and Ok dialogs for success and error, under
        // the given parent.
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction,
                                                                                     dialogParent,
                                                                                     MenuSimpleDialog.Type.OkCancel, strConfirm,
                                                                                     MenuSimpleDialog.Type.Ok, strSuccess,
                                                                                     MenuSimpleDialog.Type.Ok, strError,
                                                                                     delegateRunMessage));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    string strConfirm, string strSuccess, string strError,
                                    DelegateRunMessage delegateRunMessage)
    {
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction,
                                                                                     MenuSimpleDialog.Type.OkCancel, strConfirm,
                                                                                     MenuSimpleDialog.Type.Ok, strSuccess,
                                                                                     MenuSimpleDialog.Type.Ok, strError,
                                                                                     delegateRunMessage));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    MenuSimpleDialog.Type dialogTypeConfirm, string strConfirm,
                                    MenuSimpleDialog.Type dialogTypeSuccess, string strSuccess,
                                    MenuSimpleDialog.Type dialogTypeError, string strError)
    {
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction,
                                                                                     dialogTypeConfirm, strConfirm,
                                                                                     dialogTypeSuccess, strSuccess,
                                                                                     dialogTypeError, strError,
                                                                                     null));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    MenuSimpleDialog.Type dialogTypeConfirm, string strConfirm,
                                    MenuSimpleDialog.Type dialogTypeSuccess, string strSuccess,
                                    MenuSimpleDialog.Type dialogTypeError, string strError,
                                    DelegateRunMessage delegateRunMessage)
    {
        // A null parent is passed on to MenuSimpleDialog.Create.
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(Run(menuMsg, errorAction,
                                                                                     null,
                                                                                     dialogTypeConfirm, strConfirm,
                                                                                     dialogTypeSuccess, strSuccess,
                                                                                     dialogTypeError, strError,
                                                                                     delegateRunMessage));
    }

    internal static IEnumerator Run(MenuMessageBase menuMsg, ErrorAction errorAction,
                                    GameObject dialogParent,
                                    MenuSimpleDialog.Type dialogTypeConfirm, string strConfirm,
                                    MenuSimpleDialog.Type dialogTypeSuccess, string strSuccess,
                                    MenuSimpleDialog.Type dialogTypeError, string strError,
                                    DelegateRunMessage delegateRunMessage)
    {
        _Log.W("MenuMessage.Run() S");
        _Log.W(" Message:" + menuMsg.GetType().Name + " errorAction:" + errorAction);

        MonoBehaviour mono = SingletonMonoBehaviour<GameManager>.Instance;

        // A null strConfirm skips the confirmation and sends the request at once.
        if (strConfirm != null)
        {
            MenuSimpleDialog dialog = MenuSimpleDialog.Create(dialogParent, dialogTypeConfirm, strConfirm);
            yield return mono.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            // The result is read before the dialog object is destroyed.
            MenuSimpleDialog.Result dialogResult = dialog.result;
            MenuUtility.Destroy(dialog.gameObject);

            // Any answer other than Button1 cancels: no request is sent and the callback gets Non.
            if (dialogResult != MenuSimpleDialog.Result.Button1)
            {
                if (delegateRunMessage != null)
                {
                    delegateRunMessage(MessageResultCodeUtility.AfterExpectAction.Non);
                }
                yield break;
            }
        }

        // The outcome is read only after RequestConnection's coroutine has completed.
        yield return mono.StartCoroutine(menuMsg.RequestConnection());
        MessageResultCodeUtility.AfterExpectAction msgAfterAction = menuMsg.AfterAction;

        _Log.W("AfterAction:" + msgAfterAction);
        string strMessage = null;
        // Max means no menu dialog type was chosen; a message left with Max is shown in a
        // SystemDialog error box instead of a MenuSimpleDialog.
        MenuSimpleDialog.Type dialogType = MenuSimpleDialog.Type.Max;

        if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
        {
            dialogType = dialogTypeSuccess;
            strMessage = strSuccess;
        }
        else if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorSupport)
        {
            dialogType = dialogTypeError;
            strMessage = strError;
            {
                // The reason is added below strError after a blank line. If strError is null, the
                // reason alone remains, because adding to a null string keeps just the right side.
                // For example, "Failed" and "Expired" give "Failed\n\nExpired".
                if (menuMsg.StrErrorReason != null)
                {
                    if (strMessage != null && menuMsg.StrErrorReason != null)
                    {
                        strMessage += "\n\n";
                    }
                    strMessage += menuMsg.StrErrorReason;
                }
            }
            _Log.W("MenuMessage.Run() Error Support str:" + strMessage);
        }
        else if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorUnexpected)
        {
            // dialogType stays Max here, so this text goes to the SystemDialog branch below.
            strMessage = menuMsg.StrEtcError;
            _Log.W("MenuMessage.Run() Error Etc str:" + strMessage);
        }
        else if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorAbort)
        {
        }
        else
        {
            // Any other outcome, such as Non, sets a dialog type but leaves strMessage null, so
            // nothing is shown.
            dialogType = dialogTypeError;
            _Log.W("MenuMessage.Run() Error Non");
        }

        // No dialog appears when the chosen text is null, for example on success with strSuccess
        // null.
        if (strMessage != null)
        {
            if (dialogType != MenuSimpleDialog.Type.Max)
            {
                MenuSimpleDialog dialog = MenuSimpleDialog.Create(dialogParent, dialogType, strMessage);
                yield return mono.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
                // One extra frame passes between the dialog closing and its object being
                // destroyed.
                yield return 0;
                MenuUtility.Destroy(dialog.gameObject);
            }
            else
            {
                SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
                dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, strMessage);
                yield return mono.StartCoroutine(dialog.Show());
            }
            yield return 0;
        }

        // Fetched here so the Prev branch can use its backContentId.
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();

        // isError covers only the two outcomes that carry a message; ErrorAbort always leads to
        // login. Example: ErrorUnexpected with ErrorAction.Prev sets only isGotoPrev, and
        // ErrorSupport with Cont sets none of the three.
        bool isError = (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorSupport || msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorUnexpected);
        bool isGotoLogin = (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorAbort || (isError && errorAction == ErrorAction.Exit));
        bool isGotoHome = (isError && errorAction == ErrorAction.Home);
        bool isGotoPrev = (isError && errorAction == ErrorAction.Prev);

        if (isGotoLogin)
        {
            _Log.W("MenuMessage.Run() Goto Login");
            GameManager.GotoLogin();
            // After requesting the change, the coroutine yields every frame forever, so nothing
            // below runs, including the callback.
            while (true)
            {
                yield return 0;
            }
        }

        if (isGotoHome)
        {
            _Log.W("MenuMessage.Run() Goto Home");
            ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
            // Same endless wait as for login.
            while (true)
            {
                yield return 0;
            }
        }

        if (isGotoPrev)
        {
            _Log.W("MenuMessage.Run() Goto Prev");

            if (menuContent != null)
            {
                // Goes to the content the current menu names as its previous one.
                ContentManager.ReqChangeContentFromClass(menuContent.backContentId, null, null);
            }
            else
            {
                ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
            }

            while (true)
            {
                yield return 0;
            }
        }

        // 成功していたら情報取り直す
        if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
        {
            // With the mock network, ReflectedGame is skipped, but the recalculation below still
            // runs.
            if (!NetworkDefinition.USE_MOCK)
            {
                menuMsg.ReflectedGame();
            }

            // 再計算する
            // 複数回回避にすると再計算が中断されることがあるので、同期処理にしておく

            Type msgType = menuMsg.GetType();
            // A MessageQuestSaveStatus result skips the recalculation.
            if (msgType != typeof(MessageQuestSaveStatus))
            {
                bool finish = false;

                yield return mono.StartCoroutine(QuestManager.RecalculationAvoidMultipleCalls(() =>
                                                                                              {
                                                                                                  finish = true;
                                                                                              }));

                // Besides waiting for the started coroutine, this waits for its completion
                // callback to set finish, so the callback below fires only after recalculation
                // reports it is done.
                while (!finish)
                {
                    yield return 0;
                }
            }
        }

        if (delegateRunMessage != null)
        {
            // Reached for Success, for errors with Cont, and for outcomes such as Non that match
            // no branch.
            delegateRunMessage(msgAfterAction);
        }

        _Log.W("MenuMessage.Run() E");
    }
}
