/*
 * Provides a persistent top-layer NGUI view with four overlays: a touch effect, a modal mask, busy
 * indicators with tip text, and a full-screen colour mask used for fades. Callers use static
 * methods, which lazily create the single instance from a Resources prefab and register it with
 * ContentManager. The setters only store the requested state, and the per-frame Update applies it,
 * so a change shows on the next frame. The busy view reduces a forced category, visibility,
 * top-content status and tutorial progress to one category, then drives ProgressUtility's two
 * animation channels. Screen-mask fades run on an NGUI TweenColor, and a small helper component
 * relays its completion to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;

class ResidentTopView : AdditionalContentAdapterForNGUI
{
    //
    ///
    /// インスタンス
    //

    const string PREFAB_PATH = "Menu/Common/ResidentTopViewContent/ResidentTopViewContent";
    /// <summary>
    /// The single live view. Static accessors fill it through GetInstance, and OnDestroy clears it.
    /// </summary>
    static ResidentTopView instance;

    /// <summary>
    /// Lazily creates the view, so any static setter works before anyone has called Initialize
    /// explicitly.
    /// </summary>
    static ResidentTopView GetInstance()
    {
        if (instance == null)
        {
            Initialize();
        }

        return instance;
    }

    /// <summary>
    /// Idempotent: once an instance exists, further calls return at once and load no second prefab.
    /// </summary>
    internal static void Initialize()
    {
        if (instance != null)
        {
            return;
        }

        Debug.Log("ResidentTopView#Initialize");

        ProgressUtility.Init();

        var prefabObj = Resources.Load(PREFAB_PATH, typeof(GameObject));

        // instance must be assigned before AllClear runs. The setters AllClear calls go through
        // GetInstance, which would otherwise see null and re-enter Initialize.
        instance = ((GameObject)Instantiate(prefabObj))
                    .GetComponent<ResidentTopView>()
                    ;
        ContentManager.AddContent(instance.gameObject);
        AllClear();
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference, so destroying a stray copy
        // does not orphan the live view.
        if (instance == this)
        {
            Debug.Log("ResidentTopView#OnDestroy");

            instance = null;
        }
    }

    //
    ///
    /// 初期化
    //

    internal static void AllClear()
    {
        // モーダルを消す
        SetModalView(false);
        // 待機するメッセージを消す
        SetBusyView(BusyCategory.Non, TipCondition.Non);
        // 強制で出す
        forceBusyView = BusyCategory.Non;
        // 画面全体を塗るウィジェットを消す
        ClearScreenMask();
    }

    //
    ///
    /// 更新
    //

    void Update()
    {
        // While either external-resource load flag is set, every overlay is reset each frame, so
        // busy, modal and mask requests made during loading do not persist.
        if (ExternalResourceManager.first_load_now_flag
        || ExternalResourceManager.any_load_now_flag)
        {
            AllClear();
        }

        UpdateTouchEffect();
        UpdateModalView();
        UpdateBusyView();
    }

    public override bool LowerControl
    {
        get
        {
            return true;
        }
    }

    //
    ///
    /// タッチアイコン
    //

    [SerializeField]
    GameObject touchEffect;

    /// <summary>
    /// The touch effect shows only while this view is ContentManager's top content. It is
    /// re-evaluated every frame.
    /// </summary>
    void UpdateTouchEffect()
    {
        var visible = (ContentManager.TopContent == this);
        
        if (touchEffect != null)
        {
            touchEffect.SetActive(visible);
        }
    }

    //
    ///
    /// モーダル
    //

    [SerializeField]
    GameObject modalMask;

    /// <summary>
    /// Written by the static SetModalView and copied to modalMask in the next UpdateModalView.
    /// </summary>
    bool modalVisible;

    /// <summary>
    /// Calling GetInstance first guarantees that instance is non-null before the field is written.
    /// </summary>
    internal static void SetModalView(bool visible)
    {
        GetInstance();
        instance.modalVisible = visible;
    }

    void UpdateModalView()
    {
        if (modalMask != null)
        {
            modalMask.SetActive(modalVisible);
        }
    }

    //
    ///
    /// 待機中
    //

    static int iDispCode = -1;

    /// <summary>
    /// Tip labels come in pairs, and each text is written to both labels of a pair.
    /// </summary>
    [SerializeField]
    UILabel[] labelTipeTitle;

    [SerializeField]
    UILabel[] labelTipeMessage;

    [SerializeField]
    UISprite TipeBase;

    /// <summary>
    /// Indexed by BusyCategory value, with Kind (8) slots. UpdateBusyView hides every slot each
    /// frame, then re-activates only the Tips or Tutorial entry.
    /// </summary>
    [SerializeField]
    GameObject[] busyMark = new GameObject[(int)BusyCategory.Kind];

    /// <summary>
    /// Values from Loading upward double as indices into busyMark and as the codes stored in
    /// iDispCode. Kind is the count, not a displayable category.
    /// </summary>
    internal enum BusyCategory
    {
        NoView = -2,    //!< このフレームで強制的に非表示にします ForceBusyView用とする
        Non = -1,       //!< 非表示

        Loading = 0,    //!< 通信が成功するまで待つメッセージを出します

        Connecting = 1, //!< 接続中のメッセージを出します

        LongLoading,	//!< ゲーム開始以前の待機画面 ローディングバー、ツール、前回ゲームスコア表示
        Tips,	        //!< 協力、任務 に入る前のヒント用

        Login,          //!< 準備中（ログイン
        Update,	        //!< 準備中（データアップデート

        Tutorial,       //!< チュートリアルTIPをだす
        Kind,           //!< displayマークの数
    }

    [SerializeField]
    TutorialImageSetter tutorialImage;
	/// <summary>
	/// Zero until a tutorial image has been chosen for the current wait. It is reset to zero, and
	/// the image cleared, once the LongLoading/tutorial path is no longer taken.
	/// </summary>
	private int tutorialImageNum = 0;

    BusyCategory busyVisible = BusyCategory.Non;
    TipCondition busyTipCondition;

    /// <summary>
    /// A one-shot request: the tutorial path or the tip-text path consumes it by setting it back to
    /// false, so a new tip is picked once per request rather than every frame.
    /// </summary>
    internal static bool IsUpdateTip
    {
        private get; set;
    }

    /// <summary>
    /// When not Non, this overrides the category set by SetBusyView until it is reset. AllClear
    /// resets the backing field directly, so that reset is not logged.
    /// </summary>
    internal static BusyCategory ForceBusyView
    {
        private get
        {
            return forceBusyView;
        }

        set
        {
            forceBusyView = value;
            Debug.Log("ForceBusyView = " + forceBusyView);
        }
    }

    static BusyCategory forceBusyView = BusyCategory.Non;

    /// <summary>
    /// NoView is rejected here with an exception; it is accepted only through ForceBusyView. The
    /// stored category takes effect on the next UpdateBusyView.
    /// </summary>
    internal static void SetBusyView(BusyCategory category, TipCondition condition)
    {
        GetInstance();

        if (category < BusyCategory.Non)
        {
            throw new System.Exception("wrong category=" + category);
        }

        instance.busyVisible = category;
        instance.busyTipCondition = condition;
    }

    /// <summary>
    /// timerA is the phase of the tip-base pulse, running from 0 to 2. timerB accumulates frame
    /// time toward the next 0.05-second step.
    /// </summary>
    float timerA = 0;
    float timerB = 0;

    void UpdateBusyView()
    {
        var category = busyVisible;

        // Precedence: a forced category replaces the requested one, and NoView forces it hidden.
        // Both the Visible check and the top-content check can still hide the result afterwards.
        if (ForceBusyView != BusyCategory.Non)
        {
            category = ForceBusyView;

            if (category == BusyCategory.NoView)
            {
                category = BusyCategory.Non;
            }
        }

        if (Visible == false)
        {
            category = BusyCategory.Non;
        }

        if (ContentManager.TopContent != this)
        {
            category = BusyCategory.Non;
        }

        // Only when tutorial state data exists can a LongLoading wait become a plain Loading
        // spinner (the tutorial state is valid and the condition is ToEvlatro) or a Tutorial tip
        // (the user level is below TUTORIAL_TIPS_DISP_LEVEL_LIMIT). Otherwise it stays
        // LongLoading.
        if (category == BusyCategory.LongLoading && GameManager.TutorialStateData != null)
        {
            //-1 : 不正な値が渡された
            int stateData = GameManager.GetTutorialState(TutorialType.Evlatro);
            TipCondition condition = instance.busyTipCondition;
            if ((stateData != -1) && (condition == TipCondition.ToEvlatro))
            {
                category = ResidentTopView.BusyCategory.Loading;
            }
            else
                if ((stateData == -1) || ((stateData != -1) && (condition != TipCondition.ToEvlatro)))
                {
                    //チュートリアルTIPSを表示するか
                    int tipLimitLv = Database<GameConstantDatabase, GameConstantData>.Get("TUTORIAL_TIPS_DISP_LEVEL_LIMIT").IntValue;
                    UserData userData = GameManager.UserData.Value;
                    if (userData.level < tipLimitLv)
                    {
                        //チュートリアルTIPSを表示
                        category = ResidentTopView.BusyCategory.Tutorial;

                        //Tip開始 0回目
                        if (IsUpdateTip == true)
                        {
                            IsUpdateTip = false;
                            // The image is picked only once per wait, while tutorialImageNum is
                            // still zero, even if IsUpdateTip is raised again during that wait.
                            if (tutorialImageNum == 0)
                            {
                                tutorialImageNum++;

                                tutorialImage.Init();

                                int first = 3;
                                int last = 6;
                                if (condition == TipCondition.InEvlatro
                                    || condition == TipCondition.ToEvlatro
                                    || condition == TipCondition.ToHome)
                                {
                                    first = 7;
                                    last = 8;
                                }

                                // Random.Range on ints excludes its upper bound. With first 3 and
                                // last 6, range is 4 and kind is 3 + 0..3, giving 3..6; for the
                                // three Evlatro/Home conditions it gives 7 or 8.
                                int range = last - first + 1;
                                TutorialTipCondition kind = (TutorialTipCondition)(first + Random.Range(0, range));
                                tutorialImage.ReqSet(kind);
                            }
                        }// IsUpdateTip
                    }//if (userData.level < tipLimitLv)
                }
        }
        else
        {
            if (tutorialImageNum > 0)
            {

                if (tutorialImage.IsDisp) 
				{
                    tutorialImage.Clear();
                }
                tutorialImageNum = 0;
            }
        }



        // ティップ文の書き換え
        if (category == BusyCategory.LongLoading)
        {
            if (IsUpdateTip)
            {
                IsUpdateTip = false;

                var key = busyTipCondition;

                switch (key)
                {
                // The raid conditions share the mission tips, so the lookup key is remapped before
                // querying TipDatabase.
                case TipCondition.BeforeRaid:
                    key = TipCondition.BeforeMission;
                    break;

                case TipCondition.AfterRaid:
                    key = TipCondition.AfterMission;
                    break;
                }

                int i;

                // Clears the first six message labels so that lines from a previous, longer tip do
                // not remain.
                for(i=0;i<6;i++)
                instance.labelTipeMessage[i].text = string.Empty;

                var tip = TipDatabase.GetTip(key);

                if (tip != null)
                {
                    Debug.Log("update tip=" + tip);

                    // Stored descriptions hold a literal backslash-n, which is turned into a real
                    // newline before splitting.
                    var desc = tip.description.Replace(@"\n", "\n");

                    var lines = desc.Split('\n');

                    // Line i goes to labels 2i and 2i+1, so three lines fill indices 0–5. The
                    // array must hold at least twice as many labels as the tip has lines.
                    for (i = 0; i < lines.Length; ++i)
                    {
                        instance.labelTipeMessage[i*2].text = lines[i];
                        instance.labelTipeMessage[i * 2 + 1].text = lines[i];
                    }

                    for(i=0;i<2;i++)
                    instance.labelTipeTitle[i].text = tip.title;
                }
                else
                {
                    // With no tip found, both titles show "error" and labels 2 and 3 show the
                    // condition name.
                    for (i=0;i<2;i++)
                    {
                        instance.labelTipeTitle[i].text = "error";
                        instance.labelTipeMessage[i + 2].text = string.Empty + busyTipCondition;
                    }
                        
                    Debug.Log("update busyTipCondition error =" + busyTipCondition);
                }

                // Restarting both timers makes each new tip begin its pulse fully faint.
                timerB = timerA = 0f; 

            }

            

            //---p 不透明度の更新
            timerB += Time.deltaTime;
            // Advances the phase in fixed steps of 0.03 per 0.05 s, about 0.6 per second, so one
            // 0–2 cycle takes about 3.3 s. At most one step is taken per frame.
            if (timerB > 0.05f)
            {
                timerA += 0.03f;
                timerB = timerB - 0.05f;
            }

            if (timerA > 2f)
            {
                timerA = 0f;
            }

            // Folds the 0–2 phase into a 0→1→0 triangle, then maps it onto 0.3–1.0. For example,
            // timerA 1.5 gives 0.5, then 0.65.
            float alpha = timerA;
            if (alpha > 1f)
            {
                alpha = 2f - alpha;
            }

            alpha = alpha * 0.7f + 0.3f;
            TipeBase.color = new Color(1f, 1f, 1f, alpha);
        }

        //
        ///
        /// 表示を切り替え
        //

        for (int i = 0; i < (int)BusyCategory.Kind; i++)
        {
            var obj = busyMark[i];
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }

        // Each category group stops the other ProgressUtility channel first: categories that use
        // start() stop the start2 animation, and Login/Update stop the start() animation.
        // iDispCode is set to -1 when that happens.
        switch (category)
        {
        case BusyCategory.Loading:	//!< ロード用
        case BusyCategory.Connecting:	//!< 接続用
        case BusyCategory.LongLoading:	//!< 待機ロード用
        case BusyCategory.Tutorial:	//!< 待機ロード用
            {
                if (ProgressUtility.isAnimeate2())
                {
                    Debug.Log("Call ProgressUtility#stop2");
                    ProgressUtility.stop2();
                    iDispCode = -1;
                }
            }
            break;

        case BusyCategory.Login:	//!< ログイン用
        case BusyCategory.Update:	//!< データ更新用
            {
                if (ProgressUtility.isAnimeate())
                {
                    Debug.Log("Call ProgressUtility#stop");
                    ProgressUtility.stop();
                    iDispCode = -1;
                }
            }
            break;
        }

        if (category == BusyCategory.LongLoading)
        {
            var obj = busyMark[(int)BusyCategory.Tips];
            if (obj != null)
            {
                obj.SetActive(true);
            }

            // Restarts only when the primary animation is idle or another code is recorded. Any
            // running code (iDispCode ≥ 0) is stopped before the Tips animation starts.
            if (ProgressUtility.isAnimeate() == false ||
                iDispCode != (int)BusyCategory.Tips)
            {
                Debug.Log("Call ProgressUtility#start 3");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop();
                }

                ProgressUtility.start((int)BusyCategory.Tips);
                iDispCode = (int)BusyCategory.Tips;
            }

        }

        else
        if (category == BusyCategory.Loading)
        {
            if (ProgressUtility.isAnimeate() == false ||
                iDispCode != (int)BusyCategory.Loading)
            {
                Debug.Log("Call ProgressUtility#start 0");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop();
                }

                ProgressUtility.start((int)BusyCategory.Loading);
                iDispCode = (int)BusyCategory.Loading;
            }
        }
        else
        if (category == BusyCategory.Connecting)
        {
            if (ProgressUtility.isAnimeate() == false ||
                iDispCode != (int)BusyCategory.Connecting)
            {
                Debug.Log("Call ProgressUtility#start 1");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop();
                }

                ProgressUtility.start((int)BusyCategory.Connecting);
                iDispCode = (int)BusyCategory.Connecting;
            }
        }
        else
        if (category == BusyCategory.Login)
        {
            if (ProgressUtility.isAnimeate2() == false ||
                iDispCode != (int)BusyCategory.Login)
            {
                Debug.Log("Call ProgressUtility#start2 1");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop2();
                }

                // The second channel is started with the Connecting index, but iDispCode records
                // Login. The restart check therefore compares categories, not animation indices.
                ProgressUtility.start2((int)BusyCategory.Connecting);
                iDispCode = (int)BusyCategory.Login;
            }
        }
        else
        if (category == BusyCategory.Update)
        {
            if (ProgressUtility.isAnimeate2() == false ||
                iDispCode != (int)BusyCategory.Update)
            {
                Debug.Log("Call ProgressUtility#start2 0");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop2();
                }

                ProgressUtility.start2((int)BusyCategory.Loading);
                iDispCode = (int)BusyCategory.Update;
            }
        }
        else
        if (category == BusyCategory.Tutorial)			// チュートリアルTIPS
		{
            var obj = busyMark[(int)BusyCategory.Tutorial];
            if (obj != null)
            {
                obj.SetActive(true);
            }

            // Tutorial reuses the Tips animation index but records its own code. Switching between
            // LongLoading and Tutorial therefore restarts the animation.
            if (ProgressUtility.isAnimeate() == false ||
                iDispCode != (int)BusyCategory.Tutorial)
            {
                Debug.Log("Call ProgressUtility#start 6");

                if (iDispCode >= 0)
                {
                    ProgressUtility.stop();
                }

                ProgressUtility.start((int)BusyCategory.Tips);
                iDispCode = (int)BusyCategory.Tutorial;
            }
        }
        else
        {
            // Reached for Non (hidden), which stops whichever channels are still animating and
            // resets iDispCode.
            if (ProgressUtility.isAnimeate())
            {
                Debug.Log("Call ProgressUtility#stop");
                ProgressUtility.stop();
                iDispCode = -1;
            }

            if (ProgressUtility.isAnimeate2())
            {
                Debug.Log("Call ProgressUtility#stop2");
                ProgressUtility.stop2();
                iDispCode = -1;
            }
        }
    }

    //************************************************
    // 全画面を塗るウィジェット
    //************************************************

    [SerializeField]
    GameObject screenMask;

    internal delegate void OnScreenMaskChanged();

    /// <summary>
    /// Returns the first UIWidget under the mask, inactive children included, because the mask
    /// object may be disabled. Returns null when the mask or any widget is absent.
    /// </summary>
    static UIWidget GetScreenMaskWidget()
    {
        GetInstance();

        if (instance.screenMask == null)
        {
            return null;
        }

        var widgets = instance.screenMask.GetComponentsInChildren<UIWidget>(true);

        if (widgets.Length < 1)
        {
            return null;
        }

        return widgets[0];
    }

    internal static Color GetScreenMaskColor()
    {
        var widget = GetScreenMaskWidget();

        if (widget == null)
        {
            return Color.clear;
        }

        return widget.color;
    }

    /// <summary>
    /// A zero duration with no start colour applies Color.clear immediately and runs no callback.
    /// </summary>
    internal static void ClearScreenMask()
    {
        SetScreenMaskColorChange(null, Color.clear, 0f, null);
    }

    internal static void ChangeScreenMaskColor(Color from, Color to, float duration, OnScreenMaskChanged callback)
    {
        SetScreenMaskColorChange(from, to, duration, callback);
    }

    internal static void ChangeScreenMaskFromColor(Color color, float duration, OnScreenMaskChanged callback)
    {
        SetScreenMaskColorChange(color, null, duration, callback);
    }

    internal static void ChangeScreenMaskToColor(Color color, float duration, OnScreenMaskChanged callback)
    {
        SetScreenMaskColorChange(null, color, duration, callback);
    }

    /// <summary>
    /// When the mask is fully transparent, the fade starts from the target's own RGB at alpha 0.
    /// For example, clear to black starts at (0,0,0,0), so only the opacity changes.
    /// </summary>
    internal static void ChangeScreenMaskToColorPlus(Color color, float duration, OnScreenMaskChanged callback)
    {
        var from = GetScreenMaskColor();

        if (from.a <= 0f)
        {
            from = color;
            from.a = 0f;
        }

        SetScreenMaskColorChange(from, color, duration, callback);
    }

    /// <summary>
    /// Duration in seconds shared by the black-out, white-out and fade-in helpers. It is static and
    /// not const, so assigning it changes later fades.
    /// </summary>
    internal static float SCREEN_FADE_TIME = 1f;

    internal static void ScreenBlackOut(OnScreenMaskChanged callback)
    {
        ChangeScreenMaskToColorPlus(Color.black, SCREEN_FADE_TIME, callback);
    }
    
    internal static void ScreenWhiteOut(OnScreenMaskChanged callback)
    {
        ChangeScreenMaskToColorPlus(Color.white, SCREEN_FADE_TIME, callback);
    }

    /// <summary>
    /// Keeps the mask's current RGB and fades only its alpha to zero.
    /// </summary>
    internal static void ScreenIn(OnScreenMaskChanged callback)
    {
        var color = GetScreenMaskColor();
        color.a = 0f;
        SetScreenMaskColorChange(null, color, SCREEN_FADE_TIME, callback);
    }

    static void SetScreenMaskColorChange(Color? from, Color? to, float duration, OnScreenMaskChanged callback)
    {
        var widget = GetScreenMaskWidget();

        if (widget == null)
        {
            Debug.LogError("SetScreenMaskColorChange not found widget");
            return;
        }

        var color = widget.color;

        // A null endpoint means the widget's current colour, so the callers can animate from or to
        // whatever is showing now.
        from = from == null ? color : from;
        to = to == null ? color : to;

        // The mask is activated and set to the start colour before the tween begins, so the first
        // frame shows from rather than a stale colour.
        instance.screenMask.SetActive(true);
        widget.color = from.Value;

        var tween = TweenColor.Begin(instance.screenMask, duration, to.Value);

        // A single finisher component sits on the mask object, so a new fade overwrites the tween
        // and callback stored for a fade still in progress.
        var comp = instance.screenMask.GetSetComponent<ResidentTopViewScreenMaskColorChangeFinishedForNGUI>();

        // For an instant change, the pending finisher delegate is removed and the caller's
        // callback runs synchronously before this method returns.
        if (duration <= 0f)
        {
            EventDelegate.Remove(tween.onFinished, comp.OnCallback);
            ResidentTopView.ScreenMaskColorChangeFinished(tween, callback);
        }
        else
        {
            comp.tween = tween;
            comp.callback = callback;
            // Registered as a one-shot delegate on onFinished, so the component relays the
            // callback only once per fade.
            EventDelegate.Add(tween.onFinished, comp.OnCallback, true);
        }
    }

    /// <summary>
    /// Shared completion point for instant and tweened fades. A null callback means there is
    /// nothing to notify.
    /// </summary>
    internal static void ScreenMaskColorChangeFinished(TweenColor tween, OnScreenMaskChanged callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}

/// <summary>
/// Lives on the screen-mask object and holds the tween and callback of the current fade, until the
/// tween's onFinished calls OnCallback.
/// </summary>
class ResidentTopViewScreenMaskColorChangeFinishedForNGUI : MonoBehaviour
{
    internal TweenColor tween;
    internal ResidentTopView.OnScreenMaskChanged callback;

    internal void OnCallback()
    {
        ResidentTopView.ScreenMaskColorChangeFinished(tween, callback);
    }
}
