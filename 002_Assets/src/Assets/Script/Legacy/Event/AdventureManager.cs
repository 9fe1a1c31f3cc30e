using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;
using System.IO;

/// <summary>
/// アドベンチャー.
/// </summary>
internal sealed class AdventureManager : MonoBehaviour
{
	///<Summary>戦闘終了後のBGM再開</Summary>
	internal bool bgmContinue;
	internal int mainEvent;
	///<Summary>iOS11未満で使用不可なコマンドを実行</Summary>
	internal bool android_unsupported;
	bool residentFadeEnd;
	#region プロパティ
	/// <summary>
	/// アドメニ再生中フラグ.
	/// </summary>
	internal static bool IsRunning;
	#endregion
	#region フィールド
	/// <summary>
	/// 脚本.
	/// </summary>
	Script mScript;
	internal static readonly string AdventureAdditionalContentPath = "Event/AdditionalContent/AdventureAdditionalContent/AdventureAdditionalContent";
	/// <summary>
	/// 視界の共有者に合致するかどうか
	/// </summary>
	public bool successSight;
	bool isStart;
	bool isEnd;
	bool isSkip;
	internal bool isSkipAfterSelect;
	string bgmLabel = string.Empty;
	static string reserveRecoveryBgmLabel;
	#endregion
	/// <summary>
	/// Evlatroで開始.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	/// <param name="complete">Complete.</param>
	internal static void PlayEvent(EventResultData eventData, Action complete)
	{
		PlayEvent(eventData, complete, null);
	}
	/// <summary>
	/// Evlatroで開始.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	/// <param name="complete">Complete.</param>
	internal static void PlayEvent(EventResultData eventData, Action complete, Action lastFade)
	{
		if(!GameManager.ExecuteGame)
			return;
		instance.eventData = eventData;
		instance.completeDelegater = complete;
		instance.lastFadeOutDelegater = lastFade;
		instance.eventCommon = EventDatabase.Get(eventData.eventId);
		instance.StartCoroutine( instance.StartEvent(instance.eventCommon) );
	}

	/// <summary>
	/// 指定イベント再生旧版.
	/// </summary>
	/// <param name="scenarioID">Scenario I.</param>
	internal static void PlayEvent(long scenarioID, Action complete)
	{
		instance.eventData = new EventResultData(scenarioID, null);
		instance.completeDelegater = complete;
		instance.lastFadeOutDelegater = null;
		instance.eventCommon = EventDatabase.Get(scenarioID);
		instance.StartCoroutine( instance.StartEvent(instance.eventCommon) );
	}
	///<Summary>ハロウィン用.</Summary>
	internal static void PlayEvent(string scenarioID)
	{
		PlayEvent(long.Parse(scenarioID), null);
	}

	/// <summary>
	/// 起動中か.
	/// </summary>
	internal static bool IsPlaying
	{
		get { return instance.eventData != null; }
	}

	public static AdventureManager instance
	{
		get;
		private set;
	}

	internal AdventureAdditionalContent content
	{
		get;
		private set;
	}
	internal AdventurePanel adventurePanel
	{
		get { return content == null ? null : content.adventurePanel; }
	}

	/// <summary>
	/// 終了時コールバック
	/// </summary>
	internal Action completeDelegater
	{
		get;
		set;
	}
	
	/// <summary>
	/// 最後のブラックフェード開始時コールバック
	/// </summary>
	internal Action lastFadeOutDelegater
	{
		get;
		set;
	}

	internal EventResultData eventData
	{
		get;
		set;
	}
	
	/// <summary>
	/// 現在実行中シナリオのコモンデータ(アセットで管理できるようになったデータ).
	/// </summary>
	/// <value>The event common.</value>
	internal EventData eventCommon
	{
		get;
		set;
	}

	Dictionary<string ,IAdventureCommand> mCommandList = new Dictionary<string, IAdventureCommand>()
	{
		{ AdventureCommandMessage.COMMAND			, new AdventureCommandMessage() },
		{ AdventureCommandWindow.COMMAND			, new AdventureCommandWindow() },
		{ AdventureCommandSelect.COMMAND			, new AdventureCommandSelect() },
		{ AdventureCommandIf.COMMAND				, new AdventureCommandIf() },
		{ AdventureCommandQuest.COMMAND				, new AdventureCommandQuest() },
		{ AdventureCommandColorScreen.COMMAND		, new AdventureCommandColorScreen() },
		{ AdventureCommandDisp.COMMAND				, new AdventureCommandDisp() },
		{ AdventureCommandSkip.COMMAND				, new AdventureCommandSkip() },
		{ AdventureCommandSkipStop.COMMAND			, new AdventureCommandSkipStop() },
		{ AdventureCommandSkipEnable.COMMAND		, new AdventureCommandSkipEnable() },
		{ AdventureCommandBG.COMMAND				, new AdventureCommandBG() },
		{ AdventureCommandBGLight.COMMAND			, new AdventureCommandBGLight() },
		{ AdventureCommandSE.COMMAND				, new AdventureCommandSE() },
		{ AdventureCommandVC.COMMAND				, new AdventureCommandVC() },
		{ AdventureCommandSightSelect.COMMAND		, new AdventureCommandSightSelect() },
		{ AdventureCommandCharacter.COMMAND			, new AdventureCommandCharacter() },
		{ AdventureCommandBGM.COMMAND				, new AdventureCommandBGM() },
		{ AdventureCommandMovie.COMMAND				, new AdventureCommandMovie() },
		{ AdventureCommandShowEffect.COMMAND		, new AdventureCommandShowEffect() },
		{ AdventureCommandChapter.COMMAND			, new AdventureCommandChapter() },
		{ AdventureCommandNarration.COMMAND			, new AdventureCommandNarration() },
		{ AdventureCommandWipe.COMMAND				, new AdventureCommandWipe() },
		{ AdventureCommandUnload.COMMAND			, new AdventureCommandUnload() },
		{ AdventureCommandAdditionalContent.COMMAND	, new AdventureCommandAdditionalContent() },
		{ AdventureCommandChangeClass.COMMAND		, new AdventureCommandChangeClass() },
		{ AdventureCommandSaveQuest.COMMAND			, new AdventureCommandSaveQuest() },
		{ AdventureCommandKizuna.COMMAND			, new AdventureCommandKizuna() },
		{ AdventureCommandPicture.COMMAND			, new AdventureCommandPicture() },
		{ AdventureCommandWebView.COMMAND			, new AdventureCommandWebView() },
		{ AdventureCommandDialog.COMMAND			, new AdventureCommandDialog() },
		{ AdventureCommandStandNpc.COMMAND			, new AdventureCommandStandNpc() },
		{ AdventureCommandCameraShake.COMMAND		, new AdventureCommandCameraShake() },
		{ AdventureCommandLoadChara.COMMAND			, new AdventureCommandLoadChara() },
		{ AdventureCommandEventBg.COMMAND			, new AdventureCommandEventBg() },
		{ AdventureCommandDepth.COMMAND				, new AdventureCommandDepth() },
	};
	internal Dictionary<string, IAdventureCommand> commandList
	{
		get { return mCommandList; }
	}

