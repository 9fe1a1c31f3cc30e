/*
 * Shows paged text or sprite lines over a dimming sprite, fading each line in with a stagger,
 * waiting for a tap, then fading them out before the next page. Init applies a SettingInfo; Play
 * builds the page list and starts the first fade-in. Pages are then changed with ReqNextPage,
 * ReqPrevPage or the click callback, while RunCoroutine yields until IsPlaying turns false. The
 * message state advances only when the last line's tween completes: FadeIn goes to Wait, FadeOut
 * loads the next page, and the finish states end in None. A separate tap icon cycle, run each
 * frame, controls when page changes are allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/**
API
 Init()
 Term()
 Play()
 */
public class DimMessage : MonoBehaviour
{
    /// <summary>
    /// One display line: its transform, its label and the tween that fades it; the tween reports
    /// through the OnUpdateLabelFadeN and OnCompleteLabelFadeN handlers.
    /// </summary>
    [System.Serializable]
    private sealed class FadableLabel
    {
        [SerializeField]
        internal Transform transformObj;
        [SerializeField]
        internal UILabel label;
        [SerializeField]
        internal iTweenSettingValueFloat tweenLabelFade;
    };

    /// <summary>
    /// Options read by Init. A null baseFadeSprite makes the finish skip the dimming sprite fade
    /// and end as soon as the labels have faded out.
    /// </summary>
    internal class SettingInfo
    {
        internal bool enableDefaultCollider = true;
        internal bool enableTapIcon = true;
        internal UISprite baseFadeSprite;
        internal bool enableAutoPageLoop;
        internal bool tapIconBottomRight;
    }

    /// <summary>
    /// One page: text whose lines are split on a literal backslash-n pair, and/or sprites faded
    /// together with the label of the same index. Times are in seconds; each line's tween delay is
    /// the base delay plus its index times the per-line delay.
    /// </summary>
    internal class PageInfo
    {
        internal string text;
        internal UISprite[] sprites;

        internal float baseFadeInDelay;

        internal float lineFadeInSec = 0.5f;
        internal float lineFadeInDelay;

        internal float lineFadeOutSec = 0.5f;
        internal float lineFadeOutDelay;

        internal float tapIconDelay = 1.0f;

        internal static PageInfo Create(string text)
        {
            PageInfo info = new PageInfo();
            info.text = text;
            return info;
        }

        /// <summary>
        /// Uses one duration for both fades and sets the fade-out stagger to zero, so all lines
        /// fade out together.
        /// </summary>
        internal static PageInfo Create(string text, float lineFade, float linesDelay)
        {
            PageInfo info = new PageInfo();
            info.text = text;
            info.lineFadeInSec = lineFade;
            info.lineFadeInDelay = linesDelay;
            info.lineFadeOutSec = lineFade;
            info.lineFadeOutDelay = 0;
            return info;
        }

        internal static PageInfo Create(UISprite[] sprites, float lineFade, float linesDelay)
        {
            PageInfo info = new PageInfo();
            info.sprites = sprites;
            info.lineFadeInSec = lineFade;
            info.lineFadeInDelay = linesDelay;
            info.lineFadeOutSec = lineFade;
            info.lineFadeOutDelay = 0;
            return info;
        }
    }

    /// <summary>
    /// Wait is the only state that accepts page requests. FadeIn and FadeOut last until the last
    /// line's tween completes, and the two Finish states run the closing fades before None, which
    /// makes IsPlaying false.
    /// </summary>
    private enum State
    {
        None,
        FadeIn,
        Wait,
        FadeOut,
        FinishLabelFadeOut,
        FinishAllFadeOut,
    };

    /// <summary>
    /// Run by UpdateTapIcon: None hides the icon far above its anchor, AppearDelay counts down the
    /// page's tapIconDelay, FadeIn raises alpha, Wait unlocks page changes, and FadeOut lowers
    /// alpha back to None.
    /// </summary>
    private enum TapIconState
    {
        None,
        AppearDelay,
        FadeIn,
        Wait,
        FadeOut,
    };

    //見た目用
    private const float tapIconAppearDelaySec = 1.0f;//Sec
    /// <summary>
    /// Length of the icon fade-in that follows the per-page appear delay.
    /// </summary>
    private const float tapIconFadeInSec = 0.2f;

