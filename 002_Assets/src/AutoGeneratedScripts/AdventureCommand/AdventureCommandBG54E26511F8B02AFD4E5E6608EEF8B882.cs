/*
 * Handles the bg command, which sets the adventure panel's background from a live screen capture
 * or from a screenshot database entry. It also switches the underlying scene content off or back
 * on. StartRunCommand captures the screen into a transparent background, advances the script and
 * starts a fade. RunCommand accepts id=N, key=K or on. The first two load a database screenshot in
 * a coroutine that holds the script until isEnd is set; on reuses the capture path immediately.
 * The static NowContentDispOff and NowContentDispOn stop or restart the current content's sounds
 * and hide or show its models depending on AdventureManager.instance.mainEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal sealed class AdventureCommandBG : AdventureCommandBase
{
	/// <summary>
	/// 終了フラグ
	/// </summary>
	bool isEnd;

	internal static readonly string COMMAND = "bg";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// 終了フラグ
	/// </summary>
	public override bool endFlag { get { return isEnd; } }

	/// <summary>
	/// SetBG runs before the script advances. The texture starts at alpha 0 so StartFade(true) can
	/// bring it in, and returning true keeps the command in progress.
	/// </summary>
	public override bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		SetBG(adventurePanel,script);
		adventurePanel.bg.uiTexture.alpha = 0;

		//先に進める
		script.UpdateData();

		//フェード開始
		adventurePanel.StartFade(true);

		return true;
	}

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (script.GetArgmentCount() > 0)
		{
			ScreenshotData data = null;
			string firstArg = script.GetArgment(0);
			// An argument containing '=' is split into a name and a value. key= also reads
			// argument 1: if it contains no=, the text after its first three characters is parsed
			// as the number. For example, key=town with no=2 calls GetFromKey("town", 2).
			if (firstArg.IndexOf('=') >= 0)
			{
				string[] splt = firstArg.Split('=');
				switch(splt[0])
				{
					case "id":
					{	
						// int.Parse throws on a non-numeric id; the lookup result goes to
						// LoadAndSetBg as is.
						data = Database<ScreenshotDatabase, ScreenshotData>.Get(int.Parse(splt[1]));
						this.isEnd = false;
						adventurePanel.StartCoroutine(this.LoadAndSetBg(adventurePanel, data));			
						adventurePanel.StartContinueCommand(this);
						adventurePanel.DispOffScreen.gameObject.SetActive(true);
						return true;
					}

					case "key":
					{		
						string thirArg = script.GetArgment(1);
						
						if (thirArg.IndexOf("no=") >= 0)
						{
							data = ScreenshotDatabase.GetFromKey(splt[1], int.Parse(thirArg.Substring("no=".Length)));
						}
						else
						{
							data = ScreenshotDatabase.GetFromKey(splt[1]);
						}
						this.isEnd = false;
						adventurePanel.StartCoroutine(this.LoadAndSetBg(adventurePanel, data));			
						adventurePanel.StartContinueCommand(this);
						adventurePanel.DispOffScreen.gameObject.SetActive(true);
						return true;
					}
				}
			}			
			else
			{
				// on sets the background synchronously from the capture and returns false so the
				// script continues. Any other plain argument, or an unknown name before '=', falls
				// through to the unsupported log.
				if (firstArg == "on")
				{
					SetBG(adventurePanel,script);
					if (adventurePanel.bg.isEnable)
					{
						//過去にキャラクターが居て表示を切っているかもしれないので
						NowContentDispOff(adventurePanel);
					}

					return false;
				}
			}	
		}

		AdventureCommandBase.DebugLogNotSupportedCommand(script);
		return false;
	}
	
	/// <summary>
	/// Prefers a ScreenCapture on the main camera. Without one it logs an error and loads the
	/// screenshot for the current map key in a coroutine. If that entry is missing too, the
	/// background is left unchanged.
	/// </summary>
	internal static void SetBG(AdventurePanel adventurePanel ,AdventureManager.Script script)
	{
		// テクスチャ設定
		ScreenCapture capture = null;
		if (Camera.main != null)
		{
			capture =  Camera.main.GetComponent<ScreenCapture>();
		}

		if (capture != null)
		{
			capture.Capture();
			adventurePanel.bg.SetBG(capture.renderTexture);
		}
		else
		{
			Debug.LogError("mainCameraに ScreenCapture が設定されていません。");
			
			var data = ScreenshotDatabase.TryGetFromKey(MapManager.instance.key);	
			if (data != null)
			{
				adventurePanel.StartCoroutine(adventurePanel.bg.SetBG(data));
			}
		}
	}
	
	/// <summary>
	/// Waits for the screenshot to load, hides scene content if the background ended up enabled,
	/// then sets isEnd so the held script resumes.
	/// </summary>
	private System.Collections.IEnumerator LoadAndSetBg(AdventurePanel adventurePanel, ScreenshotData screenshotData)
	{
		yield return adventurePanel.StartCoroutine(adventurePanel.bg.SetBG(screenshotData));

		if (adventurePanel.bg.isEnable)
		{
			//過去にキャラクターが居て表示を切っているかもしれないので
			NowContentDispOff(adventurePanel);
		}
		
		this.isEnd = true;
	}
    
	/// <summary>
	/// Stops the current content's loop and environment sounds, including those on inactive
	/// children, then decides how far to hide the content by mainEvent.
	/// </summary>
	internal static void NowContentDispOff(AdventurePanel adventurePanel)
    {
        StandardContentAdapterForNGUI adapter = ContentManager.NowContent as StandardContentAdapterForNGUI;
        
        if (adapter != null)
        {
            //クエストロビーのBGMや環境音を止める
            AutoPlayLoopSound[] loopSound = adapter.GetComponentsInChildren<AutoPlayLoopSound>(true);
            if (loopSound != null)
            {
                foreach (AutoPlayLoopSound sound in loopSound)
                {
                    sound.Stop();
                }
            }

            AutoPlayEnvironmentSound[] envSounds = adapter.GetComponentsInChildren<AutoPlayEnvironmentSound>(true);
            if (envSounds != null)
            {
                foreach (AutoPlayEnvironmentSound sound in envSounds)
                {
                    sound.Stop();
                }
            }
        }

        // With the background enabled, mainEvent 2 only sets LocalVisible and mainEvent 0 leaves
        // the content untouched. Every other case raises LowerVisibleFlag; then 0 stops there, and
        // any other value sets LocalVisible before disabling models.
        int num = AdventureManager.instance.mainEvent;

        if (adventurePanel.bg.isEnable )
        {
            if (num==2) 
            {
                //nowContentのLocalVisibleをつける
                adapter.LocalVisible = true;
                return;//ここで処理おしまい
            }

            if (num==0) 
            {
                return;//ここで処理おしまい
            }
        }        
        
        //bg.isEnable で分ける
        adventurePanel.content.LowerVisibleFlag = true;

        //表示して欲しくないモデルだけ取ってきたい
        if (num==0) 
        {
            //何もせず終了
            return;
        }
        else
        {
            //nowContentのLocalVisibleをつける
            adapter.LocalVisible = true;
            
            Debug.Log("<color=cyan>NowContentのLocalVisibleを true へ変更しました。</color>" + adapter);
        }	

        // Renderers and animators are disabled only on active children, since includeInactive is
        // not passed. For example, with mainEvent 1 the content stays LocalVisible but its models
        // stop drawing and animating.
        if(adapter!=null)
        {
            MeshRenderer[] meshRenderers = adapter.transform.GetComponentsInChildren<MeshRenderer>();
            if (meshRenderers != null)
            {
                foreach (MeshRenderer ren in meshRenderers)
                {
                    ren.enabled = false;
                }
            }
            
            SkinnedMeshRenderer[] skinedmeshRenderers = adapter.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skinedmeshRenderers != null)
            {
                foreach (SkinnedMeshRenderer ren in skinedmeshRenderers)
                {
                    ren.enabled = false;
                }
            }
            
            Animator[] animator = adapter.transform.GetComponentsInChildren<Animator>();
            if (animator != null)
            {
                foreach (Animator an in animator)
                {
                    an.enabled = false;
                }
            }
        }

	}

    /// <summary>
    /// Reverses NowContentDispOff. It restarts sounds, with environment sounds started through
    /// their Play coroutine, and clears LowerVisibleFlag. mainEvent 2 then only turns LocalVisible
    /// off, and 0 stops there.
    /// </summary>
    internal static void NowContentDispOn(AdventurePanel adventurePanel)
    {
        int num = AdventureManager.instance.mainEvent;
        StandardContentAdapterForNGUI adapter = ContentManager.NowContent as StandardContentAdapterForNGUI;
        
        if (adapter != null)
        {
            //クエストロビーのBGMや環境音を再生する
            AutoPlayLoopSound[] loopSound = adapter.GetComponentsInChildren<AutoPlayLoopSound>(true);
            if (loopSound != null)
            {
                foreach (AutoPlayLoopSound sound in loopSound)
                {
                    sound.Play();
                }
            }

            AutoPlayEnvironmentSound[] envSounds = adapter.GetComponentsInChildren<AutoPlayEnvironmentSound>(true);
            if (envSounds != null)
            {
                foreach (AutoPlayEnvironmentSound sound in envSounds)
                {
                    sound.StartCoroutine(sound.Play());
                }
            }
        }

        adventurePanel.content.LowerVisibleFlag = false;
        if (num==2) 
        {
            //nowContentのLocalVisibleを切る
            adapter.LocalVisible = false;
            return;//ここで処理おしまい
        }

        if (num==0) 
        {
            return;//ここで処理おしまい
        }

        //消したモデルを表示する

        if(adapter!=null)
        {
            // includeInactive is true here, so components under inactive children are re-enabled
            // as well.
            MeshRenderer[] meshRenderers = adapter.transform.GetComponentsInChildren<MeshRenderer>(true);
            if (meshRenderers != null)
            {
                foreach (MeshRenderer ren in meshRenderers)
                {
                    ren.enabled = true;
                }
            }
            
            SkinnedMeshRenderer[] skinedmeshRenderers = adapter.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            if (skinedmeshRenderers != null)
            {
                foreach (SkinnedMeshRenderer ren in skinedmeshRenderers)
                {
                    ren.enabled = true;
                }
            }
            
            Animator[] animator = adapter.transform.GetComponentsInChildren<Animator>(true);
            if (animator != null)
            {
                foreach (Animator an in animator)
                {
                    an.enabled = true;
                }
            }
        }

        // After models are restored, mainEvent 1 turns LocalVisible off and any other value
        // reaching here turns it on.
        if (num == 1) 
        {
            
            //nowContentのLocalVisibleを切る
            adapter.LocalVisible = false;
            Debug.Log("<color=cyan>NowContentのLocalVisibleを false へ変更しました。</color>" + adapter);
            
            
        }
        else
        {
            //nowContentのLocalVisibleをつける
            adapter.LocalVisible = true;
            Debug.Log("<color=cyan>NowContentのLocalVisibleを true へ変更しました。</color>" + adapter);
        }
	}
}