	#region MonoBehaviour
	void Awake()
	{
		if (instance == null)
		{
			instance = this;

			mScript = new Script(this);

			GameManager.OnStartGame += delegate { ReserveRecoveryBgmLabel = null; };
			GameManager.OnExitGame += delegate {
				ReserveRecoveryBgmLabel = null;
				EndEvent();
			};
		} else {
			DestroyImmediate(gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		MotionPortraitAccessor.Init();
		AdventureCommandNarration.Init();
	}
	void OnDestroy()
	{
		MotionPortraitAccessor.Close();
	}
	#endregion
	#region 開始処理
	internal static string ReserveRecoveryBgmLabel
	{
		private get
		{
			string rBGM = reserveRecoveryBgmLabel;
			reserveRecoveryBgmLabel = null;
			if(rBGM != null)
			{
				Debug.Log("ReserveRecoveryBgmLabel get=[" + rBGM + "]");
			}
			return rBGM;
		}
		set
		{
			reserveRecoveryBgmLabel = value;
			if(value != null)
			{
				Debug.Log("ReserveRecoveryBgmLabel set=[" + value + "]");
			}
			else
			{
				Debug.Log("ReserveRecoveryBgmLabel clear");
			}
		}
	}
	internal void ResidentFadeEnd()
	{
		residentFadeEnd = true;
	}

	internal IEnumerator StartEvent(EventData data)
	{
		isStart = isEnd = false;
		ReserveRecoveryBgmLabel = null;
		bool isFirstAdContent = ContentManager.NowContent == null;
		if(!isFirstAdContent)
		{
			string bgmLabel = SoundManager.GetNowBGMLabel();
			if(string.IsNullOrEmpty(bgmLabel) || bgmLabel.IndexOf(SoundUtility.BGM_ADVENTURE_LABEL) >= 0)
			{
				isFirstAdContent = true;
			}
		}

		yield return StartCoroutine(mScript.Load(data));
		// Content Load!
		var contentLoaded = false;
		GameObject resource = null;
		string resource_name = AdventureAdditionalContentPath;

		ResidentFadeEnd();
		while(!contentLoaded)
		{
			contentLoaded = IsRunning;
			if(!contentLoaded)
			{
				string path = resource_name;
				if(GameManager.IsNetworkReach)
					path += "_mp";

				yield return StartCoroutine(
					ContentManager.ReferContentPrefab(
						path,
						((GameObject _obj) => {
							resource = _obj;
							if(_obj == null)
								Debug.LogError("AdventureManager#StartEvent() Failed.");
							content = Utility.Instantiate<AdventureAdditionalContent>(null, resource);
							ContentManager.AddContent(content.gameObject);
						}),
						false));

				if(resource != null && !resource.activeSelf)
				{
					if(isFirstAdContent)
					{
						SceneFadeContent fadeContent = Instantiate(
							ResourceManager.Load<SceneFadeContent>(SceneFadeUtility.FADE_CONTENT_NAME));

						fadeContent.PlayResident(
							(() => {
								DestroyImmediate(fadeContent.gameObject);
								ResidentFadeEnd();
							}),
							((SceneFadeContent obj) => {
								Color color = Color.black;
								SoundManager.FadeOutBGMVolume(
									dulation: obj.sceneFadeUtility.FADE_TIME,
									toVolume: 0.0f,
									onUpdate: ((float volume) => {
										color.a = 1.0f - volume;

										obj.newSceneImage.color = color;
									}));
							}));

					}
					else
					{
						ResidentFadeEnd();
					}

					contentLoaded = true;
				}
			}

			yield return null;
		}

		// スキップ情報を受けわたしておく
		DataManagerEvent.GetSkipData(data.id);

		// アドベ起動中設定.
		IsRunning = true;

		if(lastFadeOutDelegater != null)
		{
			//スキップ時最後のフェードアウト開始
			((AdventureCommandSkip)mCommandList[AdventureCommandSkip.COMMAND]).onEndEvent = Utility.CreateDelegate(lastFadeOutDelegater);
		}

		// イベント再生後挙動
		Action playedEvent = (() =>{
			SoundManager.IsSkipBgmID = false;//アドベンチャー止めるBGMが終わったらスキップしてる場合にのみフラグをたてておく
			// 通信中の場合ローカルアドベ判定
			if(GameManager.IsNetworkReach)
			{
				IsRunning = false;
				//コンテンツを戻しておく
				ContentManager.ChangeContent(ContentManager.NowContentId);
			}
			else if(ContentManager.NowContentTriggerClass == typeof(EvlatroMenuAdditionalContent) && mainEvent == 0)
			{
				CommonDirFunctionParameter param = ContentManager.FromClassParameterList[typeof(EvlatroMenuAdditionalContent)]
					.GetComponent<CommonDirFunctionParameter>();

				if(param != null)
				{
					// Operationコンテンツ再開.
					EvlatroMenuAdditionalContent peristariumMenu = ContentManager.SearchFromClass(typeof(EvlatroMenuAdditionalContent)) as EvlatroMenuAdditionalContent;
					if(peristariumMenu != null)
					{
						peristariumMenu.PlayResident(param);
						if(GameManager.OnStartGame != null)
						{
							GameManager.OnStartGame();
						}


						// BGM再生.
						SoundManager.BgmVolume = 1.0f;
						//BGM0.5倍で再生
						SoundCriMana.isLocalAdventure = false;
						//アドベンチャー前のBGMが再生されていなかったら
						if(bgmLabel == string.Empty)
						{
							SoundUtility.PlayBGM(param.bgmName);	
						}
						else
						{
							SoundManager.PlayBGM(bgmLabel);
						}
					}
				}
			}
			else if(ContentManager.NowContentTriggerClass == typeof(EvlatroMenuAdditionalContent) && (mainEvent == 1 || mainEvent == 3 || mainEvent == 6 || mainEvent == 10))//メインイベント再生されていたら
			{
				EventQuestSelectAdditionalContent peristariumMenu = ContentManager.SearchFromClass(typeof(EventQuestSelectAdditionalContent)) as EventQuestSelectAdditionalContent;
				
				if(peristariumMenu != null)
				{
					switch(mainEvent)
					{
					case 1 : peristariumMenu.PlayResident(); break;
					case 3 : peristariumMenu.LeapPlayResident(); break;
					case 6 : peristariumMenu.ExplorationPlayResident(); break;
					case 10 : if(peristariumMenu.leapStoryMenu != null) { peristariumMenu.leapStoryMenu.PlayResident();}
						break;
					}
				}
			}
			else
			{
				foreach(GameManager.ResidentSet residentSet in GameManager.CallbackOnStartList)
				{
					residentSet.Delegate();
				}
				
				GameManager.CallbackOnStartList.Clear();
			}
			
			mainEvent = 0;
			
			TutorialGuideContent.EnableTouchAnywhere();
			// 開放された機能のチュートリアル再生
			PopupFunctionListContent.Open();
			
			IsRunning = false;
		});

		if(isFirstAdContent)
		{
			SceneManager.LoadContentScene(
				AdventureSceneManager.Empty.ToString(),
				true ,
				playedEvent);
		}
		else
		{
			// シーンが変わらない場合、すぐに再生する
			playedEvent();
		}

		// 再生位置を指定
		string startPointName = (data.skippointname == null || data.skippointname == string.Empty) ? data.start_name : data.skippointname;
		mScript.scenario.Set(startPointName);

		SoundUtility.PushAudioListener();

		((AdventureCommandMessage)mCommandList[AdventureCommandMessage.COMMAND]).OnCompleteSchedule = new CommandScheduler();
		((AdventureCommandMessage)mCommandList[AdventureCommandMessage.COMMAND]).OnCompleteSchedule.Set(OnCompleteMessage);
		((AdventureCommandMessage)mCommandList[AdventureCommandMessage.COMMAND]).OnCompleteSchedule.Call();
	}
	#endregion

	#region 終了処理
	void EndEvent()
	{
		StartCoroutine( EndEventCoroutine() );
	}

	IEnumerator EndEventCoroutine()
	{
		IsRunning = false;

		foreach(var command in commandList)
		{
			command.Value.OnEndEvent();
		}

		if(content != null)
		{
			//アドベ用のパスを削除しておく
			ContentManager.RemoveContent(content.gameObject);

			//破棄する
			DestroyImmediate(content.gameObject);
			content = null;
		}

		mScript.Clear();

		SoundUtility.PopAudioListener();

		if(eventData != null)
		{
			eventData = null;
		}

		EvlatroMenuAdditionalContent peristariumMenu = ContentManager.SearchFromClass(typeof(EvlatroMenuAdditionalContent), true) as EvlatroMenuAdditionalContent;
		if(peristariumMenu != null) peristariumMenu.LocalVisible = true;
		
		//bgmContinue:バトル開始時にはfalse。戦闘終了時にはtrue
		//bgmLabel != string.Empty:アドベンチャーでのBGMの入れ変えが有効化されていたら

		if(bgmLabel != string.Empty && !bgmContinue && ContentManager.NowContentId != typeof(HomeContent).Name)
		{
			SoundUtility.PlayBGM(bgmLabel);
			SoundManager.FadeInBGMVolume(0.5f);
			bgmLabel = string.Empty;
		}
	
		yield return null;
		Resources.UnloadUnusedAssets();

		if(completeDelegater != null)
		{
			completeDelegater();
			completeDelegater = null;
		}
		
		yield break;
	}
	#endregion

	#region シナリオコマンドの終了時コールバック関数
	void OnCompleteMessage()
	{
		if(isEnd)
			return;

		var command = mScript.GetCommand();
		if(commandList[command].NextScript(mScript))
		{
			// 次の脚本がなくなったので終了
			isEnd = true;
			
			adventurePanel.onCompleteMessageDelegater = null;
			adventurePanel.messageWindow.enabledCollider = false;
			adventurePanel.onClickSightDelegater = null;
			adventurePanel.onSelectDelegater = null;
			adventurePanel.onCompleteColorFadeDelegater = null;
			adventurePanel.onSkipDelegater = null;
			//背景がONの状態でフェードアウトするとバグるので隙を減らしておく
			if(adventurePanel.bg.isEnable)
				AdventureCommandBG.NowContentDispOn(adventurePanel);

			adventurePanel.StartFade(false);
		}
		else
		{
			if(!RunCommand())		//コマンド実行
			{	//コマンドが終了した
				OnCompleteMessage();
			}
		}
	}

	void OnCompleteFade()
	{
		Debug.Log("OnCompleteFade isStart:" + isStart);
		if(!isStart && !isEnd)
		{
			isStart = true;
			//フレーム落ち時のバグ回避（ボタン再有効化）
			if(adventurePanel.bg.isEnable)
				AdventureCommandBG.NowContentDispOff(adventurePanel);
		}

		if(adventurePanel.isFadeIn || !isEnd)
		{
			var command = mScript.GetCommand();
			while(!RunCommand())
			{	// コマンド実行
				command = mScript.GetCommand();
				if(commandList[command].NextScript(mScript))
				{
					break;
				}
			}
		}
		else
		{
			EndEvent();
		}
	}

	void OnCompleteWindowFade()
	{
		OnCompleteColorFade();
	}

	void OnCompleteColorFade()
	{
		if(isEnd)
		{
			isSkip = false;
			return;
		}
		else if(isSkip)
		{
			mScript.Skip();
			isSkip = false;
			return;
		}

		bool isMakeupEnd = false;
		var command = mScript.GetCommand();
		if(commandList[command].NextScript(mScript))
		{
			while(!RunCommand())
			{	// コマンド実行
				command = mScript.GetCommand();
				if(commandList[command].NextScript(mScript))
				{
					break;
				}
			}

			if(mScript.nowData == null)
			{
				isMakeupEnd = true;
			}
			else if(mScript.nowData.next == null)
			{
				if(adventurePanel.bg.isEnable)
					AdventureCommandBG.NowContentDispOn(adventurePanel);
				return;
			}

			//隙を減らしておく
			if(!isMakeupEnd)
				return;
		}
		if(adventurePanel.bg.isEnable)
			AdventureCommandBG.NowContentDispOn(adventurePanel);

		// 次の脚本がなくなったので終了
		isEnd = true;
		adventurePanel.onCompleteMessageDelegater = null;
		adventurePanel.messageWindow.enabledCollider = false;
		adventurePanel.onClickSightDelegater = null;
		adventurePanel.onSelectDelegater = null;
		adventurePanel.onCompleteColorFadeDelegater = null;
		adventurePanel.onSkipDelegater = null;
		adventurePanel.StartFade(false);
	}

	void OnCompleteCommand()
	{
		OnCompleteColorFade();
	}

	void OnCompleteApi()
	{
		OnCompleteColorFade();
	}

	bool RunCommand()
	{
		string command = mScript.GetCommand();

		if(commandList.ContainsKey(command))
		{
			Debug.Log("<color=blue>Adventure" + command + "(" + mScript.GetArgment(0) + "," + mScript.GetArgment(1) + "," + mScript.GetArgment(2) + " )</color>");
			return commandList[command].RunCommand(adventurePanel, mScript);
		}
		else
		{
			AdventureCommandBase.DebugLogNotSupportedCommand(mScript);
			return false;
		}

	}
	#endregion
	/// <summary>
	/// カラーのパース.
	/// </summary>
	/// <returns><c>true</c>, if parse color was tryed, <c>false</c> otherwise.</returns>
	/// <param name="s">The alpha component.</param>
	/// <param name="color">Color.</param>
	internal static bool TryParseColor(string s, out Color color)
	{
		switch(s)
		{
		case "black": color = Color.black; return true;
		case "white": color = Color.white; return true;
		case "red": color = Color.red; return true;
		case "blue": color = Color.blue; return true;
		case "clear": color = Color.clear; return true;
		case "cyan": color = Color.cyan; return true;
		case "gray": color = Color.gray; return true;
		case "green": color = Color.green; return true;
		case "grey": color = Color.grey; return true;
		case "magenta": color = Color.magenta; return true;
		case "yellow": color = Color.yellow; return true;
		default :
			if(s.Length == 6)
			{
				Color32 col;
				byte value;

				string r = s.Substring(0, 2);
				if(byte.TryParse(r, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
				{
					col.r = value;

					string g = s.Substring(2, 2);
					if(byte.TryParse(g, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
					{
						col.g = value;

						string b = s.Substring(4, 2);
						if(byte.TryParse(b, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
						{
							col.b = value;
							col.a = 255;
							
							color = col;
							return true;
						}
					}
				}
			}
			color = Color.black;
			return false;
		}
	}
	
	/// <summary>
	/// コールバック関数
	/// </summary>
	void OnClickSight()
	{
		if(adventurePanel.isSightSelect)
		{
			adventurePanel.isSightSelect = false;
			AdventureCommandSelect.CommandSelectSwitching(mScript, 0);
			
			OnCompleteMessage();
		}
	}

	/// <summary>
	/// コールバック関数
	/// </summary>
	void OnSelect(int selectNo)
	{
		SoundUtility.PlaySE("SYSTEM_MENU_SYSTEM_OK2");
		if(eventData != null) eventData.selectedEventResult = 1 + selectNo;
		
		if(adventurePanel.isSightSelect)
		{
			if(selectNo == 0)
			{
				//視界の共有者に該当しない場合の処理
				adventurePanel.OnClickSight();
			}
			else
			{
				//外した場合の処理
				adventurePanel.HideSight(()=> {
					adventurePanel.isSightSelect = false;
					AdventureCommandSelect.CommandSelectSwitching(mScript, selectNo);
					
					OnCompleteMessage();
				});
			}
		}
		else
		{
			AdventureCommandSelect.CommandSelectSwitching(mScript, selectNo);
			Debug.Log("OnSelect:" + selectNo);
			
			OnCompleteMessage();
		}
	}

	/// <summary>
	/// コールバック関数
	/// </summary>
	void OnSkip()
	{
		Debug.Log("<color=blue> OnSkip </color>");

		Debug.Log(mScript.nowData);
		// ナレーションは暗転する前に消しておく
		if(adventurePanel.narration != null)
		{
			Destroy(adventurePanel.narration.gameObject);
			adventurePanel.narration = null;
		}
		if(!AdventureCommandSkipStop.Exist(adventurePanel, mScript))
		{
			isSkip = true;
			OnCompleteColorFade();
		}
		else
		{
			// パネルのスキップボタン消去
			isSkip = true;
			adventurePanel.DispOutSkipButton();
			// 黒を入れる
			((AdventureCommandColorScreen)mCommandList[AdventureCommandColorScreen.COMMAND]).SetMiddle(adventurePanel, mScript);
			bool isFade = true;
			Color textColor = Color.black;
			float duration = 0.5f;
			adventurePanel.messageWindow.enabledCollider = false;
			adventurePanel.StartColorFade(isFade,  duration, textColor);
			//スキップ時最後のフェードアウト開始
			if(lastFadeOutDelegater != null)
			{
				lastFadeOutDelegater();
			}
			((AdventureCommandShowEffect)mCommandList[AdventureCommandShowEffect.COMMAND]).EffectsOff();
			SoundUtility.StopAllBGM();// スキップ時の演出では音を消しておく
			adventurePanel.Skip();
		}
	}
	
	public static IEnumerator GetTextData(string path, Action<string> callback)
	{
		string data = string.Empty;
		string fullPath = "MP/" + path;
		Debug.Log("**fullPath=" + fullPath);
		TextAsset asset = null;
		bool isInternal = false;
		yield return instance.StartCoroutine(LoadTextAsset(fullPath, isInternal, ((TextAsset _obj) => {
			asset = _obj;
			if(_obj == null)
				Debug.LogError("AdventureManager#GetTextData() Failed.");
		})));

		data = asset.text;
		callback(data);

	}

	public static IEnumerator LoadAsset<T>(string name, bool isInternal, Action<T> callback) where T : class
	{
		T asset = null;
		string path = name;
		
		string editorPath = path;
		string packPath = Path.GetDirectoryName(editorPath);
		string fileName = Path.GetFileName(path);
		packPath = packPath + "/" + fileName;
		
		Debug.Log("**[S]editorPath="+editorPath);
		Debug.Log("**[S]packPath="+packPath);	
		Debug.Log("**[S]fileName="+fileName);
					
		var monoBehaviour = Utility.GetStaticMonoBehaviour();
		yield return monoBehaviour.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<T>(packPath, (T _asset) => {
			asset = _asset;
			if(asset == null)
				Debug.LogError("AdventureManager#LoadAsset 指定ファイルが見つかりません。path=" + path + " type=" + typeof(T));

			callback(asset);
		}, isInternal, true));
	}
	
	static IEnumerator LoadTextAsset(string path, bool isInternal, Action<TextAsset> callback)
	{
		TextAsset asset = null;
		string editorPath = path;
		string packPath = Path.GetDirectoryName(path);
		string fileName = Path.GetFileName(path);
				
		packPath = editorPath;
		fileName = Path.GetFileNameWithoutExtension(fileName);
		Debug.Log("editorPath=" + editorPath);
		Debug.Log("packPath=" + packPath);
		Debug.Log("fileName=" + fileName);
				
		var monoBehaviour = Utility.GetStaticMonoBehaviour();
		
		yield return monoBehaviour.StartCoroutine(ExternalResourceManager.FunctionalLoad<TextAsset>(path, editorPath, packPath, fileName, null, (TextAsset _asset) => {
			asset = _asset;
			callback(asset);
		}, isInternal));
	}
	
	#region internalクラス
	///<summary>mainEvent の値</summary>
	internal static class MainEvent
	{
		internal const int NULL = 0;
		internal const int OPENING_HOME = 2;
	}

	internal enum CommandState
	{
		True,
		False,
		Error,
	}
	
	///<summary>キャラクターのステータス情報.</summary>
	public class CharacterState
	{
		public CharacterState(string key)
		{
			this.key = key;
		}

		public string key = string.Empty;
		public bool isFaceHideOld { get; private set; }

		bool mIsFaceHide;
		public bool isFaceHide
		{
			get { return mIsFaceHide; }
			set {
				isFaceHideOld = mIsFaceHide;
				mIsFaceHide = value;
			}
		}

		public bool isNameUnknown;

		bool mIsChangeName;
		public bool isChangeName { get { return mIsChangeName; } }

		public string textDBLabel { get; private set; }

		public void ResetOld()
		{
			isFaceHideOld = mIsFaceHide;
		}

		public void ChangeName(string textDBLabel)
		{
			mIsChangeName = true;
			this.textDBLabel = textDBLabel;
		}

		public void ResetName()
		{
			mIsChangeName = false;
			textDBLabel = string.Empty;
		}
	}
	
	///<summary>シナリオデータを取り扱う.</summary>
	public sealed class Scenario
	{
		//シナリオで使われるタグの種類
		//1:[sex]男女分岐
		//2:<lf>行改行
		//3:<job>現在のジョブに置き換え
		//4:<team>部隊コードに置き換え
		//5:<rankingname>期間の名称 
		//6:<shortrankingname>短い名称
		//7:<info_text>
		//8:<item>
		//9:<npc>
		//10:<npc_full>
		//11:<anm=顔差分番号もしくは(口パク番号/目パタ番号)>



		///<summary>シナリオデータ.</summary>
		public sealed class Data
		{
			public Dictionary<string, string> data = new Dictionary<string, string>();
			public string id;
			public bool isRead;

			public Data next;
			public Data prev;

			public override string ToString ()
			{
				string str = id + " [ ";
				foreach(var d in data) { str += d.Key + ":" + d.Value + " "; }
				str += "]";

				str += " isRead:" + isRead;
				str += " next:" + (next != null ? next.id : string.Empty);
				str += " prev:" + (prev != null ? prev.id : string.Empty);

				return str;
			}
		}

		public Dictionary<string, List<int>> animsByChara = new Dictionary<string, List<int>>();
		
		List<Data> mDataList = new List<Data>();
		public List<Data> dataList { get { return mDataList; } }

		///<summary>シナリオ１件分を読み込む.</summary>
		internal void Loading(string scenarioID, List<string> lines)
		{
			this.scenarioID = scenarioID;
			sex = GameManager.UserData.Value.sex == Sex.Man ? "m" : "w";
			this.animsByChara.Clear();

			// カラム名
			List<string> names = new List<string>(lines[0].Split(','));
			lines.RemoveAt(0);
			
			Data data = null;
			Data oldData = null;
			int num = 0;
			foreach(var line in lines)
			{
				//情報が無い場合は抜けておく
				if(line == string.Empty)
					break;

				//empty列しかない場合にもRemoveする
				if(line.Replace(",", string.Empty) == string.Empty)
					continue;

				List<string> rows = new List<string>(line.Split(','));

				//先頭行が0か本文が存在しない場合も抜けておく
				if(rows[0] == "0" || rows[1] == string.Empty)
					continue;

				Dictionary<string, string> dataRow = new Dictionary<string, string>();
				for(int i = 1, max = names.Count; i < max; ++i)
				{
					dataRow.Add(names[i], rows[i]);
				}

				if(sex == "w")
				{
					if(dataRow[locale] == string.Empty || dataRow[locale] == "temp")
						dataRow[locale] = dataRow[region + "_m"];
				}

				string status = dataRow[locale];

				// タグ変換
				status = status.Replace("<lf>", "\n");
				status = status.Replace("<job>", GameManager.RaidStatusData.ReferenceValue.user_raid.job_id.GetNameText());
				status = status.Replace("<class>", ((int)GameManager.UserData.Value.class_id).ToString());
				if(GameManager.LastReceiveTermRankingAwardItemList != null && GameManager.LastReceiveTermRankingAwardItemList.Count > 0)
				{
					// 決勝用暫定処置(ペリス解放前だとシナリオだけ進行で、GameManager.LastReceiveTermRankingAwardItemList==nullで不具合になるため)
					status = status.Replace("<team>"			, GameManager.LastReceiveTermRankingAwardItemList[0].team_number.ToString().PadLeft(4, '0'));
					status = status.Replace("<rankingname>"		, GameManager.LastReceiveTermRankingAwardItemList[0].termRankingData.result_name);
					status = status.Replace("<shortrankingname>", GameManager.LastReceiveTermRankingAwardItemList[0].termRankingData.short_result_name);
				}
				else
				{
					// 決勝用暫定処置(ペリス解放前packされたイベント再生中も起こる事象で、空なのは、<team>と<shortrankingname>だからそれ以外)
					status = status.Replace("<team>"			, "0123");
					status = status.Replace("<rankingname>"		, "ゴーレム討伐作戦");
					status = status.Replace("<shortrankingname>", "本作戦");
				}
				status = status.Replace("<info_text>", AdventureManager.instance.eventData.infoText);
				//item=アイテム名
				int pos, posEnd, itemId;
				string itemName, tag;
				while((pos = status.IndexOf("<item=")) >= 0)
				{
					posEnd = pos + "<item=".Length;
					posEnd = status.IndexOf('>', posEnd);
					itemId = int.Parse(status.Substring(pos + "<item=".Length, posEnd - (pos + "<item=".Length)));
					itemName = ItemDatabase.Get(itemId).name;

					tag = status.Substring(pos, posEnd - pos + 1);
					status = status.Replace(tag, itemName);
				}

				//npc=名前
				//<npc=name名前>
				//<npc=key設定NPCキー>
				while((pos = status.IndexOf("<npc=")) >= 0)
				{
					posEnd = pos + "<npc=".Length;
					posEnd = status.IndexOf('>', posEnd);
					var npc = status.Substring(pos + "<npc=".Length, posEnd - (pos + "<npc=".Length));
					
					if(int.TryParse(npc, out itemId))
					{
						itemName = NpcDatabase.Get(itemId).name_short;
					}
					else
					{
						itemName = NpcDatabase.GetFromKey(npc).name_short;
					}

					tag = status.Substring(pos, posEnd - pos + 1);
					status = status.Replace(tag, itemName);
				}

				//npc_full=名前
				while((pos = status.IndexOf("<npc_full=")) >= 0)
				{
					posEnd = pos + "<npc_full=".Length;
					posEnd = status.IndexOf('>', posEnd);
					var npc = status.Substring(pos + "<npc_full=".Length, posEnd - (pos + "<npc_full=".Length));
					
					if(int.TryParse(npc, out itemId))
					{
						itemName = NpcDatabase.Get(itemId).name;
					}
					else
					{
						itemName = NpcDatabase.GetFromKey(npc).name;
					}

					tag = status.Substring(pos, posEnd - pos + 1);
					status = status.Replace(tag, itemName);
				}

				//Anm
				pos = 0;
				while((pos = status.IndexOf("<anm=", pos)) >= 0)
				{
					posEnd = pos + "<anm=".Length;
					posEnd = status.IndexOf('>', posEnd);
					var npc = status.Substring(pos + "<anm=".Length, posEnd - (pos + "<anm=".Length));
					
					int lpos;
					if((lpos = npc.IndexOf('/')) >= 0)
						itemId = int.Parse(npc.Substring(0, lpos));
					else
						itemId = int.Parse(npc);

					var characterName = dataRow["character_name_key"];
					List<int> anims = null;
					
					if(animsByChara.TryGetValue(characterName, out anims))
					{
						if( ! anims.Contains(itemId))
							anims.Add(itemId);
					}
					else
					{
						anims = new List<int>();
						anims.Add(itemId);
						animsByChara.Add(characterName, anims);
					}

					pos = posEnd + 1;//位置を更新しておく
				}
				dataRow[locale] = status;

				data = new Data();
				data.id = rows[1].ToLower();
				data.data = dataRow;

				if(mDataList.Count > 0)
				{
					oldData = mDataList[num];

					data.prev = oldData;
					oldData.next = data;
					++num;
				}

				mDataList.Add(data);
			}

			if(mDataList.Count == 0)
			{
				// pack内にid指定のシナリオが含まれていない
				FatalError.Redirect(ErrorCode.AdventureManager_Scenario, null, "シナリオデータが壊れています。id:" + scenarioID);
			}
			mNowData = mDataList[0];

			mCharacterList = new Dictionary<string, CharacterState>();
			foreach(var item in mDataList)
			{
				var key = item.data["character_name_key"].ToLower();
				if( ! mCharacterList.ContainsKey(key))
				{
					mCharacterList.Add(key, new CharacterState(key));
				}
			}

			Debug.Log("<color=lime> " + this + " </color>");
		}

		///<summary>初期化.</summary>
		public void Clear()
		{
			mDataList.Clear();
			this.animsByChara.Clear();
		}
		
		public string GetEndLabel()
		{
			for(int i = 0, max = mDataList.Count; i < max; ++i)
			{
				if(mDataList[i].id == "end")
					return mDataList[i - 1].id;
			}
			return mDataList[mDataList.Count - 1].id;
		}

		public override string ToString ()
		{
			string str = string.Empty;

			int num = 0;
			foreach(var data in mDataList)
			{
				str += (num.ToString() + ":" + data.ToString() + "\n");
				++num;
			}

			return str;
		}
		
		Data mNowData;
		public string scenarioID { get; private set; }

		public string region
		{
			get { return DatabaseManager.DatabaseLanguage.ToString(); }
		}
		
		public string sex
		{
			get;
			private set;
		}

		public string locale
		{
			get { return region + "_" + sex; }
		}
		
		///<summary>次のシナリオテキストを取得する.</summary>
		/// <returns>trueなら終了</returns>
		public bool Next()
		{
			mNowData.isRead = true;
			mNowData = mNowData.next;
			if(mNowData == null || mNowData.id == "end")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		///<summary>前のシナリオテキストを取得する.</summary>
		public void Prev()
		{
			mNowData = mNowData.prev;
		}

		///<summary>一番最初のシナリオテキストを取得する.</summary>
		public void ResetStart()
		{
			mNowData = mDataList[0];
		}

		///<summary>文章の位置を移動する.</summary>
		/// <returns>trueなら終了</returns>
		public bool Set(string id)
		{
			if(mNowData != null)
			{
				mNowData.isRead = true;
			}

			switch(id)
			{
				case "start": mNowData = mDataList[0]; break;
				case "end": mNowData = mNowData.next; return mNowData == null || mNowData.id == "end";
				default : mNowData = mDataList.Find(obj => obj.id == id); break;
			}

			if(mNowData == null)
			{
				return true;
			}
			
			return false;
		}
		
		public Data Get()
		{
			return mNowData;
		}

		public string message
		{
			get { return mNowData.data[locale]; }
		}

		public string characterName
		{
			get { return mNowData.data["character_name_key"]; }
		}



		Dictionary<string, CharacterState> mCharacterList;
		public Dictionary<string, CharacterState> characterList { get { return mCharacterList; } }
		
		/// <summary>
		/// 文章を直接取得する.
		/// 今の文章位置を変更しないで文章を取得できる
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="key">Key.</param>
		public string GetMessage(string key)
		{
			var data = mDataList.Find(obj => obj.id == key);
			if(data != null)
			{
				return data.data[locale];
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// キャラクター名のキーを直接取得する.
		/// 今の文章位置を変更しないで文章を取得できる
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="key">Key.</param>
		public string GetCharacterKey(string key)
		{
			var data = mDataList.Find(obj => obj.id == key);
			if(data != null)
			{
				return data.data["character_name_key"];
			}
			else
			{
				return string.Empty;
			}
		}

	}
	
	///<summary>脚本を取り扱う.</summary>
	public sealed class Script
	{
		public Script(AdventureManager parent)
		{
			this.parent = parent;
		}
		
		internal AdventureManager parent
		{
			get;
			private set;
		}

		///<summary>脚本データ.</summary>
		public sealed class Data
		{
			public Data next;
			public Data prev;
			
			public string command;
			public List<string> argment = new List<string>();
			
			public int vaiable;

			public override string ToString ()
			{
				var str = command + " [";
				foreach(var arg in argment)
				{
					str += arg + " ";
				}
				str += "]";
				
				str += " next:" + (next != null ? next.command : string.Empty);
				str += " prev:" + (prev != null ? prev.command : string.Empty);
				
				return str;
			}
		}
	
		List<Data> mDataList = new List<Data>();
		Scenario mScenario = new Scenario();
		Data mNowData;

		internal Data nowData { get { return mNowData; } }
		public Scenario scenario { get { return mScenario; } }
		
		///<summary>次の脚本を取得する.</summary>
		/// <returns>trueなら終了</returns>
		internal bool UpdateData()
		{
			mNowData = mNowData.next;
			
			if(mNowData == null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		///<summary>１つ前の脚本を取得する.</summary>
		/// <returns>falseのみ</returns>
		internal bool UpdatePrevData()
		{
			if(mNowData.prev != null)
				mNowData = mNowData.prev;

			return false;
		}
		
		/// <summary>
		/// ローカルから脚本を読み込む.
		/// </summary>
		/// <returns>The local load.</returns>
		/// <param name="eventData">Event data.</param>
		internal IEnumerator Load(EventData eventData)
		{
			string data = null;
			AdventureManager.instance.StartCoroutine(AdventureManager.GetTextData(Path.Combine("Event/Data/" , eventData.name + ".txt"), ((string str) => { data = str; })));
			while(data == null)
				yield return 0;

			List<string> scenarioLines = null;
			List<string> scriptLines = null;
			if( ! string.IsNullOrEmpty(data))
			{
				List<string> allLine = new List<string>(data.Split('\n'));
				foreach(var line in allLine)
				{
					if(line.IndexOf(";***") >= 0)
					{
						FatalError.Redirect(ErrorCode.AdventureManager_Scenario, null, "パック内に指定のIDは含まれていません。" + eventData.name + ".dat => id:" + eventData.id);
					}
					else if(line.IndexOf(eventData.id.ToString()) > 0)
					{
						var s = line.IndexOf("[") + 1;
						var p = line.Substring(s, line.LastIndexOf("]") - s).Split('-');
						var begin = int.Parse(p[0]);
						var end = int.Parse(p[1]);
						var rend = int.Parse(p[2]);
						scenarioLines = allLine.GetRange(begin, end - begin);

						end = end + 1;
						scriptLines = allLine.GetRange(end, rend - end);

						break;
					}
				}
			}

			mScenario.Clear();
			mScenario.Loading(eventData.id.ToString(), scenarioLines);

			mDataList.Clear();
			Loading(scriptLines);
			
			// ローカルで読み込み終了
			Debug.Log("<color=lime> " + this + " </color>");
		}
		
		///<summary>シナリオ脚本１件を読み込む.</summary>
		void Loading(List<string> lines)
		{
			for(int i = 0; i < lines.Count; )
			{
				lines[i] = lines[i].Replace("\t", string.Empty);
				//empty列しかない場合はRemoveする
				if(lines[i] == string.Empty)
				{
					lines.RemoveAt(i);
					continue;
				}

				int index = lines[i].IndexOf("//");
				if(index == 0)
				{
					lines.RemoveAt(i);
					continue;
				}
				else if(index > 0)
				{
					lines[i] = lines[i].Substring(0, index - 1);
				}
				++i;
			}

			Data data = null;
			Data oldData = null;
			bool isSkipSex = false;
			foreach(var line in lines)
			{
				//スペース列しかない場合は抜けておく
				if(line.Replace(" ", string.Empty) == string.Empty)
					continue;
				
				string[] table = line.Split(' ');
				data = new Data();
				data.command = table[0].ToLower();
				if(Utility.IsZenkaku(data.command))
				{
					Debug.LogError("コマンドが全角です。command=" + data.command);
					continue;
				}

				for(int j = 1, max = table.Length; j < max; ++j)
				{
					if(table[j] != string.Empty)
						data.argment.Add(table[j].ToLower());
				}
				data.prev = oldData;
				
				//【 message start end 】でシナリオテキスト取得
				if(data.command == AdventureCommandMessage.COMMAND)
				{
					if(data.argment.Count >= 2)
					{
						string startLabel = data.argment[0];
						
						int startIndex;
						if(startLabel == "start")
							startIndex = 0;
						else
							startIndex = mScenario.dataList.FindIndex(obj => obj.id.ToLower() == startLabel);
						
						string endLabel;
						if(data.argment[1] == "end")
							endLabel = mScenario.GetEndLabel().ToLower();
						else
							endLabel = data.argment[1];
						
						int endIndex = mScenario.dataList.FindIndex(obj => obj.id == endLabel);
						
						for(int it = startIndex; it <= endIndex; ++it)
						{
							Data addData = new Data();
							addData.command = AdventureCommandMessage.COMMAND;
							addData.argment.Add(mScenario.dataList[it].id);
							addData.prev = oldData;
							mDataList.Add(addData);
							
							if(oldData != null)
								oldData.next = addData;
							oldData = addData;
						}
						continue;
					}
				}
				else if(data.command == "sex")
				{
					switch(data.argment[0])
					{
						case "m" : isSkipSex = GameManager.UserData.Value.sex == Sex.Woman; break;
						case "w" : isSkipSex = GameManager.UserData.Value.sex == Sex.Man; break;
						default :  isSkipSex = false; break;
					}
					continue;
				}
				
				if(isSkipSex)
					continue;
				
				mDataList.Add(data);
				
				if(oldData != null)
					oldData.next = data;
	
				oldData = data;
			}

			mNowData = mDataList[0];
		}

		///<summary>初期化.</summary>
		public void Clear()
		{
			mDataList.Clear();
			mScenario.Clear();
		}

		public Data Get() { return mNowData; }

		//実行中のコマンド.
		public string GetCommand()
		{
			return mNowData.command;
		}

		public string GetCharacterName()
		{
			return mScenario.characterName;
		}
		
		//今話してるキャラクターのステータス情報
		public CharacterState GetCharacterState()
		{
			return mScenario.characterList[mScenario.characterName];
		}

		public CharacterState GetFirstCharacterState()
		{
			Data target = mNowData;
			while(true)
			{
				target = target.next;
				if(target == null)
				{
					return GetCharacterState();
				}
				else if(target.command == AdventureCommandMessage.COMMAND && target.argment[0].ToLower() != "clear")
				{
					break;
				}
			}

			string key = mScenario.GetCharacterKey(target.argment[0]);
			return mScenario.characterList[key];
		}

		//脚本１行目
		public string GetFirstArgment()
		{
			return mNowData.argment[0];
		}
		
		//脚本指定インデックス.
		public string GetArgment(int index)
		{
			if((index < 0) || (mNowData.argment.Count <= index))
				return string.Empty;

			return mNowData.argment[index];
		}
		
		//脚本指定インデックス数.
		public int GetArgmentCount()
		{
			return mNowData.argment.Count;
		}

		//シナリオ文.
		public string GetMessage()
		{
			return mScenario.message;
		}
		
		/// <summary>
		/// 文章を直接取得する.
		/// 今の文章位置を変更しないで文章を取得できる
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="key">Key.</param>
		public string GetMessage(string key)
		{
			return mScenario.GetMessage(key);
		}

		
		/// <summary>
		/// 登場人物一覧を取得する.
		/// </summary>
		/// <returns>The character name list.</returns>
		public List<string> characterNameList
		{
			get
			{
				List<string> characterNameList = new List<string>();
				foreach(var character in mScenario.characterList)
				{
					characterNameList.Add(character.Key);
				}
				return characterNameList;
			}
		}
		
		public void Skip()
		{
			// スキップ停止点があるなら移動させる
			if(AdventureCommandSkipStop.JumpStart(parent.adventurePanel, this))
			{
			}
			else
			{
				// 次のシナリオまで移動させる
				// 次のシナリオがない場合最後尾に合わせる
				mNowData = mDataList[mDataList.Count - 1];
				while(mNowData != null)
				{
					// ColorScreen In指定ならそのデータIN
					if(mNowData.command == AdventureCommandColorScreen.COMMAND && mNowData.argment.Count >= 1 &&
					   mNowData.argment[0] == "in")
					{
						mNowData = mNowData.prev;
						break;
					}
					// 次のシナリオを発見したら中断
					if(mNowData.command == AdventureCommandMessage.COMMAND)
					{
						mNowData = mDataList[mDataList.Count - 1];
						break;
					}
					
					mNowData = mNowData.prev;
				}
				// 見つからなかったら最後尾
				if(mNowData == null) mNowData = mDataList[mDataList.Count - 1];
				
				// スキップ時シナリオ終了を探す
				if(mNowData.command == AdventureCommandMessage.COMMAND && mNowData.argment.Count >= 2)
				{
					while(mScenario.Get().id != mNowData.argment[1])
					{
						if(mScenario.Next()) break;
					}
				}
				
				foreach(var data in mDataList)
				{
					if(data.command == AdventureCommandQuest.COMMAND && AdventureCommandQuest.IsForcedUpdate(data)) {
						UpdateQuestStatus();
						break;
					}
				}
			}
			Debug.Log("<color=blue> " + mNowData + " </color>\n" +
			          "<color=yellow> " + mScenario.Get() + "</color>");
			parent.OnCompleteMessage();
		}
		
		public void UpdateQuestStatus()
		{
			parent.eventData.isUpdateQuestStatus = true;
		}

		public override string ToString ()
		{
			string str = string.Empty;
			
			int index = 0;
			foreach(var data in mDataList)
			{
				str += (index.ToString() + ":" + data.ToString() + "\n");
				++index;
			}
			return str;
		}
	}
	#endregion
}