    /// <summary>
    /// The array length caps how many lines a page can show; handlers exist only for indices 0 to
    /// 4.
    /// </summary>
    [SerializeField]
	private FadableLabel[] labelMessage;
    [SerializeField]
    private GameObject groupMessage;
    [SerializeField]
	private iTweenSettingValueFloat tweenSpriteFade;
    [SerializeField]
    internal GameObject anchorTapIconNormal;
    [SerializeField]
    internal GameObject anchorTapIconBottomRight;
    [SerializeField]
    internal GameObject groupDefaultCollider;

    private State state;

    private Vector3 defalutLocalPositionTapIconAnchorNormal = Vector3.zero;
    private Vector3 defalutLocalPositionTapIconAnchorBottomRight = Vector3.zero;
    /// <summary>
    /// Where the active anchor returns when the icon is shown; in None it is moved 10000 units
    /// above this.
    /// </summary>
    private Vector3 defalutLocalPositionTapIconAnchor = Vector3.zero;

    List<PageInfo> listPageInfo;
    PageInfo currentPageInfo;
    int currentMessageIndex;
    PageInfo nextPageInfo;
    int nextMessageIndex;
    /// <summary>
    /// Count of lines tweened on the current page; completion of line pageLinesNum-1 is what
    /// advances the state.
    /// </summary>
    int pageLinesNum;
    UISprite[] pageLinesSprite;

    UISprite spriteFade;

    internal GameObject anchorTapIcon = null;
    MonoBehaviour scriptTapIcon = null;
    UIPanel panelTapIcon = null;
    TapIconState stateTapIcon = TapIconState.None;
    float restTapIconAppearSec = 0;
    float totalTapIconFadeSec = 0;
    /// <summary>
    /// True only in Wait. When a tap icon exists it turns true once the icon reaches its own Wait,
    /// so a tap before the icon is fully shown is ignored.
    /// </summary>
    bool enablePageChange = false;
    bool enableAutoPageLoop = false;

    /// <summary>
    /// Term is not called here, so any tap icon remains after the run finishes.
    /// </summary>
    internal IEnumerator RunCoroutine(SettingInfo setting, List<string> textList)
    {
        Init(setting);
        Play(textList);
        while (IsPlaying())
        {
            yield return 0;
        }
    }

