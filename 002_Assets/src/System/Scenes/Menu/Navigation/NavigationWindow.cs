/*
 * Fades the navigation window using the iTween setting components on its direct children. Start
 * sorts these by key into a fade-in group and a fade-out group, caches the UIWidgets under the
 * window, skips the fade-out tweens and marks itself initialised. StartFade stops the opposite
 * group and starts the requested one. OnComplete counts finished tweens, and once the count
 * reaches the size of the active group it sends completeFunc to completeTarget. OnUpdateWindow
 * applies an alpha to the cached widgets and records it, so a fade-out can begin from the current
 * alpha.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ナビゲーション用のウィンドウクラス
/// </summary>
[System.Serializable]
sealed class NavigationWindow : MonoBehaviour
{

    [SerializeField]
    GameObject window;

    [SerializeField]
    UILabel[] labels;

    [SerializeField]
    GameObject completeTarget;

    [SerializeField]
    UISprite spriteWindow;

    [SerializeField]
    string completeFunc = string.Empty;

    /// <summary>
    /// Inspector toggle: Update reverses the fade direction once and then clears the flag.
    /// </summary>
    public bool test;

    private List<IiTweenSetting> mFadeInSettings = new List<IiTweenSetting>();
    private List<IiTweenSetting> mFadeOutSettings = new List<IiTweenSetting>();

    private List<UIWidget> windowWidgets;

    //aa getter: 初期化完了フラグ
    internal bool isInit { get { return mInit; } }

    //aa getter: フェードインフラグ
    internal bool isFadeIn { get { return mIsFadeIn; } }

    //aa getter: ラベル
    internal UILabel[] label { get { return labels; } }

    //epu フェードイン中か
    private bool mIsFadeIn = false;

    //epu 完了したTweenの数
    private int mTweenCount = 0;

    //epu windowのalpha.ノード等をフェードアウトする際に一旦白くすると見た目が良くないため必要.
    private float mAlpha = 0.0f;

    //aa 初期化完了しているかフラグ
    private bool mInit = false;

    void Update()
    {
        if (test)
        {
            test = false;
            this.StartFade(!mIsFadeIn);
        }
    }

    void Start()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Only direct children are scanned. Any setting whose Key is not
            // "NavigationWindowFadeIn" joins the fade-out group.
            var comps = transform.GetChild(i).GetComponents(typeof(IiTweenSetting));
            foreach (var comp in comps)
            {
                var tweenSetting = comp as IiTweenSetting;
                if (tweenSetting.Key == "NavigationWindowFadeIn")
                {
                    mFadeInSettings.Add(tweenSetting);
                }
                else
                {
                    mFadeOutSettings.Add(tweenSetting);
                }
            }
        }
        // Widgets are cached again on each StartFade, so widgets added later also receive the
        // alpha.
        windowWidgets = new List<UIWidget>(window.transform.GetComponentsInChildren<UIWidget>());
        mFadeOutSettings.ForEach((obj) =>
        {
            // mInit is set only after this step, and OnComplete returns early while mInit is
            // false, so completions arriving during the skip are not counted.
            obj.Skip();
        });
        mInit = true;
    }

    /*aa フェードの開始しようぜ！
     * @param isFadeIn フェードイン？
     */
    internal void StartFade(bool isFadeIn)
    {
        //フェード開始時点で再度ナビのウィジェットを更新してみる
        windowWidgets = new List<UIWidget>(window.transform.GetComponentsInChildren<UIWidget>());
        
        mIsFadeIn = isFadeIn;
        // The count restarts for the new group, so reversing mid-fade discards the old group's
        // progress.
        mTweenCount = 0;
        //フェードイン
        if (mIsFadeIn)
        {
            mFadeOutSettings.ForEach((obj) =>
            {
                obj.Stop();
            });
            mFadeInSettings.ForEach((obj) =>
            {
                obj.StartITween();
            });
            // A fade-in sets every cached widget to alpha 0 at once.
            this.OnUpdateWindow(0.0f);
        }
        // フェードアウト
        else
        {
            mFadeInSettings.ForEach((obj) =>
            {
                obj.Stop();
            });
            mFadeOutSettings.ForEach((obj) =>
            {
                //epu ウィンドウだった場合だけ実行
                var target = obj as iTweenSettingValueFloat;
                // Only float-value settings get a new start value, so a fade-out begins at the
                // last recorded alpha. If a fade-in is reversed at 0.4, the fade-out starts from
                // 0.4.
                if (target != null)
                {
                    //epu aa ウィンドウだった場合だけアルファを更新してみる
                    target._from = mAlpha;
                }
                obj.StartITween();
            });
        }
    }

    /*aa ウィンドウスプライトを変更
     * @param  spriteName スプライト名.
     */
    internal void ChangeWindowSprite(string spriteName)
    {
        spriteWindow.spriteName = spriteName;
        // Resizes the sprite widget to the pixel size of the new sprite.
        spriteWindow.MakePixelPerfect();
    }

    /*aa ウィンドウのアルファを更新.ウィジェットを更新.
     *  @alpha 0.0f~1.0f
     */
    void OnUpdateWindow(float alpha)
    {
        this.mAlpha = alpha;
        foreach (var widget in windowWidgets)
        {
            widget.alpha = alpha;
        }
    }

    /*aa Tweenが完了するたびに数え、全て完了したら完了通知を送る
     */
    void OnComplete()
    {
        if (!mInit)
        {
            return;
        }

        // With three fade-in settings, the third completion sends the message. Because the test is
        // >=, any further completions send it again.
        mTweenCount++;
        if (mIsFadeIn ? mTweenCount >= mFadeInSettings.Count :
            mTweenCount >= mFadeOutSettings.Count)
        {
            // If there is no target or completeFunc is empty, no message is sent.
            // DontRequireReceiver avoids an error when no method on the target matches.
            if (completeTarget != null && completeFunc != string.Empty)
            {
                completeTarget.SendMessage(completeFunc, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
