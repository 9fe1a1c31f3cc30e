using UnityEngine;
using System;
using System.Collections;

/// コンテンツ管理クラス (コンテンツ切り替え処理)
internal sealed partial class ContentManager
{
    //-------------------------------------------------------------------------
    /** @brief                              クラス指定の変更 (送る値・コールバックなし)
     *  @param[in]  contentName             クラス名
     *  @param[in]  delivery                送る値
     */
    internal static void ReqChangeContentFromClass(string contentName, object delivery = null)
    {
        ReqChangeContentFromClass(false, contentName, delivery, null);
    }

    /** @brief                              クラス指定の変更 (送る値・コールバックなし)
     *  @param[in]  contentType             クラスの種類
     *  @param[in]  delivery                送る値
     */
    internal static void ReqChangeContentFromClass(Type contentType, object delivery = null)
    {
        ReqChangeContentFromClass(false, contentType, delivery, null);
    }

    /** @brief                              スタックしてクラス指定の変更 (コールバックなし)
     *  @param[in]  contentType             クラスの種類
     *  @param[in]  delivery                送る値
     */
    internal static void ReqPushContentFromClass(Type contentType, object delivery = null)
    {
        ReqChangeContentFromClass(true, contentType, delivery, null);
    }

    //-------------------------------------------------------------------------
    /** @brief                              コンテンツの切り替え処理
     *  @param[in]  function                変更方式
     *  @param[in]  isInternal              本体リソースIDフラグ
     *  @param[in]  prefabPath              プレハブまでのパス (StackPopはnull)
     *  @param[in]  bundleUrl               AssetBundleのURL (リソースからはnull)
     *  @param[in]  tipCondition            読み込みtip条件設定
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    private IEnumerator ProcessChangeContent(Function function, bool isInternal, string prefabPath, string bundleUrl, TipCondition tipCondition, object delivery, ContentFinishedCallback onFinished)
    {
        AddStandardProcess(tipCondition);

        //**********************************************
        // 今のコンテンツを閉じる / 一時中断する
        IStandardContent oldContent = NowContent;
        if (oldContent != null)
        {
            oldContent.ManagementControl = false;
            bool success = true;
            if (function == Function.StackPush)
            {
                yield return StartCoroutine(oldContent.ReqSuspend(result => success = result));
            }
            else
            {
                yield return StartCoroutine(oldContent.ReqClose(result => success = result));
            }
            if (!success)
            {
                // 閉じるのを断られた
                oldContent.ManagementControl = true;
                SubStandardProcess(tipCondition);
                CallFinished(onFinished, false);
                yield break;
            }

            PrevContentId = oldContent.Identifier;
            oldContent.ManagementVisible = false;
            if (function == Function.StackPush)
            {
                standardStack.Add(oldContent);
                ((Component)oldContent).gameObject.SetActive(false);
            }
            else
            {
                DestroyStandardContent(oldContent);
            }
            NowContent = null;
            yield return StartCoroutine(WaitCleanupResource());
        }

        //**********************************************
        // 次のコンテンツ
        IStandardContent nextContent;
        if (function == Function.StackPop)
        {
            nextContent = standardStack[standardStack.Count - 1];
            standardStack.RemoveAt(standardStack.Count - 1);
            ((Component)nextContent).gameObject.SetActive(true);
            NowContent = nextContent;
            nextContent.OnResume(delivery);
            nextContent.ManagementVisible = true;
            yield return StartCoroutine(nextContent.Resume(null));
        }
        else
        {
            if (bundleUrl != null)
            {
                // AssetBundleは使えないので本体リソースから読む
                Debug.Log("ProcessChangeContent: bundle=[" + bundleUrl + "] prefab=[" + prefabPath + "]");
            }
            UnityEngine.Object prefab = Resources.Load(prefabPath, typeof(GameObject));
            if (prefab == null)
            {
                FatalError.Printf(ErrorCode.ContentManager_ChangeContent, null, "notfound prefab\n" + prefabPath);
            }
            GameObject contentObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
            nextContent = Utility.SearchComponent<IStandardContent>(contentObject);
            if (nextContent == null)
            {
                FatalError.Printf(ErrorCode.ContentManager_ChangeContent, null, "not standard content\n" + prefabPath);
            }
            contentObject.transform.parent = transform;
            NowContent = nextContent;
            nextContent.OnInitialize(delivery);
            nextContent.ManagementVisible = true;
            bool completed = false;
            StartCoroutine(RunThen(nextContent.Open(() => completed = true), () => completed = true));
            while (!completed)
            {
                yield return null;
            }
        }

        UpdateContentState();
        SubStandardProcess(tipCondition);
        CallFinished(onFinished, true);
    }

    /** @brief                              処理を走らせ、終わったら知らせる
     */
    private IEnumerator RunThen(IEnumerator routine, Action then)
    {
        yield return StartCoroutine(routine);
        then();
    }
}

/// 引数を省略した呼び出し
internal static class StandardContentExtensions
{
    internal static void OnInitialize(this IStandardContent content)
    {
        content.OnInitialize(null);
    }

    internal static IEnumerator Open(this IStandardContent content)
    {
        return content.Open(null);
    }
}
