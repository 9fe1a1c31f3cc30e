/*
 * Shows a halo made of two sprites that fade in together through looping TweenSpriteColor tweens
 * while the halo grows a little every frame. Start adds and configures the tweens and hides the
 * object. ReqDisp calls Start itself, and blStart makes the setup run once. ReqDisp(true) restarts
 * the fade-in at the initial scale. EndMove reacts to the end of the Dst tween: after a fade-in it
 * starts the fade-out on both sprites, and after a fade-out it either restarts from the initial
 * scale, when loop is set, or stops the growth. IsDispInEnd and IsDispOutEnd report completion at
 * once.
 */
using UnityEngine;

[System.Serializable]
internal sealed class EffectHalo : MonoBehaviour, IMenuDisp
{
    [SerializeField]
    private float scaleInit = 1f;
    [SerializeField]
    private float scaleUpSpeed = 0.2f;
    [SerializeField]
    private float crossFadeTime = 1f;
    [SerializeField]
    private float fadeOutTime = 0.2f;
    [SerializeField]
    private UISprite spriteSrc;
    [SerializeField]
    private UISprite spriteDst;

    /// <summary>
    /// Current sprite scale; 0 stops the growth in Update.
    /// </summary>
    private float scaleNow;
    /// <summary>
    /// Set by ReqDisp; decides whether a finished fade-out starts a new cycle.
    /// </summary>
    private bool loop;
    private TweenSpriteColor tweenSpriteColorSrc;
    private TweenSpriteColor tweenSpriteColorDst;
    /// <summary>
    /// Set at the end of Start so that later Start calls, from Unity or from ReqDisp, return early.
    /// </summary>
    private bool blStart;

    private void Start()
    {
        if (this.blStart)
        {
            // Without this guard a second call would add a second TweenSpriteColor to each sprite.
            return;
        }

        // 2枚目のスプライトを表示させるために、アニメションで利用するTweenSpriteColorをコンポーネント毎に持たせる
        this.tweenSpriteColorSrc = this.spriteSrc.gameObject.AddComponent<TweenSpriteColor>();
        this.tweenSpriteColorDst = this.spriteDst.gameObject.AddComponent<TweenSpriteColor>();
        this.tweenSpriteColorSrc.InTime = this.crossFadeTime;
        this.tweenSpriteColorDst.InTime = this.crossFadeTime;
        this.tweenSpriteColorSrc.OutTime = this.fadeOutTime;
        this.tweenSpriteColorDst.OutTime = this.fadeOutTime;
        // EndMove is documented as called when a TweenSpriteColor finishes; both tweens are given
        // this object as that target.
        this.tweenSpriteColorSrc.SetEndTarget(this.gameObject);
        this.tweenSpriteColorDst.SetEndTarget(this.gameObject);

        this.tweenSpriteColorSrc.method = UITweener.Method.Linear;
        this.tweenSpriteColorDst.method = UITweener.Method.Linear;
        this.tweenSpriteColorSrc.style = UITweener.Style.Loop;
        this.tweenSpriteColorDst.style = UITweener.Style.Loop;
        // Both sprites fade white from fully transparent to opaque over crossFadeTime.
        this.tweenSpriteColorSrc.from = new Color(1, 1, 1, 0);
        this.tweenSpriteColorSrc.to = new Color(1, 1, 1, 1);
        this.tweenSpriteColorDst.from = new Color(1, 1, 1, 0);
        this.tweenSpriteColorDst.to = new Color(1, 1, 1, 1);
        this.tweenSpriteColorSrc.Play(false);
        this.tweenSpriteColorDst.Play(false);

        // 拡大率統一
        MenuUtility.SetLocalScaleXY(this.spriteSrc.gameObject, this.scaleInit, this.scaleInit);
        MenuUtility.SetLocalScaleXY(this.spriteDst.gameObject, this.scaleInit, this.scaleInit);

        // Stays hidden until a ReqDisp call activates it.
        this.gameObject.SetActive(false);
        this.blStart = true;
    }

