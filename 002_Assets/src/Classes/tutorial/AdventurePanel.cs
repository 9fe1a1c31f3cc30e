/*
 * Runs the message panel of an adventure scene. It splits a text into chunks that fit the first
 * label, then shows them two at a time across two labels, revealing one character per step; each
 * OnNext tap either finishes the current reveal or moves to the next pair. A small state machine,
 * together with textList and textIndex, is shared by StartMessage, OnMessage, ResetLabel and
 * OnNext. Whole-panel and window-only fades share one tween setting and the isFadeIn, isNowFade
 * and isNowWindowFade flags, and OnCompleteFade fires the matching callback. widgetList and
 * content are only set in Start, so display and fade calls depend on it having run; isStart turns
 * true one frame after it has. The sight, select, color screen, light, skip and command calls
 * mostly switch the message window collider off around a child component's coroutine and then
 * invoke a public Action delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public sealed class AdventurePanel : MonoBehaviour
{
	// 画面全体エフェクトのパス
	internal static readonly string PATH_SEPIA = "System/Effect/screen_sepia";
	internal static readonly string PATH_DISQUIET = "System/Effect/screen_disquiet";
	internal static readonly string PATH_END00 = "System/Effect/screen_end00";
	internal static readonly string PATH_END01 = "System/Effect/screen_end01";

	#region SERIALIZE

    [SerializeField]
    [Impl]
    AdventurePanelMessageWindow mMessageWindow = null;

    [SerializeField]
    [Impl]
    AdventurePanelMessageLabel1 mMessageLabel1 = null;

    [SerializeField]
    [Impl]
    AdventurePanelMessageLabel2 mMessageLabel2 = null;

    [SerializeField]
    AdventurePanelTapIcon mPushIcon = null;

    [SerializeField]
    [Impl]
    AdventurePanelNameWindow mNameWindow = null;

	[SerializeField]
	int lineWidthOffset = 0;

	/// <summary>
	/// Delay in seconds between revealed characters, scaled by frame rate in OnMessage; zero or
	/// less reveals characters with no wait.
	/// </summary>
	[SerializeField]
    float nextStrTime = 0f;

	/// <summary>
	/// Full source text that CreateTextList cuts into textList chunks.
	/// </summary>
	[SerializeField]
    string _text = null;

    [SerializeField]
    internal AdventureEffectScanline scanline = null;
	[SerializeField]
    internal AdventureEffectNoise noise = null;
    internal AdventurePanelNarration narration = null;

    [SerializeField]
    internal BoxCollider MessageCollider = null;

    [SerializeField]
    internal AdventurePanelSightNews sightNews = null;
    
    [SerializeField]
    internal AdventurePanelKizunaGauge KizunaGauge = null;

    [SerializeField]
    internal AdventurePanelPicture picture = null;

    [SerializeField]
    internal AdventurePanelWebView webView = null;

    [SerializeField]
    internal AdventurePanelDialog dialog = null;

    [SerializeField]
    internal UITexture DispOffScreen = null;

    internal AdventureAdditionalContent content { get; private set; }

    #endregion


    #region PROPERTY

    public UIRootEx uiRoot { get { return content.uiRoot; } }
    public UICamera uiCamera { get { return content.uiCamera; } }
    
    public AdventurePanelMessageWindow messageWindow { get { return mMessageWindow; } }
    
    public UISlicedSprite uiTalkWindowSprite { get { return messageWindow.gameObject.GetComponent<UISlicedSprite>(); } }
    
    public AdventurePanelMessageLabel1 messageLabel1 { get { return mMessageLabel1; } }
    public AdventurePanelMessageLabel2 messageLabel2 { get { return mMessageLabel2; } }
    
    public AdventurePanelTapIcon pushIcon { get { return mPushIcon; } set { mPushIcon = value; } }
    
    internal AdventurePanelNameWindow nameWindow { get { return mNameWindow; } }

	public int lineWidth { get; private set; }

	public string text
    {
        get { return _text; }
        set { _text = value; }
    }

	/// <summary>
	/// True once both labels are fully drawn; OnNext then advances instead of skipping.
	/// </summary>
	public bool isIdle { get { return state == (STATE.IDLE); } }

    public iTweenSettingValueFloat fadeTween { get { return mFadeTween; } }
    
    public bool isFadeIn { get; set; }

    /// <summary>
    /// Set by StartFade and FadeWindow and cleared in OnCompleteFade; OnNext ignores taps while it
    /// is true.
    /// </summary>
    public bool isNowFade { get; private set; }
    /// <summary>
    /// Marks a window-only fade, so OnUpdateFade leaves the background and character sprite alone
    /// and OnCompleteFade fires the window callback instead of the panel one.
    /// </summary>
    public bool isNowWindowFade { get; private set; }

    

    #endregion


	/// <summary>
	/// Chunks of _text, each one the part that fit messageLabel1 when it was measured; consumed two
	/// per ResetLabel call.
	/// </summary>
	private List<string> textList = new List<string>();
	/// <summary>
	/// Index of the next unread chunk, advanced by 2 per ResetLabel call, so it can end up past
	/// textList.Count.
	/// </summary>
	private int textIndex = 0;
	private bool isFastestMessage = false;
	/// <summary>
	/// Punctuation marks with their measured label size, filled in Start; CreateTextList keeps them
	/// from starting a chunk, and ResetLabel uses the x width to widen messageLabel2.
	/// </summary>
	private Dictionary<string, Vector2> punctuationList = new Dictionary<string, Vector2>()
	{
		{"、", Vector2.zero},
        {",", Vector2.zero},
        {"，", Vector2.zero},
		{"。", Vector2.zero},
        {".", Vector2.zero},
    };

	/// <summary>
	/// NON is the default before any message; READY while the face changes; STREAM while characters
	/// are being revealed; IDLE when both labels are full; END after a tap has consumed the page.
	/// </summary>
	private enum STATE : int { NON, READY, STREAM, IDLE, END }
	private STATE state;



	[SerializeField]
	[Impl]
	iTweenSettingValueFloat mFadeTween = null;
	/// <summary>
	/// Widgets whose alpha is driven by OnUpdateFade; the name window, color screen and background
	/// are removed in Start because they are faded on their own.
	/// </summary>
	List<UIWidget> widgetList;

    [SerializeField]
    [Impl]
    AdventurePanelCharacterSprite mCharacterSprite = null;
    public AdventurePanelCharacterSprite characterSprite { get { return mCharacterSprite; } }

    [SerializeField]
    [Impl]
    AdventurePanelTokimeKillsight mSight = null;
	public AdventurePanelTokimeKillsight sight { get { return mSight; } }
	public bool isSightSelect { get; set; }


    [ImplAttribute]
    [SerializeField]
    AdventurePanelSelect mSelect = null;

    public AdventurePanelSelect select { get { return mSelect; } }

	public bool isStart {get; private set;}


    
	public bool isSkipEnable {get; set;}



	/// <summary>
	/// Start runs as a coroutine. It wires each child to this panel, measures punctuation, hides
	/// everything, then waits one frame before raising isStart.
	/// </summary>
	IEnumerator Start()
	{
		// content backs uiRoot and uiCamera, so it must be found before the anchors below read
		// uiCamera.
		content = NGUITools.FindInParents<AdventureAdditionalContent>(transform.parent.gameObject);
		
		var anchors = transform.GetComponentsInChildren<UIAnchor>();
		foreach(var anchor in anchors) anchor.uiCamera = uiCamera.camera;
		
        // UIの初期化
		messageWindow.Init(this);		
		messageLabel1.Init(this);
        messageLabel2.Init(this);
		
        // 句読点サイズの取得
        var keys = new List<string>(this.punctuationList.Keys);
		// The loop walks a copied key list so it can overwrite entries; writing to a dictionary
		// while enumerating its own Keys can invalidate the enumerator.
		foreach(var key in keys) 
		{
			this.punctuationList[key] = this.messageLabel1.GetTextSize(key);
		}

        nameWindow.Init(this);
		
		colorScreen.Init(this);
		cs_fadeIn = false;
		colorScreen.gameObject.SetActive(false);
		
		bg.Init(this);

		mPushIcon.Init(this);
		
		// All widgets are zeroed first, including the ones removed from the list just below, so
		// the panel starts invisible.
		widgetList = new List<UIWidget>(transform.GetComponentsInChildren<UIWidget>());
        widgetList.ForEach(obj => obj.alpha = 0f);
		// i only advances when nothing is removed, because RemoveAt shifts the next widget into
		// index i.
		for(int i = 0; i < widgetList.Count;)
        {
			if( widgetList[i] == nameWindow.window
			||  widgetList[i] == nameWindow.label
			||  widgetList[i] == colorScreen.uiSprite
			||  widgetList[i] == bg.uiTexture )
			{
				widgetList.RemoveAt(i);
				continue;
			}
            else i++;
		}
		
		characterSprite.Init(this);
		
		StartCoroutine(CallPluginAtEndOfFrames());
		// isFadeIn is still false here, so the Mathf.Min rule in OnUpdateFade drives every
		// remaining alpha to 0.
		OnUpdateFade(0f);
        sight.Init(this);
        select.Init(this);
        
        DispOut();

        yield return null;
		isStart = true;

	}

	/// <summary>
	/// Runs for as long as this component's coroutines run, calling characterSprite.Draw once per
	/// frame after rendering.
	/// </summary>
	IEnumerator CallPluginAtEndOfFrames() 
	{
		while (true) 
		{
			yield return new WaitForEndOfFrame();
			
			characterSprite.Draw();
		}
	}

	/// <summary>
	/// Empties both labels and the shown name without touching textList or the state machine.
	/// </summary>
	internal void MessageClear()
	{
		messageLabel1.label.text = string.Empty;
		messageLabel2.label.text = string.Empty;
		
		nameWindow.clearDispName();


	}

/// <summary>
	/// 絆ウィンドウ関連のUI
	/// </summary>
	internal void setBondWindowUI()
	{
        uiTalkWindowSprite.spriteName = "uiNaviWindow";

		nameWindow.window.spriteName = "uiNaviWindowNameBase";
		nameWindow.gear.spriteName = "uiNaviWindowNameGear";
        

        KizunaGauge.frameOn(Color.white);

        messageLabel1.label.color = Color.black;
        messageLabel1.Labeldouble.enabled = false;

        messageLabel2.label.color = Color.black;
        messageLabel2.Labeldouble.enabled = false;
	}

	

    void OnDestroy()
    {
        characterSprite.OnDestroy();
    }



	internal void SetStartCharacter(AdventureManager.CharacterState characterState)
	{
        characterSprite.SetStartCharacter(characterState);
	}

    /// <summary>
    /// Pagination works by assigning the remaining text to messageLabel1 and reading processedText,
    /// the part the label keeps after wrapping. Each result is stored, and its length is cut off
    /// the front of the rest. The loop ends when a result covers all that is left, and gives up
    /// after about 100 rounds.
    /// </summary>
    private void CreateTextList()
    {
        textList.Clear();

		int o_i = 0;
		string rest = _text;
		while(true)
		{
			messageLabel1.label.text = rest;
			string tmpText = messageLabel1.label.processedText;

			textList.Add(tmpText);
			if(rest.Length > tmpText.Length)
			{
				rest = rest.Remove(0, tmpText.Length);
				// A newline directly after a chunk would start the next chunk with an empty line,
				// so it is dropped.
				if(rest[0] == '\n') rest = rest.Remove(0, 1);
			}
			else
			{
				break;
			}
			o_i++;
			if(o_i > 100) { DebugEx.Log("infinity roop"); break; }
		}

        // 分割した文字列の連結
        for (int i = 1, iMax = textList.Count; i < iMax; i++ )
        {
            // A chunk that starts with a mark moves that mark to the end of the previous chunk.
            // For example, "ABC" and "、DEF" become "ABC、" and "DEF". Keys are tested in order, so
            // two different leading marks can both move.
            foreach(var key in punctuationList.Keys)
            {
                if (textList[i].IndexOf(key) == 0)
                {
                    // 前の文字列の最後に句読点を加える
                    textList[i-1] += key;
                    // 現在の文字列から句読点を除く
					textList[i] = textList[i].Remove(0, 1);
                }
            }
        }

    }

    /// <summary>
    /// Returns the first key found as the final character of text, or null when no key ends it.
    /// </summary>
    private string IsLastPunctuation(string text)
    {
		foreach(var key in punctuationList.Keys)
        {
            if (text.LastIndexOf(key) == text.Length-1)
                return key;
        }

        return null;
    }

    internal void StartMessage(AdventureManager.CharacterState nextState, bool isFastest)
    {
        StartCoroutine(OnStartMessage(nextState, isFastest));
    }

    /// <summary>
    /// Builds the pages and sets the name, then waits for the face change to finish before filling
    /// the labels and streaming. Starting while already READY or STREAM is only logged, and the new
    /// message replaces the old state.
    /// </summary>
    private IEnumerator OnStartMessage(AdventureManager.CharacterState nextState, bool isFastest)
    {

        if(state == STATE.READY || state == STATE.STREAM) DebugEx.Log("invalid start message" + state);

        state = STATE.READY;
        textIndex = 0;
        isFastestMessage = isFastest;

        CreateTextList();
        
        messageLabel1.StartMessage();
        messageLabel2.StartMessage();
        
        messageWindow.enabledCollider = true;
        pushIcon.Enable();

        nameWindow.SetCharacterName(nextState);

        yield return StartCoroutine(characterSprite.ChangeFace(nextState));

        ResetLabel();

        state = STATE.STREAM;

        yield return StartCoroutine(OnMessage(isFastest));
    }

    /// <summary>
    /// Fills messageLabel1 with textList[textIndex] and messageLabel2 with the next chunk, or empty
    /// when none is left. textIndex always ends 2 higher. With 3 chunks, the first call shows 0 and
    /// 1 and leaves the index at 2; the second call shows 2 and empty and leaves it at 4.
    /// </summary>
    private void ResetLabel()
    {
        // Guards against reading past the list when called with nothing left; the labels keep
        // their old text.
        if(textList.Count <= textIndex)
        {
            DebugEx.Log("textIndex="+textIndex + ": over textList" + textList.Count + ": sate" + state);
            return;
        }
        DebugEx.Log(textIndex + ":" + textList[textIndex]);
        // Label1
        messageLabel1.text = textList[textIndex];

        var autoEnter = IsLastPunctuation(messageLabel1.text);
        textIndex++;

        // Label2
        if(textIndex < textList.Count)
        {
            messageLabel2.text = textList[textIndex];

            autoEnter = IsLastPunctuation(messageLabel2.text);
            if (autoEnter != null)
            {
                // A trailing mark on the second line gets extra width equal to its measured size,
                // so it is not wrapped off the line.
                messageLabel2.lineWidth += Mathf.RoundToInt(punctuationList[autoEnter].x);
            }
        }
        else
        {
            messageLabel2.text = string.Empty;
        }
        textIndex++;
    }
	
	/// <summary>
	/// Called from OnNext once a page is read and chunks remain; it reuses the speed chosen in
	/// StartMessage.
	/// </summary>
	private void NextMessage()
	{
        state = STATE.STREAM;

        ResetLabel();

        StartCoroutine(OnMessage(isFastestMessage));

    }

	/// <summary>
	/// Reveals messageLabel1 completely and then messageLabel2, one NextMessage step per loop. Skip
	/// makes isFullDraw true, so the loops end early.
	/// </summary>
	private IEnumerator OnMessage(bool isFastest)
	{
		messageWindow.enabledCollider = true;

        messageLabel1.StartMessage();
        messageLabel2.StartMessage();

        while (!messageLabel1.isFullDraw)
        {
            if (nextStrTime > 0 && isFastest == false)
            {
                // The delay scales with measured over target frame rate. For example, with
                // nextStrTime 0.05, FpsMeasurement 30 and target 60, the rate is 0.5 and each wait
                // is 0.025 s.
                float rate =  (float)FpsMeasurement.Value/ Application.targetFrameRate;
                yield return new WaitForSeconds(nextStrTime * rate);
            }
            messageLabel1.NextMessage();
        }

        while (!messageLabel2.isFullDraw)
        {
            if (nextStrTime > 0 && isFastest == false)
            {
                float rate = FpsMeasurement.Value / Application.targetFrameRate;
                yield return new WaitForSeconds(nextStrTime * rate);
            }
            messageLabel2.NextMessage();
        }

		state = STATE.IDLE;

        // In fastest mode no tap is needed: the page advances immediately, so the chain runs until
        // onCompleteMessageDelegater fires.
        if (isFastest)
        {
            OnNext();
        }
	}

	public void Skip()
	{
        messageLabel1.SkipMessage();
        messageLabel2.SkipMessage();
    }

    // 自身のメッセージが全て終了した時、ここを経由して次に流す.
    // 自身には全て表示したタイミングで任意に文章を送ることを通知する.
	public void OnNext()
	{
		// Taps during any panel or window fade are dropped.
		if(isNowFade) return;

		if(state != (STATE.IDLE) && state != (STATE.STREAM)) return;
		// In STREAM, the first tap only completes the reveal; OnMessage then sets IDLE, and a
		// second tap advances.
		if(!isIdle)
		{
			Skip();
		}
		else
		{
            // END blocks further taps until NextMessage sets STREAM again.
            state = STATE.END;
            // 文章を表示する音がなる
            SoundUtility.PlaySE("SYSTEM_MESSAGE_DISPLAY_SEND");

			// textIndex is always raised in steps of 2, so reaching or passing Count means the
			// last pair has been shown.
			if(textIndex >= textList.Count)
			{
				if(onCompleteMessageDelegater != null)
				{
					onCompleteMessageDelegater();
				}
			}
			else
			{
                NextMessage();
			}
		}
	}
	
// NAME /////////////////////////////////////////////////////////////////////

	public void StartNameFade(bool fadeIn, bool all, float time)
	{
		nameWindow.StartFade(fadeIn, all, time);
	}

	public void StartNameFade(bool fadeIn, bool all)
	{
		StartNameFade(fadeIn, all, nameWindow.fadeTime);
	}

	public void StartNameFade(bool fadeIn)
	{
		StartNameFade(fadeIn, nameWindow.isFadeAll, nameWindow.fadeTime);
	}

	/// <summary>
	/// Toggles the name window, using its current isFadeIn, isFadeAll and fadeTime.
	/// </summary>
	public void StartNameFade()
	{
		StartNameFade(!nameWindow.isFadeIn, nameWindow.isFadeAll, nameWindow.fadeTime);
	}

	public void StopNameFade()
	{
		nameWindow.StopFade();
	}

	private void UpdateNameFade(float val)
	{
		mNameWindow.UpdateFade(val);
	}
	
	/// <summary>
	/// Starts the shared tween from 0 to 1 for fade-in, or from 1 to 0 for fade-out. The collider
	/// stays off until OnCompleteFade re-enables it after a fade-in.
	/// </summary>
	public void StartFade(bool fadeIn)
	{
		messageWindow.enabledCollider = false;
		isFadeIn = fadeIn;
		mFadeTween._from = (fadeIn) ? 0 : 1;
		mFadeTween._to = (fadeIn) ? 1 : 0;
		fadeTween.StartITween();
		isNowFade = true;


		if(fadeIn == false) 
		{	
		    pushIcon.Disable();
		}

        // The name fade uses the tween's own duration so it ends together with the panel; "none"
        // means no name is shown, so the window is just hidden.
        if (nameWindow.nameKey != "none") {
            DebugEx.Log("StartNameFade");
    		StartNameFade(fadeIn, true, fadeTween.time);
        } else {
            // キャラの名前描画がされない場合は録にフェード処理をしない
            mNameWindow.DispOut();
        }
		

	}

	/// <summary>
	/// Fade-in only ever raises an alpha and fade-out only ever lowers it. For example, a widget at
	/// 0.7 stays at 0.7 when a fade-in passes 0.3, instead of dipping.
	/// </summary>
	private void OnUpdateFade(float val)
	{
		widgetList.ForEach(obj => 
        {
            obj.alpha = (isFadeIn) ? Mathf.Max(val, obj.alpha) : Mathf.Min(val, obj.alpha);
            
		});
        if (isNowWindowFade == false)
        {
            bg.uiTexture.alpha = (isFadeIn) ? Mathf.Max(val, bg.uiTexture.alpha) : Mathf.Min(val, bg.uiTexture.alpha);
            characterSprite.alpha = (isFadeIn) ? Mathf.Max(val, characterSprite.alpha) : Mathf.Min(val, characterSprite.alpha);

        }
	}

    /// <summary>
    /// Ends either kind of fade: it clears isNowFade, fires the panel or window callback, and then
    /// resets isNowWindowFade for the next fade.
    /// </summary>
    private void OnCompleteFade()
    {
        isNowFade = false;

        if (isFadeIn)
        {
            messageWindow.enabledCollider = true;
        }
        else
        {
            // After a fade-out the labels are emptied, so old text does not reappear on the next
            // fade-in.
            messageLabel2.text = messageLabel1.text = string.Empty;

        }

        if (isNowWindowFade == false)
        {
            if (onCompleteFadeDelegater != null)
            {
                onCompleteFadeDelegater();
            }
        }
        else
        {
            if (onCompleteWindowFadeDelegater != null)
            {
                onCompleteWindowFadeDelegater();
            }
        }
        isNowWindowFade = false;
    }
	
	
	/// <summary>
	/// Whether the panel is shown by DispIn; SetLightOn and OnCompleteColorFade check it.
	/// </summary>
	bool isDisp = false;
	
	/// <summary>
	/// Instant show: with isFadeIn true, OnUpdateFade(1) lifts every faded widget, the background
	/// and the character to alpha 1.
	/// </summary>
	public void DispIn()
	{
		isDisp = true;
		isFadeIn = true;
                
		OnUpdateFade(1f);
        nameWindow.DispIn();

        // While the panel is shown, DispOffScreen is set to depth -1 at z 11; DispOut sets it back
        // to depth 14 at z 10.
        DispOffScreen.depth = -1;
        DispOffScreen.transform.localPosition = new Vector3(0f, 0f, 11f);

	}

    public void DispOut()
    {
		isDisp = false;
		// The color screen alpha is captured before hiding and written back afterwards, so hiding
		// the panel keeps the current color fade level.
		float val = colorScreen.uiSprite.alpha;
		isFadeIn = false;
                
		OnUpdateFade(0f);
		nameWindow.DispOut();
		colorScreen.OnUpdateColorFade(val);
		pushIcon.Disable();


		KizunaGauge.frameOff();

		DispOffScreen.depth = 14;
		DispOffScreen.transform.localPosition = new Vector3(0f, 0f, 10f);
    }

    /// <summary>
    /// Only runs when lights are enabled, the background is enabled and the panel is displayed. The
    /// map time selects slot 1 for "evening", 2 for "night" and 0 otherwise, and both corner lights
    /// for that slot fade in over 0.3 s.
    /// </summary>
    internal void SetLightOn()
    {
        if (!SetLightEnable)
            return;

        if(!bg.isEnable || !isDisp)
            return;

        string time = MapManager.instance.nowMapTime;

        DebugEx.Log("light ON :" + time);
        switch (time)
        {
            case "evening":
                UpperLeftLight[1].SetActive(true);
                lowerRightLight[1].SetActive(true);

                UpperLeftLight[1].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                lowerRightLight[1].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                break;
            case "night":
                UpperLeftLight[2].SetActive(true);
                lowerRightLight[2].SetActive(true);

                UpperLeftLight[2].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                lowerRightLight[2].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                break;
            default:
                UpperLeftLight[0].SetActive(true);
                UpperLeftLight[0].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                lowerRightLight[0].SetActive(true);
                lowerRightLight[0].GetComponent<AdventurePanelLightFader>().FadeIn(0.3f);
                
                break;
        }
    }

    /// <summary>
    /// Fades out the current time slot's pair over 0.2 s but leaves the objects active.
    /// </summary>
    internal void SetLightOff()
    {
        if (!SetLightEnable)
            return;

        string time = MapManager.instance.nowMapTime;
        DebugEx.Log("light OFF :" + time);

        switch (time)
        {
            case "evening":
                UpperLeftLight[1].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                lowerRightLight[1].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                break;
            case "night":
                UpperLeftLight[2].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                lowerRightLight[2].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                break;
            default:
                UpperLeftLight[0].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                lowerRightLight[0].GetComponent<AdventurePanelLightFader>().FadeOut(0.2f);
                break;
        }
    }

    /// <summary>
    /// Deactivates the upper-left light of the current time slot at once, with no fade.
    /// </summary>
    internal void SetLightOffnoTime()
    {
        if (!SetLightEnable)
            return;

        string time = MapManager.instance.nowMapTime;
        
        switch (time)
        {
            case "evening":
                UpperLeftLight[1].SetActive(false);
                break;
            case "night":
                UpperLeftLight[2].SetActive(false);
                break;
            default:
                UpperLeftLight[0].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Indexed 0, 1 and 2 by the time-slot switches, so each array needs at least three entries.
    /// </summary>
    [SerializeField]
    GameObject[] UpperLeftLight;

    [SerializeField]
    internal AdventurePanelLightSwitcher UpperLeftLightSwitcher;

    [SerializeField]
    GameObject[] lowerRightLight;

    [SerializeField]
    internal AdventurePanelLightSwitcher LowerRightLightSwitcher;

    internal bool SetLightEnable = true;

    /// <summary>
    /// isSkipEnable and the skip collider's active state are always set together.
    /// </summary>
    public void DispInSkipButton()
    {
        isSkipEnable = true;
        skipButtonCollider.gameObject.SetActive(isSkipEnable);
    }

    public void DispOutSkipButton()
    {
        isSkipEnable = false;
        skipButtonCollider.gameObject.SetActive(isSkipEnable);
    }
// WINDOW /////////////////////////////////////////////////////////////////////

	public void ChangeWindow(string type)
	{
		messageWindow.ChangeWindow(type);
	}
    
    public void ShakeWindow(string argment)
    {
		messageWindow.Shake(argment);
    }

	/// <summary>
	/// Any argument other than "on" means fade-out. The tween is the same one StartFade uses, but
	/// isNowWindowFade keeps the background and character out of OnUpdateFade.
	/// </summary>
	public void FadeWindow(string argment)
	{
        bool fadeIn = argment == ("on");
		
		messageWindow.enabledCollider = false;
		isFadeIn = fadeIn;
		mFadeTween._from = (fadeIn) ? 0 : 1;
		mFadeTween._to = (fadeIn) ? 1 : 0;
		fadeTween.StartITween();

		isNowFade = true;
        isNowWindowFade = true;

        if (nameWindow.nameKey != "none") {
            DebugEx.Log("StartNameFade");
    		StartNameFade(fadeIn, true, fadeTween.time);

        } else {
            // キャラの名前描画がされない場合は録にフェード処理をしない
            mNameWindow.DispOut();
        }


        if(fadeIn)
        {
            mPushIcon.Enable();
        }
        else
        {
            mPushIcon.Disable();
        }
	}

// SIGHT //////////////////////////////////////////////////////////////////

    public void ShowSight(bool isSightSelect = false, Action onComplete = null)
	{
		this.isSightSelect = isSightSelect;
		StartCoroutine(OnShowSight(isSightSelect, onComplete ));
	}

    /// <summary>
    /// Unlike ShowSight, this starts Show without waiting, always clears isSightSelect, and calls
    /// onComplete right away.
    /// </summary>
    public void ShowTapSight(bool isSightSelect = false, Action onComplete = null) 
    {
        this.isSightSelect = false;
        sight.SetEventData();
        StartCoroutine(mSight.Show());
        messageWindow.enabledCollider = false;
        if (onComplete != null)
        {
            onComplete.Invoke();
        }

    }

	/// <summary>
	/// After the sight appears, a normal sight gives tap control back to the message window. A
	/// sight used for selection instead disables its own collider and leaves the window collider
	/// off.
	/// </summary>
	private IEnumerator OnShowSight(bool isSightSelect, Action onComplete)
	{
        DebugEx.Log("OnShowSight Start");
		messageWindow.enabledCollider = false;
        yield return StartCoroutine(sight.Show());
        if (!isSightSelect)
        {
            messageWindow.enabledCollider = true;
        }
        else
        {
            	sight.sightObj.collider.enabled = false;
		}
        DebugEx.Log("OnShowSight End");
		if(onComplete != null)
		{
			onComplete();
		}

	}
    
	public void HideSight(Action onComplete = null)
	{
		StartCoroutine(OnHideSight(onComplete));
	}

	private IEnumerator OnHideSight(Action onComplete)
	{
		messageWindow.enabledCollider = false;
		yield return StartCoroutine(sight.Hide());
		messageWindow.enabledCollider = true;
		if(onComplete != null)
		{
			onComplete();
		}
	}
	
	public bool isSightClick
    {
        get{ return sight.isClick; }
    }
	
	public void OnClickSight()
	{
		StartCoroutine(ClickSight());
	}
	
	/// <summary>
	/// The window collider is off during the click animation so no message tap slips in before
	/// onClickSightDelegater runs.
	/// </summary>
	private IEnumerator ClickSight()
	{
		messageWindow.enabledCollider = false;
		yield return StartCoroutine(sight.ClickAnimation());
		messageWindow.enabledCollider = true;
		
		if(onClickSightDelegater != null)
		{
			onClickSightDelegater();
		}
	}
	
// SELECT ///////////////////////////////////////////////////////////////////

	public void StartSelect(string[] messages)
	{
		messageWindow.enabledCollider = false;
        
		select.Create(messages);
	}
	public void StartSightSelect(string[] messages)
	{
		isSightSelect = true;
		messageWindow.enabledCollider = false;
        
		select.SightCreate(messages);
	}

	/// <summary>
	/// Reports the chosen index and then clears the options. The message window is re-enabled only
	/// for a normal select, since a sight select keeps it off.
	/// </summary>
	private void OnSelect(GameObject target)
	{
        if(onSelectDelegater != null)
		{
			onSelectDelegater(select.GetSelectNo(target));
		}
        
		if(!isSightSelect)
		{
			messageWindow.enabledCollider = true;
		}
        
		select.Clear();
	}

// COLOR///////////////////////////////////////////////////////////////////

	public void StartColorFade(bool fadeIn, float time, Color color)
	{
		// The color screen must be active before FadeIn or FadeOut runs on it; cs_fadeIn records
		// the direction for OnCompleteColorFade.
		colorScreen.gameObject.SetActive(true);
		cs_fadeIn = fadeIn;
		if(fadeIn)
		{
			colorScreen.FadeIn(time, color);
		}
		else
		{
			colorScreen.FadeOut(time, color);
		}

	}
	
	public void OnCompleteColorFade()
	{
		colorScreen.gameObject.SetActive(true);
		if(onCompleteColorFadeDelegater != null)
		{
			onCompleteColorFadeDelegater();
		}

		// The screen is hidden again only after a fade-out while the panel is displayed and the
		// screen does not report isFadeOut.
		if(!cs_fadeIn && isDisp && !colorScreen.isFadeOut) 
		{
			colorScreen.gameObject.SetActive(false);
		}
	}

	public bool cs_fadeIn;
	[SerializeField]
	[Impl]
	AdventurePanelColorScreen mColorScreen = null;
	public AdventurePanelColorScreen colorScreen { get { return mColorScreen; } }

    /// <summary>
    /// Completion hooks assigned by the caller; each one is null-checked before it is invoked.
    /// </summary>
    public Action onCompleteMessageDelegater = null;
    public Action onCompleteFadeDelegater = null;
    public Action onCompleteWindowFadeDelegater = null;
    public Action onClickSightDelegater = null;
    public Action<int> onSelectDelegater = null;
	public Action onCompleteCommandDelegater;
    public Action onCompleteApi = null;
    public Action onCompleteColorFadeDelegater = null;

    
    [ImplAttribute]
    [SerializeField]
    AdventurePanelBG mBG = null;
	public AdventurePanelBG bg { get { return mBG; } }



    [SerializeField]
    BoxCollider skipButtonCollider = null;

    public Action onSkipDelegater = null;
    
	/// <summary>
	/// The skip button is hidden and voices are stopped before the hook runs, so a second skip tap
	/// cannot arrive while it executes.
	/// </summary>
	public void OnSkip()
	{
        DispOutSkipButton();
		SoundManager.StopAllVoice();
		if(onSkipDelegater != null)
		{
			onSkipDelegater();
		}
	}


	internal BoxCollider characterCollider;

	#region INTERNAL METHODS
	internal void StartContinueCommand( AdventureCommandBase command ) {
		StartCoroutine( OnStartContinueCommand(command) );
	}

	/// <summary>
	/// Polls endFlag once per frame and fires onCompleteCommandDelegater when the command reports
	/// it has ended.
	/// </summary>
	private IEnumerator OnStartContinueCommand( AdventureCommandBase command ) {
		while( command.endFlag == false) yield return 0;
		if(onCompleteCommandDelegater != null) {
			onCompleteCommandDelegater();
		}
	}
	#endregion

	#region ADVENTUEAPI

	internal void StartApiChangeClass() {
		StartCoroutine(OnStartApiChangeClass());
	}
	private IEnumerator OnStartApiChangeClass() {
		// Sends the user's current class_id as a class-change request; with ErrorAction.Exit,
		// onCompleteApi below runs only once MenuMessage.Run has returned.
		var msg = new MessageUserChangeClass((int)GameManager.UserData.Value.class_id, null);
		yield return StartCoroutine( MenuMessage.Run( msg, MenuMessage.ErrorAction.Exit) );

		if(onCompleteApi != null) {
			onCompleteApi();
		}
	}
	#endregion
}
