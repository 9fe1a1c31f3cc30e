/*
 * Keeps two pairs of flags for a content: one set from outside through the public Management
 * properties and one set by the content itself through the Local properties. From them it derives
 * the effective Visible and Control flags. Each setter acts only on a real change and then
 * recomputes: visibility is the AND of its pair, and control is the AND of its pair and the
 * current visibility, so hiding a content also takes its control away. Subclasses react through
 * OnVisibleChanged and OnControlChanged.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// <category>ContentManager</category>
/// 標準的なContent実装
/// </summary>
internal class StandardContentAdapter : MonoBehaviour, IContent, IStandardContent
{
    /// <summary>
    /// 外部制御可能表示フラグ
    /// </summary>
    bool managementVisible = false;
    public virtual bool ManagementVisible
    {
        get
        {
            return managementVisible;
        }
        set
        {
            // Skipping equal values keeps UpdateVisible, and with it the change hooks, from
            // running when the same value is assigned again.
            if (managementVisible != value)
            {
                managementVisible = value;
                UpdateVisible();
            }
        }
    }

    /// <summary>
    /// ローカルデータによる表示フラグ
    /// </summary>
    bool localVisible = false;
    internal virtual bool LocalVisible
    {
        get
        {
            return localVisible;
        }
        set
        {
            if (localVisible != value)
            {
                localVisible = value;
                UpdateVisible();
            }
        }
    }

    /// <summary>
    /// 表示フラグ組み立て
    /// </summary>
    protected void UpdateVisible()
    {
        // Visible is set before UpdateControl runs so the control formula reads the new
        // visibility; e.g. turning managementVisible to false while both control flags are true
        // makes visible false, then control false.
        Visible = managementVisible && localVisible;
        UpdateControl();
    }

    /// <summary>
    /// 表示フラグ
    /// </summary>
    bool visible = false;
    internal bool Visible
    {
        get
        {
            return visible;
        }
        private set
        {
            if (visible != value)
            {
                visible = value;
                // The hook fires with initial false only when the effective value actually flips,
                // not on every change of an input flag.
                OnVisibleChanged(false);
            }
        }
    }

    /// <summary>
    /// 表示フラグ変更イベント
    /// </summary>
    /// <param name="initial">初期設定イベント</param>
    protected virtual void OnVisibleChanged(bool initial)
    {
    }

    /// <summary>
    /// 外部制御可能操作フラグ
    /// </summary>
    bool managementControl = false;
    public virtual bool ManagementControl
    {
        get
        {
            return managementControl;
        }
        set
        {
            if (managementControl != value)
            {
                managementControl = value;
                UpdateControl();
            }
        }
    }

    /// <summary>
    /// ローカルデータによる操作フラグ
    /// </summary>
    bool localControl = false;
    internal virtual bool LocalControl
    {
        get
        {
            return localControl;
        }
        set
        {
            if (localControl != value)
            {
                localControl = value;
                UpdateControl();
            }
        }
    }

    /// <summary>
    /// 操作フラグ組み立て
    /// </summary>
    protected void UpdateControl()
    {
        // Because visible is included, control can be true only while the content is shown:
        // managementControl true and localControl true with visible false still gives false.
        Control = managementControl && localControl && visible;
    }

    /// <summary>
    /// 操作フラグ
    /// </summary>
    bool control = false;
    internal bool Control
    {
        get
        {
            return control;
        }
        private set
        {
            if (control != value)
            {
                control = value;
                OnControlChanged(false);
            }
        }
    }

    /// <summary>
    /// 操作フラグ変更イベント
    /// </summary>
    /// <param name="initial">初期設定イベント</param>
    protected virtual void OnControlChanged(bool initial)
    {
    }

    /// <summary>
    /// Content配送情報
    /// </summary>
    protected object delivery = null;

    /// <summary>
    /// Contentを識別するID名を取得
    /// </summary>
    public virtual string Identifier
    {
        get
        {
            // Uses the runtime type, so each subclass reports its own class name without
            // overriding.
            return GetType().Name;
        }
    }

    /// <summary>
    /// 時限演出用Contentかどうかを返す
    /// </summary>
    internal virtual bool IsTimeVariation
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 状態遷移「初期化」
    /// </summary>
    public virtual void OnInitialize(object delivery)
    {
        this.delivery = delivery;

        // Both hooks are called with initial true so subclasses apply the current state once, even
        // though no flag has changed.
        OnControlChanged(true);
        OnVisibleChanged(true);

        // While visible is still false, setting LocalControl leaves control false; the
        // LocalVisible assignment then reruns UpdateControl, so with both Management flags true
        // this order ends with Visible and Control both true.
        LocalControl = true;
        LocalVisible = true;
    }

    /// <summary>
    /// 状態遷移「終了」
    /// </summary>
    public virtual void OnFinalize()
    {
    }

    /// <summary>
    /// 状態遷移「開く」
    /// </summary>
    public virtual IEnumerator Open(ContentCompletedCallback onCompleted = null)
    {
        Debug.Log("Content[" + Identifier + "] Open");

        // 即完了させる
        ContentManager.CallCompleted(onCompleted);
        // The coroutine ends on its first step, after the completion callback has already been
        // called.
        yield break;
    }

    /// <summary>
    /// 状態遷移「閉じる要求」
    /// </summary>
    public virtual IEnumerator ReqClose(ContentFinishedCallback onFinished = null)
    {
        Debug.Log("Content[" + Identifier + "] ReqClose");

        // 即Finishしてもらう
        ContentManager.CallFinished(onFinished, true);
        yield break;
    }

    /// <summary>
    /// 状態遷移「様子を見る」
    /// </summary>
    public virtual void OnResume(object delivery)
    {
        // 何もしないがページ間パラメータのデリゲートを更新しておく
        this.delivery = delivery;
    }

    /// <summary>
    /// 状態遷移「再開」
    /// </summary>
    public virtual IEnumerator Resume(ContentCompletedCallback onCompleted)
    {
        Debug.Log("Content[" + Identifier + "] Resume");

        // 即完了させる
        ContentManager.CallCompleted(onCompleted);
        yield break;
    }

    /// <summary>
    /// 状態遷移「一時中断要求」
    /// </summary>
    public virtual IEnumerator ReqSuspend(ContentFinishedCallback onFinished)
    {
        Debug.Log("Content[" + Identifier + "] ReqSuspend");

        // 即Finishしてもらう
        ContentManager.CallFinished(onFinished, true);
        yield break;
    }

    /// <summary>
    /// 独自情報
    /// </summary>
    public override string ToString()
    {
        return base.ToString();
    }
}
