/*
 * Drives a navigation text window: it writes lines into the window's labels, moves the window to a
 * top or bottom anchor, swaps its frame sprite, and starts its fade in or out while switching the
 * click collider and optionally playing a voice. Assigning texts stores a list of pages and shows
 * the first one. Each OnClick shows the next page, and a click on the last page, or with no list,
 * fades the window out. OnComplete turns the collider off after a fade-out and then runs the
 * callback stored by the three-argument StartFade.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ナビゲーション用のオブジェクトクラス
/// </summary>
public class NavigationMenu : MonoBehaviour
{
    [SerializeField]
    NavigationWindow window;
    [SerializeField]
    NavigationClickCollider clickCollider;
    [SerializeField]
    GameObject topAnchorObject;
    [SerializeField]
    GameObject bottomAnchorObject;

    /// <summary>
    /// Set only by the three-argument StartFade, and run by every later OnComplete until it is
    /// replaced. The other overloads leave it unchanged.
    /// </summary>
    private System.Action completeDelegater = null;
    private PositionType mPositionType = PositionType.Top;
    private WindowType mWindowType = WindowType.Normal;

    //aa get:navigationが初期化済みか
    public bool isInit { get { return window.isInit; } }

    //aa get: フェードイン状態か
    public bool isFadeIn { get { return window.isFadeIn; } }

    //aa get,set: テキストを取得／設定
    public string text
    {
        get
        {
            // Each label's text is followed by a newline, so labels "A" and "B" give "A\nB\n".
            string ret = string.Empty;
            foreach (var label in window.label)
            {
                ret += label.text + "\n";
            }
            return ret;
        }
        set
        {
            // The list is created on first use, so text can be assigned without texts having been
            // set.
            if (texts_ == null)
            {
                texts_ = new List<string>();
            }
            // When textIndex equals Count, a slot is appended so that the indexed write below
            // lands on it.
            if (texts_.Count <= textIndex)
            {
                texts_.Add(value);
            }
            texts_[textIndex] = value;
            string suttext = value;
            //aa suttextに入ってくる\nをエスケープして改行に変換
            var texts = suttext.Replace("\\n", "\n").Split('\n');
            for (int i = 0, length = window.label.Length; i < length; ++i)
            {
                var label = window.label[i];
                label.text = i < texts.Length ? texts[i] : string.Empty;
            }
            Vector3 pos;
            // One line sits at the middle slot. Two lines sit halfway between adjacent slots: with
            // the defaults, (-26 + -64) / 2 = -45 and (-64 + -102) / 2 = -83. Three lines use all
            // three slots, and any other count leaves positions unchanged. Only y is replaced; x
            // and z are kept.
            if (texts.Length == 1)
            {
                pos = window.label[0].gameObject.transform.localPosition;
                pos.y = line2_Y;
                window.label[0].gameObject.transform.localPosition = pos;
            }
            if (texts.Length == 2)
            {
                pos = window.label[0].gameObject.transform.localPosition;
                pos.y = (line1_Y + line2_Y) / 2;
                window.label[0].gameObject.transform.localPosition = pos;
                pos = window.label[1].gameObject.transform.localPosition;
                pos.y = (line2_Y + line3_Y) / 2;
                window.label[1].gameObject.transform.localPosition = pos;
            }
            if (texts.Length == 3)
            {
                pos = window.label[0].gameObject.transform.localPosition;
                pos.y = line1_Y;
                window.label[0].gameObject.transform.localPosition = pos;
                pos = window.label[1].gameObject.transform.localPosition;
                pos.y = line2_Y;
                window.label[1].gameObject.transform.localPosition = pos;
                pos = window.label[2].gameObject.transform.localPosition;
                pos.y = line3_Y;
                window.label[2].gameObject.transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Index of the page shown from texts_. The texts setter resets it to 0 and OnClick advances
    /// it.
    /// </summary>
    private System.Int32 textIndex = 0;

    //aa get,set: テキストを取得／設定
    internal List<string> texts
    {
        get
        {
            return texts_;
        }

        set
        {
            // Replacing the list always restarts at the first page and displays it through the
            // text setter.
            texts_ = value;
            textIndex = 0;
            text = texts_[textIndex];
        }
    }

    //aa テキスト一覧
    internal List<string> texts_ = null;

    /// <summary>
    /// Local y of the three label slots from top to bottom. The text setter uses them and their
    /// midpoints.
    /// </summary>
    [SerializeField]
    float line1_Y = -26.0f;

    [SerializeField]
    float line2_Y = -64.0f;

    [SerializeField]
    float line3_Y = -102.0f;

    /// <summary>
    /// Indexed by (int)windowType, so the entries must follow the order Normal, MissionResult.
    /// </summary>
    readonly string[] WindowSpriteNameList = new string[]
    {
        "uiNaviWindow",
        "uiNaviWindowMissionResult",
    };

    //epu aa get,set: 表示する位置
    public PositionType positionType
    {
        get { return mPositionType; }
        set
        {
            mPositionType = value;
            // The window is reparented as soon as the value is set.
            UpdatePosition();
        }
    }

    //epu aa get,set: 表示するウィンドウ
    public WindowType windowType
    {
        get { return mWindowType; }
        set
        {
            mWindowType = value;
            UpdateWindow();
        }
    }

    public void Start()
    {
        // Clicks stay off until the first fade-in enables them.
        clickCollider.enabled = false;
        clickCollider.collider.enabled = false;
    }

    //aa ナビのフェードを開始する
    public void StartFade(bool fadeIn, Voice voiceID)
    {
        // A fade-in enables both the component and its collider. A fade-out disables only the
        // component, and the collider stays on until OnComplete sees the window fading out.
        if (fadeIn)
        {
            clickCollider.enabled = true;
            clickCollider.collider.enabled = true;
        }
        else
        {
            clickCollider.enabled = false;
        }
        window.StartFade(fadeIn);

        // Voice.None, which CLOSE aliases, plays no sound. Any other value plays the voice named
        // by GetName.
        if (voiceID != Voice.None)
        {
            SoundUtility.PlayVoice(voiceID.GetName());
        }
    }
    public void StartFade(bool fadeIn)
    {
        StartFade(fadeIn, Voice.None);
    }
    public void StartFade(bool fadeIn, Voice voiceID, System.Action complete)
    {
        // The callback is stored before the fade starts, so it is in place when completion
        // arrives.
        completeDelegater = complete;
        StartFade(fadeIn, voiceID);
    }


    //epu 位置更新
    void UpdatePosition()
    {
        switch (positionType)
        {
            case PositionType.Top:
                // Top puts the window at the anchor's origin. Bottom lifts it 180 units above the
                // bottom anchor.
                window.transform.parent = topAnchorObject.transform;
                window.transform.localPosition = Vector3.zero;
                break;

            case PositionType.Bottom:
                window.transform.parent = bottomAnchorObject.transform;
                window.transform.localPosition = new Vector3(0f, 180f, 0f);
                break;
        }
    }

    //epu ウィンドウスプライト更新
    void UpdateWindow()
    {
        window.ChangeWindowSprite(WindowSpriteNameList[(int)windowType]);
    }

    //aa ウィンドウのフェードが終了したら呼びたい
    void OnComplete()
    {
        // The collider is turned off only after a fade-out; after a fade-in it stays enabled.
        if (!window.isFadeIn)
        {
            clickCollider.collider.enabled = false;
        }

        // The callback runs after both fade-in and fade-out, so callers must check isFadeIn
        // themselves.
        if (completeDelegater != null)
        {
            completeDelegater();
        }
    }

    void OnClick()
    {
        // With three pages at index 0, two clicks show pages 1 and 2. The third click fades out
        // because 3 <= 2 + 1.
        if (texts == null)
        {
            StartFade(false);
        }
        else if (texts.Count <= textIndex + 1)
        {
            StartFade(false);
        }
        else
        {
            ++textIndex;
            text = texts[textIndex];
        }
    }

    /// <summary>
    /// NavigationMenuで使用するポジションタイプ
    /// </summary>
    public enum PositionType
    {
        Top,
        Bottom,
    }

    /// <summary>
    /// 使用する音声
    /// </summary>
    public enum Voice
    {
        None,
        [Name("MOOGLE_NAVI_NOMAL")]
        Normal,
        [Name("MOOGLE_NAVI_SAD")]
        Sad,
        [Name("MOOGLE_NAVI_QUESTION")]
        Question,
        [Name("MOOGLE_NAVI_JOY")]
        Joy,
        [Name("MOOGLE_NAVI_ANGER")]
        Anger,
        [Name("QUEEN_RELATIONSHIP_FRIEND")]
        QueenFriend,
        [Name("QUEEN_RELATIONSHIP_BESTFRIEND")]
        QueenBest,
        [Name("QUEEN_RELATIONSHIP_NORMAL")]
        Queen,
        /// <summary>
        /// Alias of None, so passing CLOSE plays no voice.
        /// </summary>
        CLOSE = None,
    }

    /// <summary>
    /// ウィンドウタイプ
    /// </summary>
    public enum WindowType
    {
        Normal,
        MissionResult,
        /// <summary>
        /// Count marker with no entry in WindowSpriteNameList.
        /// </summary>
        Max,
    }
}
