/*
 * Base behaviour for menu sub-screens that can own one RecordList, kept in recordListOutside.
 * RunInit fills in the menu content when none is set. The RunRecordListInit overloads add defaults
 * (content atlas, cell height 136, a shared clip and scroll bar rect, depth 0) and all end in the
 * six-argument version, which creates the list once and re-initialises it on every call. Display
 * requests and end checks are passed on to the list; without a list, requests do nothing and both
 * end checks report true at once. RunEnd ends and destroys the list and clears the field, so the
 * next init creates a new one.
 */
using UnityEngine;
using Carnage;
using System.Collections;

internal class MenuContentSubBase : MonoBehaviour
    , IMenuDisp
{
    /// <summary>
    /// May be set in the inspector; otherwise RunInit fills it. The overloads without an atlas read
    /// content.atlas, so content must be set before they run.
    /// </summary>
    [SerializeField]
    internal MenuContentBase content;

    /// <summary>
    /// Null until a RunRecordList init runs; RunEnd destroys the list and sets this back to null.
    /// </summary>
    internal RecordList recordListOutside = null;

    /**
         * コンテンツ開始(複数呼ばれる可能性がある)
         */
    internal virtual IEnumerator RunInit()
    {
        // Fills content only when unset, so repeated calls keep the first value.
        if (content == null)
        {
            content = MenuUtility.GetNowMenuContent();
        }
        yield break;
    }
    /**
         * コンテンツ終了(複数呼ばれる可能性がある)
         */
    internal virtual IEnumerator RunEnd()
    {
        // The list is ended before its object is destroyed, and the null check makes a second
        // RunEnd do nothing.
        if (recordListOutside != null)
        {
            recordListOutside.End();
            Object.Destroy(recordListOutside.gameObject);
            recordListOutside = null;
        }
        yield break;
    }

    /**
         * 入場リクエスト
         */
    public virtual void ReqDispIn()
    {
        ReqDisp(true);
    }
    /**
         * 入場リクエスト
         */
    public virtual void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }
    /**
         * 退場リクエスト
         */
    public virtual void ReqDispOut()
    {
        ReqDisp(false);
    }
    /**
         * 退場リクエスト
         */
    public virtual void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }
    /**
         * 表示リクエスト
         */
    public virtual void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0);
    }
    /**
         * 表示リクエスト
         */
    public virtual void ReqDisp(bool blIn, float addDelay)
    {
        // Without a list the request is ignored; with one, the list object is activated before the
        // request is passed on with its delay.
        if (recordListOutside != null)
        {
            recordListOutside.gameObject.SetActive(true);
            recordListOutside.ReqDisp(blIn, addDelay);
        }
    }
    /**
         * inの終了チェック
         */
    public virtual bool IsDispInEnd()
    {
        // Reports true when there is no list, so callers polling for the end of a tween do not
        // wait.
        bool bl = true;
        if (recordListOutside != null) bl = recordListOutside.Tween.IsDispInEnd();
        return bl;
    }
    /**
         * outの終了チェック
         */
    public virtual bool IsDispOutEnd()
    {
        bool bl = true;
        if (recordListOutside != null) bl = recordListOutside.Tween.IsDispOutEnd();
        return bl;
    }

    internal IEnumerator RunRecordListInit(GameObject target)
    {
        // Each overload starts the next one and yields on it, so the caller resumes only after the
        // innermost overload has finished.
        yield return StartCoroutine(RunRecordListInit(target, content.atlas));
    }

    internal IEnumerator RunRecordListInit(GameObject target, UIAtlas atlas)
    {
        // Default cell height is 136.
        yield return StartCoroutine(RunRecordListInit(target, atlas, 136));
    }

    internal IEnumerator RunRecordListInit(GameObject target, float cellH)
    {
        yield return StartCoroutine(RunRecordListInit(target, content.atlas, cellH));
    }

    internal IEnumerator RunRecordListInit(GameObject target, UIAtlas atlas, float cellH)
    {
        // Default clip and scroll bar rects, also used by RunRecordListIrregularIntervalInit.
        Rect rectClip = new Rect(0, 86, 768, 554);
        Rect rectScrollBar = new Rect(300, -90, 11, 432);
        yield return StartCoroutine(RunRecordListInit(target, atlas, cellH, rectClip, rectScrollBar));
    }

    internal IEnumerator RunRecordListInit(GameObject target, float cellH, Rect rectClip, Rect rectScrollBar)
    {
        yield return StartCoroutine(RunRecordListInit(target, content.atlas, cellH, rectClip, rectScrollBar));
    }

    internal IEnumerator RunRecordListInit(GameObject target, UIAtlas atlas, float cellH, Rect rectClip, Rect rectScrollBar)
    {
        yield return StartCoroutine(RunRecordListInit(target, atlas, cellH, rectClip, rectScrollBar, 0));
    }

    internal IEnumerator RunRecordListInit(GameObject target, UIAtlas atlas, float cellH, Rect rectClip, Rect rectScrollBar, int depth)
    {
        // A new list costs one frame of waiting before InitOutside; if the list already exists it
        // is re-initialised in the same frame.
        if (recordListOutside == null)
        {
            recordListOutside = RecordList.Create(target);
            yield return 0;
        }
        recordListOutside.InitOutside(target, atlas, cellH, rectClip, rectScrollBar, depth);
    }

    internal IEnumerator RunRecordListIrregularIntervalInit(GameObject target)
    {
        // Uses the same default rects and depth 0 as the fixed-height path, with the content atlas
        // and no cell height.
        Rect rectClip = new Rect(0, 86, 768, 554);
        Rect rectScrollBar = new Rect(300, -90, 11, 432);
        yield return StartCoroutine(RunRecordListIrregularIntervalInit(target, content.atlas, rectClip, rectScrollBar, 0));
    }

    internal IEnumerator RunRecordListIrregularIntervalInit(GameObject target, UIAtlas atlas, Rect rectClip, Rect rectScrollBar, int depth)
    {
        // Same create-once rule as the fixed-height init, but InitOutside is called without a cell
        // height.
        if (recordListOutside == null)
        {
            recordListOutside = RecordList.Create(target);
            yield return 0;
        }
        recordListOutside.InitOutside(target, atlas, rectClip, rectScrollBar, depth);
    }
}
