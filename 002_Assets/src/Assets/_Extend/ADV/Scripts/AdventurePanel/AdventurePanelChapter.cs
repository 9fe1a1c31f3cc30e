/*
 * Shows a chapter title card made of a number sprite, optional Japanese and English title sprites,
 * a looping title line and a black screen. chapterIn has to be called before Start runs, because
 * Start reads the panel it stores. chapterIn slides the sprites in and starts a 1.5 second fade-in
 * that Update drives. It also puts a click collider over the message area whose click runs
 * chapterOut. chapterOut fades everything out over one second; OnComplete then re-enables the
 * panel's colliders, sends OnCompleteMessage to AdventureManager and destroys the card.
 */
using UnityEngine;

public sealed class AdventurePanelChapter : MonoBehaviour
{
    [SerializeField] internal UISprite chapterNum;
    [SerializeField] internal UISprite chapterTitleJp;
    [SerializeField] internal UISprite chapterTitleEn;

    [SerializeField] internal UISprite chapterTitleLine;
    [SerializeField] internal UITexture blackScreen;

    internal UISprite mSprite;

    internal float fadeInTime;
    internal float fadeOutTime;
    /// <summary>
    /// Alpha gained per second of fade-in; Update multiplies it by Time.deltaTime.
    /// </summary>
    internal float fadeInDelta;  // デルタフレームごとの値
    internal float fadeOutDelta;  // デルタフレームごとの値
    [SerializeField] internal iTweenSettingMove titleline;

    private UIButtonMessageDelegater buttonDelegater;
    private AdventurePanel advPanel;

    private bool isStart = false;

    void Start()
    {
        chapterNum.alpha = 0;
        if (chapterTitleJp != null) chapterTitleJp.alpha = 0;
        if (chapterTitleEn != null) chapterTitleEn.alpha = 0;

        // Starts the title line loop: each 60 second pass calls TitleStart again when it
        // completes.
        TitleStart();

        StandardContentAdapterForNGUI sc;
        sc = ContentManager.NowContent as StandardContentAdapterForNGUI;
        sc.LocalVisible = true;

        advPanel.content.LocalVisible = true;
    }

    private void TitleStart()
    {
        // Puts the line back at its left start so every pass covers the same -995 to 995 range.
        chapterTitleLine.gameObject.transform.localPosition = new Vector3(-995, -46, 0);

        iTween.MoveTo(chapterTitleLine.gameObject,
            iTween.Hash("x", 995f,
                "islocal", true,
                "easetype", iTween.EaseType.linear,
                "oncompletetarget", gameObject,
                "time", 60.0f,
                "oncomplete", "TitleStart"));
    }

    internal void InitChapter()
    {
    }

    internal void chapterIn( AdventurePanel advPanel)
    {
        // MoveFrom makes each sprite start at the given x offset and ease back to its placed
        // position.
        iTween.MoveFrom( chapterNum.gameObject,
            iTween.Hash (   "x", -80f,
                            "islocal", true,
                            "easetype", iTween.EaseType.easeOutQuart,
                            "time", 1.8f));
        if (chapterTitleJp != null)
        {
            iTween.MoveFrom(chapterTitleJp.gameObject,
                iTween.Hash("x", 120f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutQuart,
                    "time", 1.8f,
                    "delay", 0.2f));
        }
        if (chapterTitleEn != null)
        {
            iTween.MoveFrom(chapterTitleEn.gameObject,
                iTween.Hash("x", -100f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutQuart,
                    "time", 1.8f,
                    "delay", 0.2f));
        }

        fadeInTime = 1.5f;
        fadeOutTime = 0f;
        // 1 / 1.5 is about 0.667 alpha per second, so the fade reaches full alpha after 1.5
        // seconds; Update then clamps it to exactly 1.
        fadeInDelta = 1 / fadeInTime;
        chapterNum.alpha = 0;
        if (chapterTitleJp != null) chapterTitleJp.alpha = 0;
        if (chapterTitleEn != null) chapterTitleEn.alpha = 0;
        isStart = true;
        this.advPanel = advPanel;

        // The new collider copies the message collider's shape and position under the same parent,
        // so a tap on the message area ends the chapter card.
        GameObject collGo = Utility.NewGameObject(advPanel.MessageCollider.transform.parent.gameObject);
        BoxCollider coll = collGo.AddComponent<BoxCollider>();
        coll.center = advPanel.MessageCollider.center;
        coll.size = advPanel.MessageCollider.size;
        coll.gameObject.transform.localPosition = advPanel.MessageCollider.transform.localPosition;
        buttonDelegater = collGo.AddComponent<UIButtonMessageDelegater>();
        buttonDelegater.trigger = UIButtonMessageDelegater.Trigger.OnClick;
        buttonDelegater.onClick += chapterOut;

        // Disabled so a tap reaches only the chapter's own collider; OnComplete enables it again.
        advPanel.MessageCollider.enabled = false;
    }

    internal void chapterOut()
    {
        if (advPanel.characterSprite.charCollider != null)
        {
            advPanel.characterSprite.charCollider.enabled = true;
        }

        iTween.Stop(chapterNum.gameObject);
        if (chapterTitleJp != null) iTween.Stop(chapterTitleJp.gameObject);
        if (chapterTitleEn != null) iTween.Stop(chapterTitleEn.gameObject);


        // Removes the click collider immediately, so further taps during the fade-out do not start
        // chapterOut again.
        DestroyImmediate(buttonDelegater.gameObject);

        // The fade-out always starts from alpha 1, whatever alpha the fade-in had reached.
        iTween.ValueTo(gameObject,
                iTween.Hash("from", 1f,
                    "to", 0f,
                    "time", 1f,
                    "onupdate", "setCapterAlpha",
                    "oncomplete", "OnComplete"));
    }

    /// <summary>
    /// Every element gets the same value, so during fade-in the black screen and title line follow
    /// the number sprite as well.
    /// </summary>
    private void setCapterAlpha(float alpha)
    {
        chapterNum.alpha = alpha;
        chapterTitleLine.alpha = alpha;
        blackScreen.alpha = alpha;
        if (chapterTitleJp != null)
        {
            chapterTitleJp.alpha = alpha;
        }
        if (chapterTitleEn != null)
        {
            chapterTitleEn.alpha = alpha;
        }
    }

    private void OnComplete()
    {
        advPanel.MessageCollider.enabled = true;
        if (advPanel.characterSprite.charCollider != null)
        {
            advPanel.characterSprite.charCollider.enabled = true;
        }

        AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");

        Destroy(gameObject);
    }

    void Update()
    {
        if ((fadeInTime > 0f) && isStart)
        {
            fadeInTime = fadeInTime - Time.deltaTime;
            // The next alpha is taken from chapterNum, so all elements move together from the
            // number sprite's current value.
            setCapterAlpha(chapterNum.alpha + (fadeInDelta * Time.deltaTime));
            if (fadeInTime <= 0)
            {
                setCapterAlpha(1);
                fadeInTime = 0;
            }
        }
    }
}
