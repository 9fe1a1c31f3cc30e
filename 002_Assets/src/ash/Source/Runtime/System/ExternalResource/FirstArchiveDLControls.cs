/*
 * Keeps a fixed number of in-use flags for parallel downloads and a queue of download errors that
 * a per-frame coroutine turns into dialogs. Create must be used to build the object, because it
 * sizes the flag array that the flag methods walk; Start then launches Process. Process shows only
 * the first queued error in a dialog and waits for it to close. It then marks that entry and every
 * entry queued meanwhile as retryable (DS_NO_ACTION) or failed (DS_ERROR). IsBusy reports whether
 * that handling is underway, and OnApplicationQuit ends the loop.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

/// <summary>
/// LegacyDownloaderで足かせになっているのを解決する
/// =初回DL画面での別スレッドからの画面表示
/// &loginWSAP=0でボトルネック解消したが一応
/// </summary>
internal sealed class FirstArchiveDLControls : MonoBehaviour
{
    /// <summary>
    /// One queued error: the dialog text, the statistics whose status gets updated afterwards, and
    /// whether the failure may be retried.
    /// </summary>
    internal class ErrorStruct
    {
        internal ErrorStruct() { }
        internal string Message { get; set; }
        internal DLAmountStatistics Stat { get; set; }
        internal bool IsRecoverable { get; set; }
    }

    private int parallelNum_;
    internal int ParallelNum { get { return parallelNum_; } }
    /// <summary>
    /// Producers add to this queue through ErrorMessageList, and Process empties it.
    /// </summary>
    private Queue<ErrorStruct> errorMessageList_ = new Queue<ErrorStruct>();
    private bool[] firstArchiveDLControls_;
    private bool IsExit { get; set; }
    private bool isBusy = false;
    internal bool IsBusy { get { return isBusy; } }
    internal Queue<ErrorStruct> ErrorMessageList { get { return errorMessageList_; } }

    /// <summary>
    /// ゲームオブジェクトを生成する。
    /// 一人SimpleDownloaderと、二人SimpleDownloaderが管理するものは
    /// 共通のものにする。ダウンロードはパックならば；並列しない
    /// </summary>
    internal static GameObject Create(int parallelNum)
    {
        // parallelNum sets the slot count. With 0, every IncrementUsingFlag call throws, and a
        // negative value makes the array allocation throw.
        GameObject gmobj = new GameObject();
        gmobj.name = typeof(FirstArchiveDLControls).Name;
        FirstArchiveDLControls obj = gmobj.AddComponent<FirstArchiveDLControls>();
        obj.parallelNum_ = parallelNum;
        obj.IsExit = false;
        obj.firstArchiveDLControls_ = new bool[obj.parallelNum_];
        for (int iii = 0; iii < obj.parallelNum_; iii++)
        {
            obj.firstArchiveDLControls_[iii] = false;
        }
        return gmobj;
    }

    /// <summary>
    /// 初期処理
    /// </summary>
    private void Start()
    {
        StartCoroutine(Process());
    }

    /// <summary>
    /// Takes the first free slot. It throws when all slots are taken, so callers can check
    /// IsAllUsing first.
    /// </summary>
    internal void IncrementUsingFlag()
    {
        for (int jjj = 0; jjj < parallelNum_; jjj++)
        {
            if (firstArchiveDLControls_[jjj] == false)
            {
                firstArchiveDLControls_[jjj] = true;
                return;
            }
        }
        //どこにも空きがないのはありえない
        throw new Exception();
    }

    /// <summary>
    /// Slots act as interchangeable counters: the first set slot is cleared, and nothing happens if
    /// none is set. With 3 slots, two increments give [T,T,F], a count of 2, and a decrement then
    /// gives [F,T,F].
    /// </summary>
    internal void DecrementUsingFlag()
    {
        for (int jjj = 0; jjj < parallelNum_; jjj++)
        {
            if (firstArchiveDLControls_[jjj] == true)
            {
                firstArchiveDLControls_[jjj] = false;
                return;
            }
        }
    }

    internal void ResetUsingFlag()
    {
        for (int jjj = 0; jjj < parallelNum_; jjj++)
        {
            firstArchiveDLControls_[jjj] = false;
        }
    }

    internal bool IsAllUsing()
    {
        return GetUsingFlagNum() == parallelNum_;
    }

    internal bool IsEachUsing()
    {
        return GetUsingFlagNum() > 0;
    }

    internal int GetUsingFlagNum()
    {
        int num = 0;
        for (int iii = 0; iii < parallelNum_; iii++)
        {
            if (firstArchiveDLControls_[iii] == true)
            {
                num++;
            }
        }
        return num;
    }

    private IEnumerator Process()
    {
        do
        {
            if (errorMessageList_.Count == 0)
            {
                isBusy = false;
                // continue in a do-while jumps to the IsExit check, so an empty queue costs one
                // frame per pass.
                yield return 0;
                continue;
            }
            isBusy = true;

            ErrorStruct errStruct = errorMessageList_.Dequeue();
            SystemDialog errorDialog = ApplicationDialog<SystemDialog>.Create();
            errorDialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, errStruct.Message);
            // The coroutine waits until the dialog closes before touching any statuses.
            yield return StartCoroutine(errorDialog.Show());

            #region リザルトメッセージ情報キューが空になるまで処理
            if (errStruct.Stat != null)
            {
                if (errStruct.IsRecoverable)
                {
                    errStruct.Stat.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_NO_ACTION;
                }
                else
                {
                    errStruct.Stat.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_ERROR;
                }
            }

            //エラーメッセージの情報が連続している場合の処理
            while (errorMessageList_.Count > 0)
            {
                // Errors queued while the dialog was open get their status updated but no dialog
                // of their own.
                errStruct = errorMessageList_.Dequeue();
                if (errStruct.Stat != null)
                {
                    if (errStruct.IsRecoverable)
                    {
                        errStruct.Stat.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_NO_ACTION;
                    }
                    else
                    {
                        errStruct.Stat.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_ERROR;
                    }
                }
            }
            #endregion

        } while (IsExit == false);
        // Reached only after OnApplicationQuit has set IsExit and the current pass has finished.
        yield return null;
    }

    /// <summary>
    /// The loop checks this flag only at the end of a pass, so a dialog that is already showing
    /// finishes first.
    /// </summary>
    private void OnApplicationQuit()
    {
        IsExit = true;
    }

}