    internal IEnumerator RunCoroutine(SettingInfo setting, List<PageInfo> pageInfoList)
    {
        Init(setting);
        Play(pageInfoList);
        while (IsPlaying())
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Records both anchors' layout positions before either is moved off-screen, and defaults to
    /// the normal anchor.
    /// </summary>
    internal void Awake()
    {
        defalutLocalPositionTapIconAnchorNormal = anchorTapIconNormal.transform.localPosition;
        defalutLocalPositionTapIconAnchorBottomRight = anchorTapIconBottomRight.transform.localPosition;
        anchorTapIcon = anchorTapIconNormal;
        defalutLocalPositionTapIconAnchor = defalutLocalPositionTapIconAnchorNormal;
    }

    /// <summary>
    /// Hides every line, makes the fade sprite fully opaque and hides the message group, so Play
    /// starts from a dimmed empty screen; state None keeps IsPlaying false until Play.
    /// </summary>
    internal void Init(SettingInfo setting)
    {
        SetupTapIcon(setting);
        this.spriteFade = setting.baseFadeSprite;
        this.enableAutoPageLoop = setting.enableAutoPageLoop;
        UpdateLinesAlphaAll(0);
        UpdateFadeSpriteAlpha(1);
        groupMessage.SetActive(false);
        groupDefaultCollider.SetActive(setting.enableDefaultCollider);

        state = State.None;
    }

    internal void Term()
    {
        if (IsExistTapIcon())
        {
            DestroyTapIcon();
        }
    }

    /// <summary>
    /// Wraps each string in a page with default timings.
    /// </summary>
    internal void Play(List<string> textList)
    {
        int listNum = textList.Count;
        List<PageInfo> infoList = new List<PageInfo>();
        for (int i = 0; i < listNum; i++)
        {
            infoList.Add(PageInfo.Create(textList[i]));
        }
        Play(infoList);
    }

    /// <summary>
    /// Page 0 is read directly, so the list needs at least one entry; current and next both start
    /// there.
    /// </summary>
    internal void Play(List<PageInfo> pageInfoList)
    {
        groupMessage.SetActive(true);

        this.listPageInfo = pageInfoList;
        this.currentMessageIndex = 0;
        this.nextMessageIndex = 0;
        this.currentPageInfo = listPageInfo[this.currentMessageIndex];
        this.nextPageInfo = listPageInfo[this.nextMessageIndex];
        this.pageLinesNum = 0;
        StartPage(true);

        SetState(State.FadeIn);
    }

    internal bool IsPlaying()
    {
        return (state != State.None);
    }

    /// <summary>
    /// Fades the current lines from 1 to 0 using the per-line stagger and no base delay. The state
    /// set beside it decides what the last line's completion does: FadeOut loads nextPageInfo,
    /// while FinishLabelFadeOut closes the message. Past the last page it wraps to page 0 only when
    /// looping is on.
    /// </summary>
    internal void ReqNextPage()
    {
        if (state == State.Wait)
        {
            if (enablePageChange)
            {
                float time = currentPageInfo.lineFadeOutSec;
                float delay = currentPageInfo.lineFadeOutDelay;
                int linesNum = pageLinesNum;

                if ((currentMessageIndex + 1) < listPageInfo.Count)
                {
                    nextMessageIndex = currentMessageIndex + 1;
                    nextPageInfo = listPageInfo[nextMessageIndex];
                    SetState(State.FadeOut);
                    StartLabelFade(1, 0, time, 0f, delay, linesNum);
                }
                else
                {
                    if (enableAutoPageLoop)
                    {
                        nextMessageIndex = 0;
                        nextPageInfo = listPageInfo[nextMessageIndex];
                        SetState(State.FadeOut);
                        StartLabelFade(1, 0, time, 0f, delay, linesNum);
                    }
                    else
                    {
                        //終端page。終了処理（2重ボタン押し対策や番兵役）
                        SetState(State.FinishLabelFadeOut);
                        StartLabelFade(1, 0, time, 0f, delay, linesNum);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Does nothing on the first page; unlike ReqNextPage it never wraps, even when looping is on.
    /// </summary>
    internal void ReqPrevPage()
    {
        if (state == State.Wait)
        {
            if (enablePageChange)
            {
                float time = currentPageInfo.lineFadeOutSec;
                float delay = currentPageInfo.lineFadeOutDelay;
                int linesNum = pageLinesNum;

                if ((currentMessageIndex - 1) >= 0)
                {
                    nextMessageIndex = currentMessageIndex - 1;
                    nextPageInfo = listPageInfo[nextMessageIndex];
                    SetState(State.FadeOut);
                    StartLabelFade(1, 0, time, 0f, delay, linesNum);
                }
            }
        }
    }

    internal int GetCurrentPage()
    {
        return this.currentMessageIndex;
    }

    /// <summary>
    /// Page count, not the last index.
    /// </summary>
    internal int GetMaxPage()
    {
        return listPageInfo.Count;
    }

    internal bool IsFirstPage()
    {
        return (this.currentMessageIndex == 0);
    }

    internal bool IsLastPage()
    {
        return (this.currentMessageIndex == listPageInfo.Count-1);
    }

    /// <summary>
    /// Compares the target page, so it turns true as soon as a fade-out toward the last page
    /// begins, before currentMessageIndex changes.
    /// </summary>
    internal bool IsProgressToLastPage()
    {
        return (this.nextMessageIndex == (GetMaxPage() - 1));
    }

    internal bool IsDispTapIcon()
    {
        return (stateTapIcon != TapIconState.None);
    }

    /// <summary>
    /// Goes through SetState, so it also starts the tap icon delay, or enables page changes when
    /// there is no icon.
    /// </summary>
    internal void SetStateWaitForce()
    {
        SetState(State.Wait);
    }

    internal void SetMessageVisible(bool flag)
    {
        groupMessage.SetActive(flag);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsExistTapIcon())
        {
            UpdateTapIcon();
        }
    }

    private void StartPage(bool isFirst)
    {
        SetupPage();

        float firstBaseDelay = currentPageInfo.baseFadeInDelay;

        float time = currentPageInfo.lineFadeInSec;
        float delay = currentPageInfo.lineFadeInDelay;
        int linesNum = pageLinesNum;
        if (isFirst)
        {
            StartLabelFade(0, 1, time, firstBaseDelay + 1f, delay, linesNum);
        }
        else
        {
            StartLabelFade(0, 1, time, firstBaseDelay, delay, linesNum);
        }
    }

    private void SetupPage()
    {
        PageInfo pageInfo = currentPageInfo;
        pageLinesNum = 0;
        if (pageInfo.text != null)
        {
            // Splits on the two characters backslash and n, not on a newline character.
            string[] lines = pageInfo.text.Split(new string[] { "\\n" }, System.StringSplitOptions.None);
            float fontSize = labelMessage[0].label.FontH;

            //y開始位置を中央に、行フォント分のｙ座標増感分を減らして開始位置を計算
            //yデフォルトは周りを-0.5で囲い描写の真ん中になるような形。
            //yの初期値　行文字サイズ*行数/2  yの初期値を補正
            float baseYPos = (lines.Length * 0.5f - 0.5f) * fontSize;
            // Every label gets a line or empty text, and a y position that steps down by fontSize;
            // e.g. 3 lines at FontH 20 give y 20, 0 and -20, centred on 0.
            for (int i = 0; i < labelMessage.Length; i++)
            {
                if (i < lines.Length)
                {
                    labelMessage[i].label.text = lines[i];
                }
                else
                {
                    labelMessage[i].label.text = string.Empty;
                }
                Vector3 pos = labelMessage[i].transformObj.localPosition;
                pos.y = baseYPos;
                labelMessage[i].transformObj.localPosition = pos;

                baseYPos -= fontSize;//次の座標計算
            }

            // Text lines beyond the number of labels are dropped.
            pageLinesNum = Mathf.Min(lines.Length, labelMessage.Length);
        }

        pageLinesSprite = pageInfo.sprites;
        // When sprites outnumber text lines, the count rises to the sprite count, capped by the
        // label count, so sprite-only pages still fade through the label tweens.
        if ((pageLinesSprite != null) && (pageLinesNum < pageLinesSprite.Length))
        {
            pageLinesNum = Mathf.Min(pageLinesSprite.Length, labelMessage.Length);
        }
    }

    /// <summary>
    /// Entering Wait starts the icon's appear delay, or allows page changes at once when no icon
    /// exists. Any other state fades the icon out if it is showing and blocks page changes.
    /// </summary>
    private void SetState(State state)
    {
        this.state = state;
        if (this.state == State.Wait)
        {
            if (IsExistTapIcon())
            {
                FadeInTapIcon();
                enablePageChange = false;
            }
            else
            {
                enablePageChange = true;
            }
        }
        else
        {
            if (IsExistTapIcon())
            {
                FadeOutTapIconIfAppear();
            }
            enablePageChange = false;
        }
    }

    /// <summary>
    /// Sets both the label and the sprite at this index; an index out of range for either is
    /// skipped.
    /// </summary>
    private void UpdateLineAlpha(int indxLine, float alpha)
    {
        if (labelMessage.Length > indxLine)
        {
            labelMessage[indxLine].label.alpha = alpha;
        }
        if (pageLinesSprite != null
            && pageLinesSprite.Length > indxLine
            && pageLinesSprite[indxLine] != null)
        {
            pageLinesSprite[indxLine].alpha = alpha;
        }
    }

    private void UpdateLinesAlphaAll(float alpha)
    {
        for (int i = 0; i < labelMessage.Length; i++)
        {
            UpdateLineAlpha(i, alpha);
        }
    }

    private void UpdateFadeSpriteAlpha(float alpha)
    {
        if (spriteFade != null)
        {
            spriteFade.alpha = alpha;
        }
    }

    private void StartLabelFade(float from, float to, float duration, float baseDelay, float lineDelay, int linesNum)
    {
        // Each line is set to its start alpha first, so it shows no stale alpha during its delay;
        // lines past linesNum get no tween and keep their alpha.
        for (int i = 0; i < linesNum; i++)
        {
            UpdateLineAlpha(i, from);
            labelMessage[i].tweenLabelFade._to = to;
            labelMessage[i].tweenLabelFade._from = from;
            labelMessage[i].tweenLabelFade.time = duration;
            labelMessage[i].tweenLabelFade.delay = baseDelay + lineDelay * i;
            labelMessage[i].tweenLabelFade.StartITween();
        }
    }

    private void StartSpriteFade(float from, float to, float delay)
    {
        UpdateFadeSpriteAlpha(from);

        tweenSpriteFade._to = to;
        tweenSpriteFade._from = from;
        tweenSpriteFade.delay = delay;
        tweenSpriteFade.StartITween();
    }

    //callback 関数

    private void OnUpdateLabelFade0(float value)
    {
        // Each per-line handler forwards to the shared one with its fixed index, since the tween
        // value carries no line number.
        UpdateLineAlpha(0, value);
    }

    private void OnUpdateLabelFade1(float value)
    {
        UpdateLineAlpha(1, value);
    }

    private void OnUpdateLabelFade2(float value)
    {
        UpdateLineAlpha(2, value);
    }

    private void OnUpdateLabelFade3(float value)
    {
        UpdateLineAlpha(3, value);
    }

    private void OnUpdateLabelFade4(float value)
    {
        UpdateLineAlpha(4, value);
    }

    private void OnCompleteLabelFade0()
    {
        OnCompleteLabelFade(0);
    }

    private void OnCompleteLabelFade1()
    {
        OnCompleteLabelFade(1);
    }

    private void OnCompleteLabelFade2()
    {
        OnCompleteLabelFade(2);
    }

    private void OnCompleteLabelFade3()
    {
        OnCompleteLabelFade(3);
    }

    private void OnCompleteLabelFade4()
    {
        OnCompleteLabelFade(4);
    }

    /// <summary>
    /// Labelのフェード終了時のイベント
    /// </summary>
    /// <param name="indx">フェードが終了した行のIndx</param>
    private void OnCompleteLabelFade(int indx)
    {
        // Only the last line's completion advances the state; earlier lines finishing do nothing.
        if (indx < pageLinesNum - 1)
        {
            //まだ最後の行ではないので処理なし
            return;
        }

        if (state == State.FadeIn)
        {
            SetState(State.Wait);
        }
        else if (state == State.FadeOut)
        {
            // Commits the page chosen by ReqNextPage or ReqPrevPage, then fades it in without the
            // first-page extra second.
            currentMessageIndex = nextMessageIndex;
            currentPageInfo = nextPageInfo;
            StartPage(false);
            SetState(State.FadeIn);
        }
        else if (state == State.FinishLabelFadeOut)
        {
            if (spriteFade != null)
            {
                SetState(State.FinishAllFadeOut);
                // Fades the dimming sprite from 1 to 0 at once; its completion ends the run and
                // hides the message group.
                StartSpriteFade(1, 0, 0f);
            }
            else
            {
                // With no fade sprite the run ends here, skipping the sprite fade.
                SetState(State.None);
            }
        }
    }

    private void OnUpdateSpriteFade(float value)
    {
        UpdateFadeSpriteAlpha(value);
    }

    private void OnCompleteSpriteFade()
    {
        if (state == State.FinishAllFadeOut)
        {
            SetState(State.None);
            groupMessage.SetActive(false);
        }
    }

    //callback
    private void OnClickDimMessage()
    {
        // Taps go through ReqNextPage, so they obey the same Wait and tap icon gate.
        ReqNextPage();
    }

    private void SetupTapIcon(SettingInfo setting)
    {
        // An icon is created only when enabled and none exists, under the anchor picked by
        // tapIconBottomRight; if one exists and is still enabled it is kept on its old anchor, and
        // if disabled it is destroyed.
        if (setting.enableTapIcon && !IsExistTapIcon())
        {
            if (setting.tapIconBottomRight)
            {
                anchorTapIcon = anchorTapIconBottomRight;
                defalutLocalPositionTapIconAnchor = defalutLocalPositionTapIconAnchorBottomRight;
            }
            else
            {
                anchorTapIcon = anchorTapIconNormal;
                defalutLocalPositionTapIconAnchor = defalutLocalPositionTapIconAnchorNormal;
            }

            scriptTapIcon = MenuUtility.CreateFromPrefab<MonoBehaviour>(anchorTapIcon, "Menu/Common/AdventureTapIcon/AdventureTapIcon");
            panelTapIcon = scriptTapIcon.gameObject.GetComponent<UIPanel>();
            // Starts invisible in None, so UpdateTapIcon keeps it off-screen until Wait is
            // entered.
            panelTapIcon.alpha = 0;
            stateTapIcon = TapIconState.None;
        }
        else if (IsExistTapIcon())
        {
            DestroyTapIcon();
        }
    }

    private void DestroyTapIcon()
    {
        Destroy(scriptTapIcon.gameObject);
        scriptTapIcon = null;
        panelTapIcon = null;
        stateTapIcon = TapIconState.None;
    }

    private void UpdateTapIcon()
    {
        switch (stateTapIcon)
        {
            case TapIconState.None:
                {
                    Vector3 posNone = defalutLocalPositionTapIconAnchor + new Vector3(0, 10000, 0);
                    anchorTapIcon.transform.localPosition = posNone;
                }
                break;
            case TapIconState.AppearDelay:
                {
                    restTapIconAppearSec -= Time.deltaTime;
                    if (restTapIconAppearSec <= 0.0f)
                    {
                        anchorTapIcon.transform.localPosition = defalutLocalPositionTapIconAnchor;
                        stateTapIcon = TapIconState.FadeIn;
                        restTapIconAppearSec = tapIconFadeInSec;
                        // totalTapIconFadeSec is the divisor for the ramp; e.g. after 0.05 s of a
                        // 0.2 s fade, 0.15 remains and alpha is 1 - 0.75 = 0.25.
                        totalTapIconFadeSec = tapIconFadeInSec;
                        panelTapIcon.alpha = 0;
                    }
                }
                break;
            case TapIconState.FadeIn:
                {
                    restTapIconAppearSec -= Time.deltaTime;
                    panelTapIcon.alpha = (restTapIconAppearSec > 0) ? 1 - (restTapIconAppearSec / totalTapIconFadeSec) : 1;
                    if (restTapIconAppearSec <= 0.0f)
                    {
                        stateTapIcon = TapIconState.Wait;
                    }
                }
                break;
            case TapIconState.Wait:
                {
                    // Page changes open only once the icon is fully visible.
                    enablePageChange = true;
                    panelTapIcon.alpha = 1;
                }
                break;
            case TapIconState.FadeOut:
                {
                    restTapIconAppearSec -= Time.deltaTime;
                    panelTapIcon.alpha = (restTapIconAppearSec > 0) ? (restTapIconAppearSec / totalTapIconFadeSec) : 0;
                    if (restTapIconAppearSec <= 0.0f)
                    {
                        stateTapIcon = TapIconState.None;
                    }
                }
                break;
            default:
                break;
        }
    }

    private void FadeInTapIcon()
    {
        //タップアイコンの表示待ちを開始する
        restTapIconAppearSec = currentPageInfo.tapIconDelay;
        // Only the countdown is used during AppearDelay; FadeIn resets both timers when the delay
        // ends.
        totalTapIconFadeSec = currentPageInfo.tapIconDelay;
        stateTapIcon = TapIconState.AppearDelay;
    }

    private void FadeOutTapIconIfAppear()
    {
        if (stateTapIcon == TapIconState.AppearDelay
            || stateTapIcon == TapIconState.FadeIn
            || stateTapIcon == TapIconState.Wait)
        {
            // The icon fades out over the page's line fade-out time, e.g. 0.5 s, so it vanishes
            // with the text; a zero time hides it at once, and an icon already in None is left
            // alone.
            restTapIconAppearSec = currentPageInfo.lineFadeOutSec;
            totalTapIconFadeSec = currentPageInfo.lineFadeOutSec;

            if (restTapIconAppearSec > 0)
            {
                stateTapIcon = TapIconState.FadeOut;
            }
            else
            {
                stateTapIcon = TapIconState.None;
            }
        }
    }

    private bool IsExistTapIcon()
    {
        return (scriptTapIcon != null);
    }
}
