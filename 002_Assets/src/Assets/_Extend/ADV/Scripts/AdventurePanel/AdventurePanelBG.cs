/*
 * Loads a screenshot texture through ExternalResourceManager and shows it on an NGUI UITexture as
 * the adventure panel's background. Init must run first: it stores the owning panel, whose uiRoot
 * and messageWindow the sizing code reads, and gives the texture an unlit material. The coroutine
 * overloads go through LoadAsset, whose callback hands the texture to ImplSetBG. ImplSetBG either
 * fills a fixed 1136x768 frame or fits the texture to the screen width and places it against the
 * message window. While AdventureManager.instance.mainEvent is 0, showing a background disables
 * the current content's animators and skinned mesh renderers, and OnDestroy turns them back on.
 */
using UnityEngine;
using CountryData;
using System.Collections;

public sealed class AdventurePanelBG : MonoBehaviour
{
    /// <summary>
    /// Fixed widget size used by the Normal display type in ImplSetBG.
    /// </summary>
    private static readonly int IPHONE5_WIDTH = 1136;
    private static readonly int IPAD_HEIGHT = 768;

    /** BG表示種別. */
    private enum DisplayType
    {
        Normal,
        Event,
    };

    private AdventurePanel parent { get; set; }
    
    [SerializeField] private UITexture mUITexture;
    public UITexture uiTexture { get { return mUITexture; } }

    /// <summary>
    /// Set to true by SetBG(Texture) and ImplSetBG once a texture is shown; nothing here sets it
    /// back to false.
    /// </summary>
    internal bool isEnable = false;

    public void Init(AdventurePanel parent)
    {
        this.parent = parent;
        mUITexture.enabled = false;
        mUITexture.material = new Material(Shader.Find("Unlit/Texture"));
    }

    
    /// <summary>
    /// BGスクリーンショットを設定.
    /// </summary>
    [System.Obsolete("スクリーンショット、３Dキャプチャを柔軟に設定できるように修正予定")]
    internal void SetBG()
    {
        Texture2D texture = null;
        bool temp = false;
        // The coroutine is started but not awaited, so this overload returns before the texture is
        // loaded and shown.
        StartCoroutine(LoadAsset<Texture2D>(MapManager.instance.nowMapScreenshotResurcesPath, temp,
            (_tex) => {
                texture = _tex;
                if (_tex == null)
                {
                    Debug.LogError("AdventurePanelBG#SetBG テクスチャがないので無視します. tex=" + MapManager.instance.nowMapScreenshotResurcesPath);
                }
                // Called even when the load failed; ImplSetBG then only logs a warning and leaves
                // the current background as it is.
                ImplSetBG(texture, DisplayType.Normal, 0f);
            })
        );
    }
    /// <summary>
    /// BGスクリーンショットを設定.
    /// </summary>
    internal IEnumerator SetBG(ScreenshotData data)
    {
        Texture2D texture = null;
        bool isInternal = false;
        // Yielding on the inner coroutine makes the caller wait until the load and ImplSetBG have
        // both finished.
        yield return StartCoroutine(LoadAsset<Texture2D>(data.GetModelPrefabPath(), isInternal,
            (_tex) => {
                texture = _tex;
                if (_tex == null)
                {
                    Debug.LogError("AdventurePanelBG#SetBG テクスチャがないので無視します. tex=" + MapManager.instance.nowMapScreenshotResurcesPath);
                }
                ImplSetBG(texture, DisplayType.Normal, 0f);
            })
        );
    }
    /// <summary>
    /// BGスクリーンショットを設定.
    /// </summary>
    internal IEnumerator SetEventBG(ScreenshotData data, float yOffset )
    {
        Texture2D texture = null;
        bool isInternal = false;
        yield return StartCoroutine(LoadAsset<Texture2D>(data.GetModelPrefabPath(), isInternal,
            (_tex) => {
                texture = _tex;
                if (_tex == null)
                {
                    Debug.LogError("AdventurePanelBG#SetBG テクスチャがないので無視します. tex=" + MapManager.instance.nowMapScreenshotResurcesPath);
                }
                ImplSetBG(texture, DisplayType.Event, yOffset);
            })
        );
    }

