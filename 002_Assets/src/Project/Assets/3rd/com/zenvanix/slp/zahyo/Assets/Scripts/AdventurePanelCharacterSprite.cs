/*
 * Shows one adventure-scene character as either an animated face rendered into a shared texture or
 * a static picture, and fades it between characters. Init must run first: it builds the material,
 * the render texture and its "MP" entry in textureList, which every later display call reads.
 * CreateFace or CreatePictureFace loads a character into faceList (animated) or textureList
 * (static), and SetStartCharacter, SetNextCharacterState and the fade callbacks pick which one to
 * show by the current state's key. ChangeFace drives a fade-out, a character swap and a fade-in
 * through fadeTween, with OnCompleteCharacterFade switching phases and coroutines polling isFade.
 * Touch presses and drags steer the face's gaze through lookTween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 冒険シーン画像立ち絵表示系
/// </summary>
[System.Serializable]
public sealed class AdventurePanelCharacterSprite : MonoBehaviour {

    /// <summary>
    /// Used as the z of the sprite's local position in SetTexture.
    /// </summary>
    private const float messageShakeMargin = 10f;

    /// <summary>キャラクターのフェイスデータ</summary>
    private struct Face {
        /// <summary>
        /// Directory string returned by MotionPortraitAccessor.CreateFace; it is passed to
        /// ActivateFace before any accessor call that should target this face.
        /// </summary>
        internal string key;
        /// <summary>
        /// Per-character settings from MPCharacterDatabase; SetTexture reads size_rate and offset_y
        /// from it, and CreateFace reads glass_default.
        /// </summary>
        internal MPCharacterData data;
    }

    /// <summary>
    /// キャラから戻った時のフェイス・アニメ設定を管理するクラス
    /// </summary>
    internal class FadeInBeforeSetting {
        /// <summary>
        /// Animation number that SetTexture plays when the animated face is shown; the default is
        /// 1, the animation CreateFace always loads and plays.
        /// </summary>
        internal int animNo;
        internal bool isLoop;

        /// <summary>
        /// Each isLayer flag gates whether its paired on flag is applied; when false, SetTexture
        /// leaves that layer untouched.
        /// </summary>
        internal bool isLayerGlass;
        internal bool onGlass;
        internal bool isLayerBlood;
        internal bool onBlood;

        internal FadeInBeforeSetting() {
            SetDefault();
        }

        /// <summary>
        /// Reset calls this so that the next character starts from animation 1, not looping, with
        /// no layer changes.
        /// </summary>
        internal void SetDefault(){
            animNo = 1;
            isLoop = false;
            isLayerGlass = isLayerBlood = false;
            onGlass = onBlood = false;
        }
    }

    /// <summary>親パネル</summary>
    private AdventurePanel parent;

    /// <summary>キャラ画像貼り付け先オブジェクト</summary>
    [SerializeField, Impl]
    private GameObject mTextureParent;

    /// <summary>キャラ画像</summary>
    [SerializeField, Impl]
    private UITexture mTexture;

    /// <summary>キャラフェードイン/アウトTween</summary>
    [SerializeField]
    [Impl]
    private iTweenSettingValueFloat mFadeTween;

    /// <summary>キャラクターのタッチコライダー</summary>
    private GameObject lookCollider;

    /// <summary>
    /// Exposed for other classes; it is not referenced in this class.
    /// </summary>
    internal BoxCollider charCollider;

    /// <summary>キャラ視線操作用タッチTween</summary>
    [SerializeField]
    [Impl]
    private iTweenSettingValueFloat mLookTween;

    /// <summary>
    /// Current gaze blend from 0 (face looks straight ahead) to 1 (face looks at the touch point);
    /// it is also the start value of the next look tween.
    /// </summary>
    private float lookRate = 0;

    /// <summary>
    /// Screen position of the sprite, computed once in Init; touch positions are measured from it.
    /// </summary>
    private Vector2 screenPos;

    /// <summary>
    /// Touch offset normalised so that the sprite's screen position maps to 0.5 on each axis.
    /// </summary>
    private Vector2 pushPos;

    /// <summary>表示フラグ</summary>
    private bool dispFlag = true;

    /// <summary>
    /// Ensures the fade-in animation is started only once per fade; StartFadeTween clears it.
    /// </summary>
    private bool isPlayedAnimOnFade = false;

    /// <summary>画面に描画するかどうか</summary>
    internal bool isDispFlag {
        get { return dispFlag; }
    }

    private AdventureManager.CharacterState nowCharacterState;
    private AdventureManager.CharacterState nextCharacterState;

    /// <summary>
    /// Keyed by lowercased character key. A key's presence here means the character is shown as an
    /// animated face rather than as a static texture.
    /// </summary>
    private Dictionary<string, Face> faceList = new Dictionary<string, Face>();

    /// <summary>
    /// Holds the render target under RENDER_TEXTURE_NAME and static pictures under their character
    /// keys.
    /// </summary>
    private Dictionary<string, Texture2D> textureList = new Dictionary<string, Texture2D>();

    private bool mp_half = false;

    private static readonly string RENDER_TEXTURE_NAME = "MP";

    /// <summary>
    /// MPレンダリング結果を貼り付ける画像を指定するオブジェクト
    /// </summary>
    public GameObject textureParent {
        get { return mTextureParent; }
    }

    /// <summary>
    /// キャラクター画像を貼り付けるUITexture
    /// </summary>
    public UITexture texture {
        get { return mTexture; }
    }

    /// <summary>
    /// キャラクター遷移アニメーション
    /// </summary>
    public iTweenSettingValueFloat fadeTween {
        get { return mFadeTween; }
        set { mFadeTween = value; }
    }

    /// <summary>
    /// フェード中フラグ
    /// </summary>
    public bool isFade {
        // True while a fade sequence runs. The fade coroutines loop until OnCompleteCharacterFade
        // clears it.
        get;
        set;
    }

    /// <summary>
    /// Selects the fade direction in OnUpdateCharacterFade and the phase in
    /// OnCompleteCharacterFade.
    /// </summary>
    public bool isFadeIn {
        get;
        set;
    }

    private bool isLook {
        get;
        set;
    }

    /// <summary>
    /// キャラクター視線操作タッチアニメーション
    /// </summary>
    public iTweenSettingValueFloat lookTween {
        get { return mLookTween; }
    }

    /// <summary>通常状態アニメーション再生時の強度</summary>
    [SerializeField, Slider(0f, 1f, typeof(ImplAttribute))]
    private float mUnconsciousAnimWeight = 0.1f;

    public float unconsciousAnimWeight {
        get { return mUnconsciousAnimWeight; }
    }

    internal bool dirtyFlag { get; set; } //再生しようとしているアニメーションがあるのかどうか

    internal int CurrentAnimID { get; set; }  //表示中のアニメーションのID

    /// <summary>キャラから戻った時の設定</summary>
    private FadeInBeforeSetting mFadeInBeforeSetting = new FadeInBeforeSetting();

    internal FadeInBeforeSetting fadeInBeforeSetting {
        get { return mFadeInBeforeSetting; }
    }

    /// <summary>
    /// キャラクター画像アルファ
    /// </summary>
    public float alpha {
        // Reads and writes only the alpha of the material's _Color, so Init must have created the
        // material first.
        get { return mTexture.material.GetColor("_Color").a; }
        set {
            Color col = mTexture.material.GetColor("_Color");
            col.a = value;
            mTexture.material.SetColor("_Color", col);
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parent"></param>
    public void Init( AdventurePanel parent ) 
    {

        this.parent = parent;
		// When mp_half is set, the render texture side is 512 instead of 1024.
		mp_half = true;

		SaveData data = SaveDataManager.SaveData;
		if( data.graphicsQuality != GraphicsQuality.High ) {
			mp_half = true;
		}
		int size = 1024;
		if( mp_half ) {
			size = 512;
		}

		texture.gameObject.layer = textureParent.layer;
		// A fresh material using the shader loaded from Resources, so the alpha setter changes
		// only this sprite.
		texture.material = new Material( Resources.Load( "Shaders/MotionPortraitShader" ) as Shader );

        // This texture is the target that MotionPortraitAccessor.CreateRenderTexture renders into,
        // by way of its native texture ID.
        Texture2D _tmp = new Texture2D( size, size, TextureFormat.RGBA32, false );

		texture.mainTexture = _tmp;
		texture.width = texture.height = size;
		texture.transform.localPosition = new Vector3( 0f, 116f, 0f );

        MotionPortraitAccessor.CreateRenderTexture( texture.mainTexture.GetNativeTextureID(), texture.mainTexture.width, texture.mainTexture.height );
        // 立ち絵の元となるテクスチャを保持しておく
        textureList.Add( RENDER_TEXTURE_NAME, _tmp );

		dirtyFlag = false;
		CurrentAnimID = 0;

        // Computed once. If the sprite moves later, touch offsets are still measured from this
        // position.
        screenPos = parent.uiCamera.camera.WorldToScreenPoint(texture.transform.position);
    }

    /// <summary>
    /// タッチ時に視線操作を開始/終了する
    /// </summary>
    private void OnPress( bool isPress )
    {
        // Gaze control only works for animated faces; for static pictures the touch is ignored.
        if( faceList.ContainsKey( nowCharacterState.key ) ) {
            isLook = isPress;
            lookTween._from = lookRate;
            // Tweens from the current blend rather than from 0 or 1, so a quick release reverses
            // smoothly from wherever the gaze is.
            lookTween._to = isLook ? 1f : 0f;

            if( isPress ) {
                pushPos = UICamera.currentTouch.pos - screenPos;
                // Maps the pixel offset so that the sprite position becomes 0.5. Example: width
                // 1280 and a touch 320 px right of the sprite gives 320/640*0.5+0.5 = 0.75.
                pushPos.x = pushPos.x / ( Screen.width * 0.5f ) * 0.5f + 0.5f;
                pushPos.y = pushPos.y / ( Screen.height * 0.5f ) * 0.5f + 0.5f;
            }

            lookTween.StartITween();

            if( isLook ) {
                MotionPortraitAccessor.ActivateFace( faceList[nowCharacterState.key].key );
                MotionPortraitAccessor.Blink( MotionPortraitAccessor.BLINK_TYPE.DOUBLE, 1f );
            }
        }
    }

    /// <summary>
    /// ドラッグ位置に視線を向ける
    /// </summary>
    private void OnDrag( Vector2 delta )
    {
        if( faceList.ContainsKey( nowCharacterState.key ) ) {
            pushPos = UICamera.currentTouch.pos - screenPos;
            pushPos.x = pushPos.x / ( Screen.width * 0.5f ) * 0.5f + 0.5f;
            pushPos.y = pushPos.y / ( Screen.height * 0.5f ) * 0.5f + 0.5f;

            MotionPortraitAccessor.ActivateFace( faceList[nowCharacterState.key].key );
            // Blends from straight ahead toward the touch by lookRate. Example: lookRate 0.5 and
            // pushPos.x 0.75 gives x 0.625, and the weight goes from 1 toward
            // unconsciousAnimWeight, giving 0.55 with the default 0.1.
            MotionPortraitAccessor.LookAt( Mathf.Lerp( 0.5f, pushPos.x, lookRate ), Mathf.Lerp( 0.5f, pushPos.y, lookRate ), Mathf.Lerp( 1f, unconsciousAnimWeight, lookRate ) );
        }
    }

    /// <summary>
    /// Stores val as lookRate and reapplies the gaze with the last pushPos, so the gaze moves even
    /// when no drag happens.
    /// </summary>
    private void OnUpdateCharacterLook( float val )
    {
        lookRate = val;

        if( faceList.ContainsKey( nowCharacterState.key ) ) {
            MotionPortraitAccessor.ActivateFace( faceList[nowCharacterState.key].key );
            MotionPortraitAccessor.LookAt( Mathf.Lerp( 0.5f, pushPos.x, lookRate ), Mathf.Lerp( 0.5f, pushPos.y, lookRate ), Mathf.Lerp( 1f, unconsciousAnimWeight, lookRate ) );
        } else {
            // The current character has no animated face, for example after switching characters
            // mid-tween, so the look tween is stopped.
            lookTween.Stop();
        }
    }

    private void OnCompleteCharacterLook()
    {
    }

    internal void Reset()
    {
        Debug.Log("ChrSp Reset - ReleaseFaces start");
        // 自身が持っている Face に対してリリース処理を行う
        if (faceList != null) {
            foreach (KeyValuePair<string, Face> pair in faceList)
            {
                // Each face is activated before ReleaseFace, because ReleaseFace takes no argument
                // and acts on the active face.
                MotionPortraitAccessor.ActivateFace(pair.Value.key);
                MotionPortraitAccessor.ReleaseFace();
            }
            faceList.Clear();
        }
        Debug.Log("ChrSp Reset - ReleaseFaces end");

        Debug.Log("ChrSp Reset - RemoveTextures start");
        // Keys are collected first, because removing entries while enumerating textureList.Keys
        // would throw an InvalidOperationException.
        List<string> toRemove = new List<string>();
        // RenderTextureを残して破棄する
        foreach (string key in textureList.Keys) {
            if( key != RENDER_TEXTURE_NAME ) {
                toRemove.Add(key);
            }
        }

        foreach (string val in toRemove) {
            textureList.Remove(val);
        }

        toRemove = null;

        Debug.Log("ChrSp Reset - RemoveTextures end");

        Debug.Log("ChrSp Reset - SetDefault start");
        fadeInBeforeSetting.SetDefault();
        // The next character starts with no recorded current animation.
        CurrentAnimID = 0;
        Debug.Log("ChrSp Reset - SetDefault end");
    }

    /// <summary>
    /// キャラクター初期化(反応無し)
    /// </summary>
    internal void SetStartCharacter(AdventureManager.CharacterState nowCharacter)
    {
        nowCharacterState = nowCharacter;

        // 暗黒回廊で撃破状況がキャラクター毎に変わるようになった為、
        // フェイスを空にするか、設定されたフェイスに切り替えるかは State の isFaceHide で判断する
        if (!nowCharacterState.isFaceHide)
        {
            dispFlag = true;

            // Priority order: animated face first, then static picture, then nothing.
            if (faceList.ContainsKey(nowCharacterState.key))
            {
                SetTexture( texture, textureList[RENDER_TEXTURE_NAME], true, false );
            }
            else if (textureList.ContainsKey(nowCharacterState.key))
            {
                SetTexture(texture, textureList[nowCharacterState.key], false, false);
            }
            else
            {
                //どちらもなければ、表示無し
                SetTexture(texture, null, false, false);
            }
        }
        else
        {
            // A hidden face clears the texture and disables gaze touches but leaves dispFlag as it
            // was.
            texture.mainTexture = null;
            if( null != lookCollider ) {
                lookCollider.SetActive( false );
            }
        }
    }

    /// <summary>
    /// テクスチャ設定
    /// </summary>
    /// <param name="uiTexture">UITexture</param>
    /// <param name="tex">Texture2D</param>
    private void SetTexture( UITexture uiTexture, Texture tex, bool isMP, bool isFading ) {
        // A null texture only disables the widget. It leaves size, position and the gaze collider
        // unchanged.
        if( tex == null ) {
            uiTexture.enabled = false;
            return;
        }

        uiTexture.enabled = true;
        uiTexture.mainTexture = tex;
        uiTexture.MakePixelPerfect();

        float rate = uiTexture.width / (float)uiTexture.height;

        // Height is the screen area above the message window, using 640 as the base height, scaled
        // by the UI root's rate. Example: window height 200 and rate 1 gives 440, and a square
        // texture becomes 440x440.
        float height = ( 640f - parent.messageWindow.height ) * parent.uiRoot.ResolutionCorrespondenceRate;
        Vector3 scale = new Vector3( height * rate, height, 1f ); 

		Vector3 mpOffset = new Vector3( 0f, 116f, messageShakeMargin );
		float mp_gain = 1.0f;

		if( isMP ) {
			if( null != lookCollider ) {
				lookCollider.SetActive( true );
			}

			// サイズ、座標の設定が入っていない場合は、初期設定とする
			if( faceList[nowCharacterState.key].data != null ) {
				MPCharacterData data = ( MPCharacterData )faceList[nowCharacterState.key].data;
				mp_gain = data.size_rate;
				scale *= mp_gain;
				// Example: size_rate 1.2 and offset_y 16 turn 440x440 at y 116 into 528x528 at y
				// 100.
				mpOffset.y -= data.offset_y;

				// フェード中ではない場合は、キャラのフェード時のアニメ情報をセットしておく
				if( !isFading  ) {
					// Outside a fade, the stored animation and layers are reapplied on every call.
					PlayAnimation( fadeInBeforeSetting.animNo, fadeInBeforeSetting.isLoop, 0 );
					// レイヤーを設定する
					if( fadeInBeforeSetting.isLayerGlass ) {
						MotionPortraitAccessor.Glass( fadeInBeforeSetting.onGlass );
					}
					if( fadeInBeforeSetting.isLayerBlood ) {
						MotionPortraitAccessor.Blood( fadeInBeforeSetting.onBlood );
                    }

					// フェード中である場合は、１回だけアニメの再生処理を走らせる
				} else if( !isPlayedAnimOnFade && PlayAnimation( fadeInBeforeSetting.animNo, fadeInBeforeSetting.isLoop, 0 ) ) {
					isPlayedAnimOnFade = true;

					// レイヤーを設定する
					if( fadeInBeforeSetting.isLayerGlass ) {
						MotionPortraitAccessor.Glass( fadeInBeforeSetting.onGlass );
					}
					if( fadeInBeforeSetting.isLayerBlood ) {
						MotionPortraitAccessor.Blood( fadeInBeforeSetting.onBlood );
                    }
				}
			}
		} else {
			if( null != lookCollider ) {
				lookCollider.SetActive( false );
			}
            // Static pictures always use a fixed 1024x1024 at y 116, regardless of the height
            // computed above.
            scale.x = 1024f;
            scale.y = 1024f;
			mpOffset.y = 116f;
        }

		// These sizes are written to the texture field, not to uiTexture; every caller passes
		// texture.
		texture.width = ( int )scale.x;
		texture.height = ( int )scale.y;
		texture.transform.localPosition = mpOffset;
	}


    /// <summary>
    /// Shows the sprite at once, with no tween, and records it as already faded in.
    /// </summary>
    internal IEnumerator DispOnFace()
    {
        this.gameObject.SetActive(true);
        dispFlag = true;

        isFade = false;
        isFadeIn = true;
        
        yield break;
    }

    internal IEnumerator FadeOnFace()
    {
        this.gameObject.SetActive(true);
        // Message window touches are blocked until the fade ends, so that input cannot advance the
        // scene mid-fade.
        parent.messageWindow.enabledCollider = false;

        dispFlag = true;

        //alphaを 0.0 => 1.0 にする
        isFade = true;
        isFadeIn = true;

        // Starts from transparent; OnUpdateCharacterFade raises the alpha as the tween runs.
        alpha = 0f;

        StartFadeTween();

        // Waits for OnCompleteCharacterFade to clear isFade after the fade-in phase.
        while (isFade) {
            yield return null;
        }

        parent.messageWindow.enabledCollider = true;
    }

    internal IEnumerator DispOffFace()
    {
        dispFlag = false;

        isFade = false;
        isFadeIn = false;

        // Hides the sprite immediately, with alpha at 0 so that a later fade-in starts from
        // transparent.
        alpha = 0f;

        this.gameObject.SetActive(false);

        yield break;
    }

    internal IEnumerator FadeOffFace()
    {
        // Same as FadeOnFace but in reverse. With isFadeIn false, the tween's completion goes
        // through the fade-out branch of OnCompleteCharacterFade.
        parent.messageWindow.enabledCollider = false;
        dispFlag = false;

        //alphaを 1.0 => 0.0 にする
        isFade = true;
        isFadeIn = false;

        StartFadeTween();

        while (isFade) {
            yield return null;
        }

        parent.messageWindow.enabledCollider = true;
    }

    internal IEnumerator ChangeFace(AdventureManager.CharacterState nextState)
    {
        // Skips the change when the same state object is requested again and its hide flag has not
        // changed.
        if( (nowCharacterState != null && nowCharacterState == nextState && nowCharacterState.isFaceHide == nowCharacterState.isFaceHideOld) )
            yield break;

        if (nowCharacterState != null) Debug.Log(nowCharacterState.key + " => " + nextState.key);

        nextCharacterState = nextState;
        parent.messageWindow.enabledCollider = false;
        isFade = true;

        isFadeIn = false;

        //表示中ならフェードアウント
        if (dispFlag)
        {
            // Fade-out runs first; its completion swaps to nextCharacterState and starts the
            // fade-in.
            StartFadeTween();
        }
        else
        {
            //表示中でないなら

            if (nextCharacterState.isFaceHide)
            {
                //次は非表示のキャラクターならキャラの設定
                SetNextCharacterState();
            }
            else
            {
                //次は表示するキャラクターのフェードインアニメを行なう
                alpha = 0f;
                dispFlag = true;

                // The sprite is not shown, so the fade-out is skipped. Calling the completion
                // handler with isFadeIn false swaps to the next state and starts the fade-in tween
                // directly.
                OnCompleteCharacterFade();

                // Waits one frame after the swap before activating the object.
                yield return 0;

                //フェードイン
                this.gameObject.SetActive(true);
            }
        }

        // Covers both paths: returns once the fade-in completion clears isFade.
        while (isFade)
        {
            yield return null;
        }

        parent.messageWindow.enabledCollider = true;

    }

    private void StartFadeTween() {
        // Lets SetTexture start the fade-in animation once for this new fade.
        isPlayedAnimOnFade = false;

        fadeTween.StartITween();
    }
    /// <summary>
    /// Maps the tween value to alpha in the current direction. Example: val 0.25 gives alpha 0.25
    /// when fading in and 0.75 when fading out.
    /// </summary>
    public void OnUpdateCharacterFade(float val)
    {
        float alp;
        if( isFadeIn ) {
            alp = val;
        } else {
            alp = 1.0f - val;
        }

        alpha = alp;

        // The texture is reapplied on each step with isFading true, so the animated face retries
        // its fade animation until it starts. A hidden character with no texture entry is left as
        // is.
        if( faceList.ContainsKey( nowCharacterState.key ) ) {
            SetTexture( texture, textureList[RENDER_TEXTURE_NAME], true, true );
        } else if( textureList.ContainsKey( nowCharacterState.key ) ) {
            SetTexture( texture, textureList[nowCharacterState.key], false, true );
        }
    }


    public void OnCompleteCharacterFade()
    {
        if (!isFadeIn)
        {
            // The fade-out has ended. The phase flips to fade-in before the swap, so the next
            // tween raises the alpha.
            isFadeIn = true;
            // With no next state queued, there is nothing to fade in, so the sequence ends at the
            // faded-out state.
            if (nextCharacterState == null)
            {
                isFade = false;
            }
            else
            {
                //次のキャラの顔データが読み込まれてたら、フェードイン開始
                SetNextCharacterState();
                StartFadeTween();
            }
        }
        else
        {
            //フェードインが終わったらVisibleのフラグを立てる
            isFade = false;
            DispOnFace();
        }
    }

    public void SetNextCharacterState() {
        // The next state is not cleared, so PlayAnimation may keep targeting it while isFade is
        // true.
        nowCharacterState = nextCharacterState;

        // 不可視設定になっていないか
        if( !nowCharacterState.isFaceHide ) {
            //読み込み済みなら設定
            if( faceList.ContainsKey( nowCharacterState.key ) ) {
                SetTexture( texture, textureList[RENDER_TEXTURE_NAME], true, false );
            } else if( textureList.ContainsKey( nowCharacterState.key ) ) {
                SetTexture( texture, textureList[nowCharacterState.key], false, false );
            }
            else
            {
                // Unlike SetStartCharacter, a missing or hidden character only disables the widget
                // and does not touch the gaze collider or dispFlag.
                texture.enabled = false;
            }
        }
        else
        {
            texture.enabled = false;
        }
    }

    /// <summary>
    /// フェイスを描画する
    /// </summary>
    public void Draw()
    {
        // Nothing can be drawn before SetStartCharacter or a character change has set the state.
        if( nowCharacterState == null ) {
            return;
        }

        if( faceList.ContainsKey( nowCharacterState.key ) ) {
            MotionPortraitAccessor.ActivateFace( faceList[nowCharacterState.key].key );
    
            // Renders into the render texture only while the parent's background is enabled.
            if( parent.bg.isEnable )
                MotionPortraitAccessor.Draw();
        }
    }

    /// <summary>
    /// アニメを再生する
    /// </summary>
    /// <param name="animID"></param>
    /// <returns></returns>
    public bool PlayAnimation( int animID, bool isLoop, int duration ) {
        //フェードイン中なら次のキャラクターの顔をアクティブにする
        if( isFade && nextCharacterState != null && faceList.ContainsKey(nextCharacterState.key) ) {
            // During a fade, the incoming character's face is targeted, so the fade-in animation
            // plays on it even before nowCharacterState is swapped.
            MotionPortraitAccessor.ActivateFace(faceList[nextCharacterState.key].key);
        } else if (faceList.ContainsKey(nowCharacterState.key)) {
            MotionPortraitAccessor.ActivateFace(faceList[nowCharacterState.key].key);
        }

        // If the current character has no animated face, this plays on whichever face was last
        // activated.
        bool anime_ret = MotionPortraitAccessor.PlayAnimeFile(animID, duration, isLoop );
        //現在再生中のアニメをセットしておく
        if( anime_ret ) {
            // CurrentAnimID changes only on success, so a failed request leaves the previous ID.
            CurrentAnimID = animID;
        }
		return anime_ret;
    }

    /// <summary>
    /// Convenience overloads with duration 0, the second also with no loop.
    /// </summary>
    public bool PlayAnimation( int animID, bool isLoop ) {
        return PlayAnimation( animID, isLoop, 0 );
    }

    public bool PlayAnimation( int animID ) {
        return PlayAnimation( animID, false, 0 );
    }   

    /// <summary>
    /// アニメ、フェイスを作成する
    /// nameKeyにはLowerを使う事
    /// </summary>
    /// <param name="nameKey">キャラのキー</param>
    /// <param name="anims">含めるアニメ番号（1と000系は必ず入る）</param>
    /// <returns></returns>
    public IEnumerator CreateFace( string nameKey, List<int> anims = null ) 
    {
        // Lowercased here because faceList and textureList lookups use the lowercased key.
        nameKey = nameKey.ToLower();
        List<MPAnimeData> div;

        // The animated face is used only when animation data exists, the save setting allows it,
        // and the platform flag does not mark it unsupported.
        bool isMpEnabled = MPAnimeDatabase.TryGetListFromKey( nameKey, out div );

        // 設定よりMPを有効無効化する
        SaveData data = SaveDataManager.SaveData;
        if( !data.IsEnableEventTalkAnimation() ) {
            isMpEnabled = false;
        }

        if( AdventureManager.instance.android_unsupported ) {
            isMpEnabled = false;
        }

        if( isMpEnabled ) {
            // The face is built from the first animation entry's directory. An empty result means
            // failure.
            string faceDirectry = MotionPortraitAccessor.CreateFace( div[0].faceDirectry );
            yield return null;

            if( faceDirectry == string.Empty ) {
                Debug.LogError( "顔の作成に失敗しました！" );
            } else {
                Debug.Log("CreateFace " + nameKey + ":" + faceDirectry );
                // The face is registered only on success; after a failure the character falls
                // through to no display.
                faceList[nameKey] = new Face{ key=faceDirectry, data=Database<MPCharacterDatabase, MPCharacterData>.Get(nameKey) };
                //作成した顔を活性化
                MotionPortraitAccessor.ActivateFace( faceDirectry );

                List<int> ids = new List<int>();
                List<string> ambs = new List<string>();
                List<string> anim_names = new List<string>();

                foreach( MPAnimeData anime in div ) {
                    //会話じゃないアニメは無視する
                    if( anims != null && anime.anime_id > 1 && !anims.Contains( anime.anime_id ) ) {
                        continue;
                    }
                    ids.Add( anime.anime_id );
                    ambs.Add( anime.ambDirectry );
                    anim_names.Add( anime.file_name );
                }
                MotionPortraitAccessor.LoadAnimeFiles( ids, ambs, anim_names );

                //1番のアニメを必ず再生しておく
                MotionPortraitAccessor.PlayAnimeFile( 1, 0, false );

                // Turns on the glass layer when the character's data requests it by default.
                if ( this.faceList[nameKey].data.glass_default == Bool.True )
                {
                    MotionPortraitAccessor.Glass( true );
                }
            }
        } else {
            string path = null;
 
            path = "MP/Event/Character/";
            string fullPath = path + nameKey + "/";
            Debug.Log( "**fullPath=" + path );
            Debug.Log("AdventurePanelCharacterSprite - CreateFace: path is " + path);

            // Tries nameKey, then nameKey_1 to nameKey_9, and stops at the first texture that
            // loads.
            for( int i=0;i<10;i++ ) {
                Texture2D tex = null;

                path = (string)(fullPath + nameKey);
                if (i > 0) path += "_" + i;
                string editorPath = path;
                string packPath = path;
                string fileName = Path.GetFileName(path);

                bool imageExists;
                // The existence check uses the .png or the .pack file depending on useRawResource.
                if( ExternalResourceDefinition.useRawResource ) {
                    imageExists = ExternalResourceManager.Exists( path + ".png" );
                } else {
                    imageExists = ExternalResourceManager.Exists( path + ".pack" );
                }
                if( imageExists ) {
                    Debug.Log("editorPath=" + editorPath);
                    Debug.Log("packPath=" + packPath);
                    Debug.Log("fileName=" + fileName);

                    bool compleated = false;
                    bool exists = false;

                    if (ExternalResourceManager.Exists(path))
                    {
                        Debug.Log("***Exists***");
                    }

                    yield return StartCoroutine(ExternalResourceManager.FunctionalLoad<Texture2D>(path, "png",
                        (_asset) =>
                        {
                            tex = _asset;
                            compleated = true;

                            if (tex == null)
                            {
                                Debug.Log("**** Load Failed! " + path);
                            }
                            else
                            {
                                Debug.Log("**** Load Succeeded! " + path);
                            }
                        }, exists));


                    // The callback may run after the load coroutine returns, so this waits for the
                    // completed flag.
                    while (!compleated)
                    {
                        yield return 0;
                    }

                    if (tex != null)
                    {
                        // Add requires that nameKey is not already a textureList key; Reset
                        // removes every key except the render texture.
                        textureList.Add(nameKey, tex);
                        break;
                    }
                }
            }
        }
    }
    //-----------------------------------
    public IEnumerator SwitchMPtoPicture() {
        //MP破棄
        //FadeOut
        yield return StartCoroutine( FadeOffFace() );

        // All faces are released and faceList is replaced, so every later lookup treats the
        // characters as static pictures.
        if( faceList != null ) {
            foreach (KeyValuePair<string, Face> pair in faceList)
            {
                Debug.Log(pair.Value.key + " : 顔データ解放");
                MotionPortraitAccessor.ActivateFace(pair.Value.key);
                MotionPortraitAccessor.ReleaseFace();
            }
                
            faceList = null;
            faceList = new Dictionary<string, Face>();

        }
            
        // The "MP" entry stays in textureList, but it is no longer used once faceList is empty.
        MotionPortraitAccessor.ReleaseRenderTexture();
        System.GC.Collect();

        // Loads the current character's static picture from the Adventure folder and shows it
        // before the fade-in.
        yield return StartCoroutine( CreatePictureFace( nowCharacterState.key ) );
        yield return StartCoroutine( FadeOnFace() );
    }

    /// <summary>
    /// Uses the same search as the fallback branch of CreateFace but in a different folder. It does
    /// not lowercase nameKey, and it applies the found texture at once.
    /// </summary>
    public IEnumerator CreatePictureFace( string nameKey ) {

        string path = null;
        path = "MP/Adventure/Character/";
        string fullPath = path + nameKey + "/";
        Debug.Log( "**fullPath=" + path );
        Debug.Log("AdventurePanelCharacterSprite - CreateFace: path is " + path);

        for( int i=0;i<10;i++ ) {
            Texture2D tex = null;

            path = (string)(fullPath + nameKey);
            if (i > 0) path += "_" + i;
            string editorPath = path;
            string packPath = path;
            string fileName = Path.GetFileName(path);

            bool imageExists;
            if( ExternalResourceDefinition.useRawResource ) {
                imageExists = ExternalResourceManager.Exists( path + ".png" );
            } else {
                imageExists = ExternalResourceManager.Exists( path + ".pack" );
            }
            if( imageExists ) {
                Debug.Log("editorPath=" + editorPath);
                Debug.Log("packPath=" + packPath);
                Debug.Log("fileName=" + fileName);

                bool compleated = false;
                bool exists = false;

                if (ExternalResourceManager.Exists(path))
                {
                    Debug.Log("***Exists***");
                }

                yield return StartCoroutine(ExternalResourceManager.FunctionalLoad<Texture2D>(path, "png",
                    (_asset) =>
                    {
                        tex = _asset;
                        compleated = true;

                        if (tex == null)
                        {
                            Debug.Log("**** Load Failed! " + path);
                        }
                        else
                        {
                            Debug.Log("**** Load Succeeded! " + path);
                        }
                    }, exists));


                while (!compleated)
                {
                    yield return 0;
                }

                if (tex != null)
                {
                    textureList.Add(nameKey, tex);

                    SetTexture(texture, tex, false, false);

                    break;
                }
            }
        }

    }

    public void OnDestroy() {
        // Faces must be activated and released one by one before the render texture is released
        // below.
        if( faceList != null ) {
            foreach( KeyValuePair<string, Face> pair in faceList ) {
                Debug.Log(pair.Value.key + " : 顔データ解放");
                

                MotionPortraitAccessor.ActivateFace(pair.Value.key);
                MotionPortraitAccessor.ReleaseFace();
            }
            faceList = null;
        }

        if( textureList != null ) {
            textureList.Clear();
            textureList = null;

        }

        Debug.Log(this + " : レンダリングテクスチャ解放");
        MotionPortraitAccessor.ReleaseRenderTexture();
    }
}