    private void Update()
    {
        float fDelta = Time.deltaTime;

        // 縁が少し広がるように調整し、アニメーションの度に縮小しながらループ
        if (this.scaleNow > 0f)
        {
            // Compounds each frame by 1 + speed × dt. With speed 0.2 at 60 fps the factor is about
            // 1.0033, so scale 1 grows to about 1.22 after one second.
            float scaleSpeed = this.scaleUpSpeed * fDelta + 1f;
            this.scaleNow *= scaleSpeed;

            MenuUtility.SetLocalScaleXY(this.spriteSrc.gameObject, this.scaleNow, this.scaleNow);
            MenuUtility.SetLocalScaleXY(this.spriteDst.gameObject, this.scaleNow, this.scaleNow);
        }
    }
    
    /// <summary>
    /// 表示リクエスト
    /// </summary>
    public void ReqDispIn()
    {
        this.ReqDisp(true);
    }

    /// <summary>
    /// 表示リクエスト
    /// </summary>
    public void ReqDispIn(float addDelay)
    {
        this.ReqDisp(true, addDelay);
    }

    /// <summary>
    /// 非表示リクエスト
    /// </summary>
    public void ReqDispOut()
    {
        this.ReqDisp(false);
    }

    /// <summary>
    /// 非表示リクエスト
    /// </summary>
    public void ReqDispOut(float addDelay)
    {
        this.ReqDisp(false, addDelay);
    }

    /// <summary>
    /// 演出
    /// </summary>
    public void ReqDisp(bool blIn)
    {
        this.ReqDisp(blIn, 0.0f);
    }

    /// <summary>
    /// 演出
    /// </summary>
    public void ReqDisp(bool blIn, float addDelay)
    {
        // Makes sure the tweens exist even if this is requested before Unity has run Start.
        Start();

        // A request with blIn false leaves the tweens running and only clears loop, so the current
        // cycle finishes and EndMove then stops the growth.
        if (blIn)
        {
            this.tweenSpriteColorSrc.gameObject.SetActive(true);
            this.tweenSpriteColorDst.gameObject.SetActive(true);

            this.tweenSpriteColorSrc.OnMove(true, 0.0f);
            this.tweenSpriteColorDst.OnMove(true, 0.0f);
            this.tweenSpriteColorSrc.Play(true);
            this.tweenSpriteColorDst.Play(true);

            this.tweenSpriteColorSrc.enabled = true;
            this.tweenSpriteColorDst.enabled = true;

            this.scaleNow = this.scaleInit;
        }

        this.loop = blIn;

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 表示インが終了したかどうか
    /// </summary>
    public bool IsDispInEnd()
    {
        // Always true, so callers waiting on this never wait.
        return true;
    }

    /// <summary>
    /// 表示アウトが終了したかどうか
    /// </summary>
    public bool IsDispOutEnd()
    {
        return true;
    }

    /// <summary>
    /// TweenSpriteColorの終了検知から呼ばれるもの
    /// </summary>
    /// <param name="obj"></param>
    internal void EndMove(GameObject obj)
    {
        // Only the Dst tween's end is handled. Both tweens share the same timings, so Src ends at
        // the same time.
        bool loopFlag = false;

        // エフェクト終了時の処理
        if (obj == this.tweenSpriteColorDst.gameObject)
        {
            // dispIn set means the fade-in just ended, so both sprites start fading out.
            if (this.tweenSpriteColorDst.dispIn)
            {
                this.tweenSpriteColorSrc.OnMove(false, 0.0f);
                this.tweenSpriteColorDst.OnMove(false, 0.0f);
            }
            else if (this.loop)
            {
                loopFlag = true;
            }
            else
            {
                // Stops Update's growth; the sprites keep whatever scale they had reached.
                this.scaleNow = 0f;
            }
        }

        // ループ時の処理
        if (loopFlag)
        {
            this.tweenSpriteColorSrc.gameObject.SetActive(true);
            this.tweenSpriteColorDst.gameObject.SetActive(true);

            this.tweenSpriteColorSrc.OnMove(true, 0.0f);
            this.tweenSpriteColorDst.OnMove(true, 0.0f);
            this.tweenSpriteColorSrc.Play(true);
            this.tweenSpriteColorDst.Play(true);
            // Resets the sprites to scaleInit before growth resumes, since Update only multiplies
            // the current scale.
            MenuUtility.SetLocalScaleXY(this.tweenSpriteColorSrc.gameObject, this.scaleInit, this.scaleInit);
            MenuUtility.SetLocalScaleXY(this.tweenSpriteColorDst.gameObject, this.scaleInit, this.scaleInit);

            this.scaleNow = this.scaleInit;
        }
    }
}