    /// <summary>
    /// BGにテクスチャを設定.
    /// </summary>
    /// <param name="texture">Texture.</param>
    internal void SetBG(Texture texture)
    {
        if (texture != null)
        {
            mUITexture.enabled = true;
            mUITexture.mainTexture = texture;
            // Sizes the widget by transform scale in screen pixels, then applies the UI root's
            // rate; ImplSetBG instead sizes by width and height and resets the scale.
            mUITexture.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
            mUITexture.transform.localScale *= parent.uiRoot.ResolutionCorrespondenceRate;
            isEnable = true;
        }
        else
        {
            Debug.LogWarning("テクスチャが読み込めていません！");
        }
    }
    
    
    /// <summary>
    /// BGにテクスチャを設定.
    /// </summary>
    /// <param name="texture">Texture.</param>
    private void ImplSetBG(Texture2D texture, DisplayType displayType, float yOffset)
    {
        if (texture != null)
        {
            // background hide animation
            StandardContentAdapterForNGUI sc;
            sc = ContentManager.NowContent as StandardContentAdapterForNGUI;
            // The hidden objects are restored in OnDestroy under the same two conditions, so both
            // checks must stay in step.
            if (sc != null && AdventureManager.instance.mainEvent == 0)
            {
                Animator[] animatorList = sc.transform.GetComponentsInChildren<Animator>();
                if (animatorList != null)
                {
                    foreach (Animator animator in animatorList)
                    {
                        animator.enabled = false;
                    }
                }

                SkinnedMeshRenderer[] smrList = sc.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (smrList != null)
                {
                    foreach (SkinnedMeshRenderer smr in smrList)
                    {
                        smr.enabled = false;
                    }
                }
            }

            // The current z is kept so that resetting the position does not change the
            // background's depth.
            float posZ = mUITexture.transform.localPosition.z;
            mUITexture.enabled = true;
            mUITexture.mainTexture = texture;
            // Sets the widget to the texture's native size; the Event case reads that size before
            // overriding it, to keep the aspect ratio.
            mUITexture.MakePixelPerfect();

            switch (displayType)
            {
                case DisplayType.Normal:
                    mUITexture.width = IPHONE5_WIDTH;
                    mUITexture.height = IPAD_HEIGHT;
                    Vector3 v1;
                    v1 = Vector3.zero;
                    v1.z = posZ;
                    mUITexture.transform.localPosition = v1;
                    break;
                case DisplayType.Event:
                    int width = mUITexture.width;
                    int height = mUITexture.height;
                    // Integer math, multiplied before divided: with a 1920x1080 screen and
                    // manualHeight 768, width = 1920*768/1080 = 1365; a 1024x512 texture then gets
                    // height 1365*512/1024 = 682.
                    mUITexture.width = Screen.width * parent.uiRoot.manualHeight / Screen.height;
                    mUITexture.height = mUITexture.width * height / width;
                    Debug.LogError("## " + parent.messageWindow.height + ", " + ((parent.uiRoot.manualHeight - mUITexture.height) * parent.uiRoot.ResolutionCorrespondenceRate / 2.0f) + "," + parent.messageWindow.transform.localPosition.y + ", " + yOffset + " / Reso = " + mUITexture.transform.localScale + " * " + parent.uiRoot.ResolutionCorrespondenceRate);
                    // Places the texture at the message window's height and y, minus half the
                    // vertical gap left under manualHeight, scaled by the resolution rate, plus
                    // yOffset. With manualHeight 768, height 682 and rate 1, the subtracted
                    // half-gap is 43.
                    var y = (parent.messageWindow.height) - ((parent.uiRoot.manualHeight - mUITexture.height) * parent.uiRoot.ResolutionCorrespondenceRate / 2.0f) + parent.messageWindow.transform.localPosition.y + yOffset;
                    Vector3 v2;
                    v2 = Vector3.zero;
                    v2.y = y;
                    v2.z = posZ;
                    mUITexture.transform.localPosition = v2;
                    break;
            }
    
            // Overrides any scale left by SetBG(Texture), so the widget's width and height alone
            // decide the on-screen size.
            mUITexture.transform.localScale = Vector3.one * parent.uiRoot.ResolutionCorrespondenceRate;
            isEnable = true;
        }
        else
        {
            Debug.LogWarning("スクリーンショット読み込みに失敗しています！");
        }
    }

    void OnDestroy()
    {
        // Drops the material's texture reference when the panel goes away.
        mUITexture.material.mainTexture = null;
        StandardContentAdapterForNGUI sc;
        sc = ContentManager.NowContent as StandardContentAdapterForNGUI;
        if (sc != null && AdventureManager.instance.mainEvent == 0)
        {
            // includeInactive is true so renderers on inactive children are enabled again as well.
            SkinnedMeshRenderer[] smrList = sc.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            if (smrList != null)
            {
                foreach (SkinnedMeshRenderer smr in smrList)
                {
                    smr.enabled = true;
                }
            }

            Animator[] animatorList = sc.transform.GetComponentsInChildren<Animator>(true);
            if (animatorList != null)
            {
                foreach (Animator animator in animatorList)
                {
                    animator.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// アセットを読み込む.
    /// </summary>
    private IEnumerator LoadAsset<T>(string name, bool isInternal, System.Action<T> callback) where T : class
    {
        T asset = null;
        string resourcePath = name;
        string editorPath = resourcePath;
        string packPath = editorPath;
        // Example: name "a/b/c" gives editorPath "a/b/c.png", packPath "a/b" and fileName "c". The
        // name must contain '/', or LastIndexOf returns -1 and Substring throws.
        string fileName = System.IO.Path.GetFileName(resourcePath);
        editorPath = editorPath + ".png";
        Debug.Log("**[S]editorPath=" + editorPath);
        packPath = packPath.Substring(0, packPath.LastIndexOf('/'));
        Debug.Log("**[S]packPath=" + packPath);
        Debug.Log("**[S]fileName=" + fileName);
        yield return StartCoroutine(ExternalResourceManager.FunctionalLoad<T>(resourcePath, editorPath, packPath, fileName, null,
            (_asset) => {
                asset = _asset;
                if (asset == null)
                {
                    Debug.LogWarning("AdventurePanelBG#LoadAsset 指定ファイルが見つかりません。path=" + resourcePath + " type=" + typeof(T));
                }
                // The callback also runs with null when nothing was found, so every caller has to
                // handle a null asset.
                callback(asset);
            }, isInternal)
        );
    }
}
