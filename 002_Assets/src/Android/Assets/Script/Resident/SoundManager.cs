using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.Reflection;

internal class SoundManager : SingletonMonoBehaviour< SoundManager > {

	// インスタンスID.
	internal static readonly int INVALID_BANK_ID = -1;
	internal static readonly int INVALID_SOUND_ID = -1;

	// 定数.
	private static readonly int SE_NUM_MAX = 16;
	private static readonly int VOICE_NUM_MAX = 16;
	private static readonly int AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE = 10000;
	private static readonly float BGM_AUTOFADEIN_DEFAULTSEC = 0.5f;
	private static readonly float BGM_AUTOFADEOUT_DEFAULTSEC = 0.5f;
	private static readonly float SE_DOUBLESPEED_STOPFADE_FADESEC = 0.5f;

	// 音関連ライブラリのプラグインを使用するフラグ.
	private bool isSoundDriverInitialized = false;

	// ============================= C#関数 ============================= //

	// マージンがないAudioSource.
	private AudioSource nguiSource = null;

	// AudioListener取得.
    internal AudioListener Listener{get{return listener;}}

	// VOICEに関するデータ.
	private Dictionary<string, BGMData> bgmDataList = new Dictionary<string, BGMData>();		// ロード済みBGMデータをキーからアクセスするリスト.
	private AudioSource[] seSourceArray = new AudioSource[SE_NUM_MAX];							// SE再生用AudioSource.
	private AudioSource[] voiceSourceArray = new AudioSource[VOICE_NUM_MAX];					// VOICE再生用AudioSource.
	private string playingBGMLabel = string.Empty;			// 再生中BGMのラベル.
	private bool playingBGMOnSong = false;					// BGMを再生する時、楽曲再生の時は楽曲再生中フラグを立てる.
	private Dictionary<string, SEVoiceData> sePlayingList = new Dictionary<string, SEVoiceData>();		// 再生中SEリスト.
	private Dictionary<string, SEVoiceData> voicePlayingList = new Dictionary<string, SEVoiceData>();	// 再生中VOICEリスト.
	private Dictionary<GameObject, ModePlayData> voiceModePlayingList = new Dictionary<GameObject, ModePlayData>();	// VOICEモードごと再生リスト.

	// 再生中にリストに登録していないラベルの追加されてしまうSEVoiceデータ.
	private LinkedList<SEVoiceData> sePlayingDroppedList = new LinkedList<SEVoiceData>();
	private LinkedList<SEVoiceData> voicePlayingDroppedList = new LinkedList<SEVoiceData>();

	// 設定によるVolume.
	private float settingBgmVolume = 1.0f;
	private float settingSeVolume = 1.0f;
	private float settingVoiceVolume = 1.0f;

	// 一時的なVolume.
	private float temporaryBgmVolume = 1.0f;
	private float temporarySeVolume = 1.0f;
	private float temporaryVoiceVolume = 1.0f;

	// 設定によるソフトウェアMute.
	private bool settingBgmMute = false;
	private bool settingSeMute = false;
	private bool settingVoiceMute = false;

	// 一時的なソフトウェアMute.
	private bool temporaryBgmMute = false;
	private bool temporarySeMute = false;
	private bool temporaryVoiceMute = false;

	// シーンのフェードによるVolume.
	private float fadeBgmVolume = 1.0f;

	// フェード完了イベント.
	private Action onCompleteFade = null;

	//AudioListener.
	private AudioListener listener = null;

	//倍速時にフェードアウトを発動させるフラグ.
	private bool enableDoubleSpeedFix = false;

	internal SoundManager() : base(false) {
	}

	// ============================= プラグインDll Import ============================= //
	#if UNITY_ANDROID 
		#if AMAZON
			#if NEW_ANDROID_PLUGIN
				const string libname = "mylib_android";	// NewAndroidPlugin.
			#else
				const string libname = "sdlib_android";	// OldAndroidPlugin.
			#endif
	#else	// AMAZON
		#if NEW_ANDROID_PLUGIN
			const string libname = "mylib_android";	// NewAndroidPlugin.
		#else
			const string libname = "sdlib_android";	// OldAndroidPlugin.
		#endif
	#endif	// AMAZON
	#elif UNITY_IOS 
		const string libname = "sdlib_ios";
	#else
		const string libname = "sdlib";
	#endif
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_Create(string config);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_Release();
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_AddData(System.IntPtr scdBin);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_RemoveData(int bankID);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_BankCtrl_IsExist(int bankID);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_CreateSound(int bankID, int soundIndex);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_SoundCtrl_IsExist(int soundID);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern int SdSoundSystem_SoundCtrl_IsPaused(int soundID);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern float SdSoundSystem_SoundCtrl_GetVolume(int soundID);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_SoundCtrl_SetPitch(int soundID, float pitch, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_SoundCtrl_SetPanning(int soundID, float panning, int transTimeMSec);
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_Suspend();
	[DllImport(libname)][Obfuscation(Exclude=true)]	private static extern void SdSoundSystem_Resume();

	// ============================= Debug関数 ============================= //
	internal static void SoundLog(string txt) {
	}

	// ============================= MonoBehaviour ============================= //

	//!< 初期化.
	bool InitializePlugin() {
		try {
			// プラグインライブラリの初期化.
			if (this.isSoundDriverInitialized) {
				return true;
			}

			// ここではコンフィグ指定無しでconfig.iniを使わない.
			int ret = SdSoundSystem_Create( string.Empty );
			if (ret < 0) {
				return false;
			}

			//ｽﾚｯﾄﾞの発生間隔と優先順位.
			int intervalTimeMsec = (int)( 1000.0f / 60.0f );
			int priority = -1;
			SdSoundSystem_StartTimerMSEC(intervalTimeMsec, priority);
			SdSoundSystem_StartTimerVSYNC(intervalTimeMsec, priority);

			this.isSoundDriverInitialized = true;

			return true;
		}
		catch (Exception e) {
			Debug.Log("SoundManager.InitializePlugin fail e="+e);
			throw;
		}
	}

	//!< 破棄.
	void FinalizePlugin() {
		if ( ! this.isSoundDriverInitialized) {
			return ;
		}

		SdSoundSystem_Release() ;
		this.isSoundDriverInitialized = false;
	}

	// 初期化.
	protected override void OnInitialize() {
		// 常駐.
		ResidentRoot.Add(SoundManager.Instance);

		// プラグイン初期化.
		InitializePlugin();

		// AudioSorce用意.
		int sourceCount;
		for ( sourceCount = 0 ; sourceCount<SE_NUM_MAX ; sourceCount++ ) {
			this.seSourceArray[sourceCount] = this.gameObject.AddComponent< AudioSource >();
		}
		for ( sourceCount = 0 ; sourceCount<VOICE_NUM_MAX ; sourceCount++ ) {
			this.voiceSourceArray[sourceCount] = this.gameObject.AddComponent< AudioSource >();
		}
		listener = this.gameObject.AddComponent< AudioListener >();

		// NGUI AudioSource用意.
		SEVoiceData.FadeParams fadeParams = new SEVoiceData.FadeParams(1.0f);
		this.nguiSource = this.gameObject.AddComponent< AudioSource >();
		this.nguiSource.minDistance = SoundManager.AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE;
		this.nguiSource.maxDistance = SoundManager.AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE;
		this.nguiSource.volume = CalcSEFixedVolume(1.0f, fadeParams);
		this.nguiSource.dopplerLevel = 0.0f;
		this.nguiSource.panLevel = 0.0f;
		this.nguiSource.pan = 0.0f;
		NGUITools.SetAudioSource(this.nguiSource);
	}

	//!< アプリケーションポーズ/ポーズ解除コールバック.
	internal void OnApplicationPause(bool pauseStatus) {
		if ( ! SoundManager.IsExistInstance) {
			return;
		}
		if (!SoundManager.Instance.isSoundDriverInitialized) {
			return;
		}

		string label = SoundManager.Instance.playingBGMLabel;
		if (string.IsNullOrEmpty(label)) {
			return;
		}

		PauseBGM(label, pauseStatus);

		if (pauseStatus) {
			SdSoundSystem_Suspend();
		} else {
			SdSoundSystem_Resume();
		}
	}

	// アプリケーション終了コールバック.
	internal void OnApplicationQuit() {
		if ( ! this.isSoundDriverInitialized) {
			return ;
		}

		// NGUI AudioSource破棄.
		NGUITools.SetAudioSource(null);

		// 鳴っているBGMをすべて止めておく.
		foreach (BGMData data in this.bgmDataList.Values) {
			SdSoundSystem_SoundCtrl_Stop(data.soundID, 0);
			data.FreeMemory();
		}
		SoundManager.Instance.bgmDataList.Clear();

		// プラグイン破棄.
		FinalizePlugin() ;
	}

	// 毎フレームごと処理.
	internal void Update() {
		// モードモード再生リストの整理.
		this.voiceModePlayingList = ShrinkVoiceModePlayDictionary_GetNewDictionary(this.voiceModePlayingList);

		// 再生中リストの整理.
		ShrinkSEVoicePlayDictionary(this.sePlayingList, null);
		ShrinkSEVoicePlayDictionary(this.voicePlayingList, this.voiceModePlayingList);

		// 再生中飛ばされ再生リストの整理.
		ShrinkSEVoiceDroppedList(this.sePlayingDroppedList, null);
		ShrinkSEVoiceDroppedList(this.voicePlayingDroppedList, null);

		// 倍速時フェードアウト制御.
		if (this.enableDoubleSpeedFix) {
			//SE倍速時に終了間際にフェードアウトをかけてノイズを抑制する.
			foreach (KeyValuePair<string,SEVoiceData> pair in this.sePlayingList) {
				if (pair.Value.audioSource.time > pair.Value.audioSource.clip.length * 0.5f) {
					if (!pair.Value.doubleSpeedFadeWorking) {
						if (pair.Value.audioSource.loop == false) {
							FadeSEDoubleSpeedStopFade(pair.Value);
							pair.Value.doubleSpeedFadeWorking = true;
						}
					}
				}
			}
			foreach (SEVoiceData data in this.sePlayingDroppedList) {
				if (data.audioSource.time > data.audioSource.clip.length * 0.5f) {
					if (!data.doubleSpeedFadeWorking) {
						if (data.audioSource.loop == false) {
							FadeSEDoubleSpeedStopFade(data);
							data.doubleSpeedFadeWorking = true;
						}
					}
				}
			}
		}


		// 再生終了したクリップがないかを検出して、残っていた場合クリアする.
		ClearNotPlayingClip(this.seSourceArray);
		ClearNotPlayingClip(this.voiceSourceArray);
	}

	// Update関数内の処理.
	private Dictionary<GameObject, ModePlayData> ShrinkVoiceModePlayDictionary_GetNewDictionary(Dictionary<GameObject, ModePlayData> targetDictionary) {
		Dictionary<GameObject, ModePlayData> newDic = new Dictionary<GameObject, ModePlayData>();
		foreach (KeyValuePair<GameObject, ModePlayData> pair in targetDictionary) {
			// 終了条件を満たした物はスキップ.
			bool isSkip = false;
			if (pair.Value.stackLabelList.Count == 0) {					// 末尾.
				if (pair.Key == null) {									// オブジェクト削除されてる.
					isSkip = true;
				} else {
					AudioSource source = pair.Key.GetComponent<AudioSource>();
					if (source == null) {								// メモリなくなっている.
						isSkip = true;
					} else if (source.isPlaying == false) {				// 再生中でない.
						isSkip = true;
					}
				}
			}
			if (isSkip == false) {
				newDic.Add(pair.Key, pair.Value);
			}
		}
		return newDic;
	}

	// Update関数内の処理.
	// <!-- 再生中に再生中リストに登録を行わず再生されたVoiceのデータを削除.
	private void ShrinkSEVoicePlayDictionary(Dictionary<string, SEVoiceData> targetDictionary, Dictionary<GameObject, ModePlayData> modePlayingList) {
		List<string> deleteLabelList = new List<string>();	// 削除するラベル.
		foreach (KeyValuePair<string, SEVoiceData> pair in targetDictionary) {
			AudioSource source = pair.Value.audioSource;
			if (source==null) {
				deleteLabelList.Add(pair.Key);
			} else if ( false == source.isPlaying && ! pair.Value.pausing ) {
				bool isModeSound = false;	// モード再生中か.
				if (modePlayingList!=null) {
					isModeSound = modePlayingList.ContainsKey(source.gameObject);
				}
				if ( ! isModeSound ) {
					deleteLabelList.Add(pair.Key);
				}
			}
		}
		// 再生ラベル削除処理.
		foreach (string label in deleteLabelList) {
			targetDictionary.Remove(label);
		}
	}
	// -->

	// <!-- 再生中に再生中リストへの登録が行われず再生されるVoiceのデータを削除.
	private void ShrinkSEVoiceDroppedList(LinkedList<SEVoiceData> targetList, Dictionary<GameObject, ModePlayData> modePlayingList) {
		for (LinkedListNode<SEVoiceData> node = targetList.First ; node != null; ) {

			AudioSource source = node.Value.audioSource;
			LinkedListNode<SEVoiceData> next = node.Next;
			//--現在Node取り出し--.
			if (source==null) {
				targetList.Remove(node);	// 削除.
			} else if ( false == source.isPlaying && ! node.Value.pausing ) {
				bool isModeSound = false;	// モード再生中か.
				if (modePlayingList!=null) {
					isModeSound = modePlayingList.ContainsKey(source.gameObject);
				}
				if ( ! isModeSound ) {
					targetList.Remove(node);	// 削除.
				}
			}
			//--リストループ処理--.
			node = next;
		}
	}
	// -->

	//AudioClipの再生が終わったらAudioClipのポインタを解除する.
	private void ClearNotPlayingClip(AudioSource[] sourceArray) {
		foreach (AudioSource source in sourceArray) {
			if (false == source.isPlaying && ! IsPausingSource(source)) {
				source.clip = null;
			}
		}
	}

	// ポーズ中のAudioSourceか.
	private bool IsPausingSource(AudioSource source) {
		foreach (SEVoiceData data in this.sePlayingList.Values) {
			if (data.audioSource == source && data.pausing) { return true; }
		}
		foreach (SEVoiceData data in this.voicePlayingList.Values) {
			if (data.audioSource == source && data.pausing) { return true; }
		}
		foreach (SEVoiceData data in this.sePlayingDroppedList) {
			if (data.audioSource == source && data.pausing) { return true; }
		}
		foreach (SEVoiceData data in this.voicePlayingDroppedList) {
			if (data.audioSource == source && data.pausing) { return true; }
		}
		return false;
	}

	//オブジェクトにAudioListenerを配置する.(FireWorksからAudioListenerを移動しても音が鳴るように)
	//これに切り替えた場合、通常のResetAudioListenerの処理が動かなくなるので注意
	internal static void SetAudioListener(GameObject targetObj) {
		if (SoundManager.Instance.listener != null) {
			GameObject.DestroyImmediate(SoundManager.Instance.listener);
		}
		SoundManager.Instance.listener = targetObj.AddComponent<AudioListener>();
	}
	
	//AudioListnerを元に戻す
	internal static void ResetAudioListener() {
		if (SoundManager.Instance.listener != null) {
			GameObject.DestroyImmediate(SoundManager.Instance.listener);
		}

		SoundManager.Instance.listener = SoundManager.Instance.gameObject.AddComponent< AudioListener >();
	}

	// ============================= static変換関数 ============================= //

	// BGM.
	//設定のVolume値については、Get/Set、Temporaryの順で高い.
	//ONの時は0.0以上1.0以下で指定.

	// 設定によるVolume.
	internal static float BGMSettingVolume {
		get { return SoundManager.Instance.settingBgmVolume; }
		set {
			SoundManager.Instance.settingBgmVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingBGMVolume();
		}
	}
	internal static float SESettingVolume {
		get { return SoundManager.Instance.settingSeVolume; }
		set {
			SoundManager.Instance.settingSeVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingSEVolume();
		}
	}
	internal static float VoiceSettingVolume {
		get { return SoundManager.Instance.settingVoiceVolume; }
		set {
			SoundManager.Instance.settingVoiceVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingVoiceVolume();
		}
	}

	// 一時的なVolume.
	internal static float BGMTemporaryVolume {
		get { return SoundManager.Instance.temporaryBgmVolume; }
		set {
			SoundManager.Instance.temporaryBgmVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingBGMVolume();
		}
	}
	internal static float SETemporaryVolume {
		get { return SoundManager.Instance.temporarySeVolume; }
		set {
			SoundManager.Instance.temporarySeVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingSEVolume();
		}
	}
	internal static float VoiceTemporaryVolume {
		get { return SoundManager.Instance.temporaryVoiceVolume; }
		set {
			SoundManager.Instance.temporaryVoiceVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			UpdatePlayingVoiceVolume();
		}
	}

	// 設定によるソフトウェアMute.
	internal static bool BGMSettingMute {
		get { return SoundManager.Instance.settingBgmMute; }
		set {
			SoundManager.Instance.settingBgmMute = value;
			UpdatePlayingBGMVolume();
		}
	}
	internal static bool SESettingMute {
		get { return SoundManager.Instance.settingSeMute; }
		set {
			SoundManager.Instance.settingSeMute = value;
			UpdatePlayingSEVolume();
			if (value) {
				AllDisableSE();
			}
		}
	}
	internal static bool VoiceSettingMute {
		get { return SoundManager.Instance.settingVoiceMute; }
		set {
			SoundManager.Instance.settingVoiceMute = value;
			UpdatePlayingVoiceVolume();
			if (value) {
				AllDisableVoice();
			}
		}
	}

	// 一時的なソフトウェアMute.
	internal static bool BGMTemporaryMute {
		get { return SoundManager.Instance.temporaryBgmMute; }
		set {
			SoundManager.Instance.temporaryBgmMute = value;
			UpdatePlayingBGMVolume();
		}
	}
	internal static bool SETemporaryMute {
		get { return SoundManager.Instance.temporarySeMute; }
		set {
			SoundManager.Instance.temporarySeMute = value;
			UpdatePlayingSEVolume();
		}
	}
	internal static bool VoiceTemporaryMute {
		get { return SoundManager.Instance.temporaryVoiceMute; }
		set {
			SoundManager.Instance.temporaryVoiceMute = value;
			UpdatePlayingVoiceVolume();
		}
	}

	// 再生中BGMのラベル.
	internal static string PlayingBgmLabel {
		get { return SoundManager.Instance.playingBGMLabel; }
	}
	// 楽曲再生中フラグ.
	internal static bool PlayingBgmOnSong {
		get { return SoundManager.Instance.playingBGMOnSong; }
	}
	internal static bool IsSkipBgmID;
	internal static float BgmVolume { get { return BGMTemporaryVolume; } set { BGMTemporaryVolume = value; } }
	internal static string GetNowBGMLabel() { return PlayingBgmLabel; }
	internal static bool PlayBGM(string label) { return SoundUtility.PlayBGM(label); }
	internal static void FadeOutBGMVolume(float dulation, float toVolume, Action<float> onUpdate) {
		SoundManager.Instance.StartCoroutine(SoundManager.Instance.FadeBGMVolumeTo(dulation, toVolume, onUpdate));
	}
	private IEnumerator FadeBGMVolumeTo(float duration, float toVolume, Action<float> onUpdate) {
		float from = fadeBgmVolume;
		for (float t = 0.0f; t < duration; t += Time.deltaTime) {
			fadeBgmVolume = Mathf.Lerp(from, toVolume, t / duration);
			UpdatePlayingBGMVolume();
			if (onUpdate != null) onUpdate(fadeBgmVolume);
			yield return null;
		}
		fadeBgmVolume = toVolume;
		UpdatePlayingBGMVolume();
		if (onUpdate != null) onUpdate(fadeBgmVolume);
	}
	// 倍速時フェードアウトの有効化.
	internal static bool DoubleSpeedFixEnable {
		set { SoundManager.Instance.enableDoubleSpeedFix = value; }
	}

	//BGM再生中か.
	internal static bool IsPlayingBGMLabel(string label) {
		return (SoundManager.Instance.playingBGMLabel == label);
	}
	//曲再生から呼ばれたBGMか
	internal static bool IsPlayingBGMLabel(string label,bool onSong) {
		return IsPlayingBGMLabel(label) && ((SoundManager.Instance.playingBGMOnSong && onSong) || (!SoundManager.Instance.playingBGMOnSong && !onSong));
	}
	//BGMを再生.
	internal static bool PlayBGM(string label, System.IntPtr bin, float masterDataVolume, bool autoFadeIn, bool onSong) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}

		int bankID = 0 ;
		int soundID = 0 ;

		//生存確認.
		BGMData data;
		if ( ! SoundManager.Instance.bgmDataList.ContainsKey(label)) {
			//初回再生時の動作.
			bankID = SdSoundSystem_AddData(bin) ;
			soundID = SdSoundSystem_CreateSound( bankID, 0 ) ;

			//無効値はありえないようにする.
			if (soundID == INVALID_SOUND_ID) {
				return false;
			}

			data = new BGMData(bin, bankID, soundID, masterDataVolume);
			SoundManager.Instance.bgmDataList.Add(label, data);
		} else {
			data = SoundManager.Instance.bgmDataList[label];
			soundID = data.soundID;

			//再生中のやつを止める.
			if (SdSoundSystem_SoundCtrl_IsExist(soundID) != 0 ) {
				SdSoundSystem_SoundCtrl_Stop(soundID, 0);
			}

			//再利用処理.
			bankID = data.bankID;
			soundID = SdSoundSystem_CreateSound( bankID, 0 );

			data.soundID = soundID;
			SoundManager.Instance.bgmDataList[label] = data;
		}

		//現在再生してるBGMラベルの更新.
		SoundManager.Instance.playingBGMLabel = label;
		SoundManager.Instance.playingBGMOnSong = onSong;

		//再生・ボリューム設定.
		SdSoundSystem_SoundCtrl_Start(soundID, 0) ;
		if (autoFadeIn) {
			SoundManager.Instance.fadeBgmVolume = (autoFadeIn ? 0.0f : 1.0f);
			SdSoundSystem_SoundCtrl_SetVolume(soundID, 0.0f, 0);
			FadeInBGMVolume(SoundManager.BGM_AUTOFADEIN_DEFAULTSEC);
		} else {
			float fixedVolume = CalcBGMFixedVolume(masterDataVolume);
			SdSoundSystem_SoundCtrl_SetVolume(soundID, fixedVolume, 0);
		}

		return true;
	}

	// BGM再生してれば何もせずに成功値を返す.
	internal static bool ReplayBGM(string label, float masterDataVolume, bool onSong) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}
		//BGM再生中か.
		if (SoundManager.Instance.playingBGMLabel != label) {
			return false;
		}
		//曲再生から呼ばれたBGMか.
		if ((SoundManager.Instance.playingBGMOnSong && !onSong)||(!SoundManager.Instance.playingBGMOnSong && onSong)) {
			return false;
		}


		//再生中のBGMと同じもの.
		int bankID = 0 ;
		int soundID = 0 ;

		//StopするBGM.
		BGMData data = SoundManager.Instance.bgmDataList[label];

		//再生中のBGMを停止しておく.
		if (SdSoundSystem_SoundCtrl_IsExist(data.soundID) != 0 ) {
			SdSoundSystem_SoundCtrl_Stop(data.soundID, 0);
		}
		SoundManager.Instance.fadeBgmVolume = 1.0f;

		//再生をＯＮにしたBGM.
		//再利用処理.
		bankID = data.bankID;
		soundID = SdSoundSystem_CreateSound( bankID, 0 );
		data.soundID = soundID;
		SoundManager.Instance.bgmDataList[label] = data;

		//現在再生してるBGMラベルの更新.
		SoundManager.Instance.playingBGMLabel = label;
		SoundManager.Instance.playingBGMOnSong = onSong;

		//再生・ボリューム設定.
		SdSoundSystem_SoundCtrl_Start(soundID, 0) ;
		float fixedVolume = CalcBGMFixedVolume(masterDataVolume);
		SdSoundSystem_SoundCtrl_SetVolume(soundID, fixedVolume, 0);

		return true;
	}

	// BGM停止.
	internal static bool StopBGM(string label, Action onComplete) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}
		if ( ! SoundManager.Instance.bgmDataList.ContainsKey(label)) {
			return false;
		}

		BGMData data = SoundManager.Instance.bgmDataList[label];
		int soundID = data.soundID;
		if (SdSoundSystem_SoundCtrl_IsExist(soundID) != 0 ) {
			float fixedVolume = CalcBGMFixedVolume(data.masterDataVolume);
			if (fixedVolume>0) {
				float startFadeRate = SoundManager.Instance.fadeBgmVolume * BGMTemporaryVolume;
				data.onCompleteStopFadeout = onComplete;
				onComplete = null;
				SoundManager.BGMFadeCoroutineWork.StartFadeCoroutine(data, startFadeRate, 0.0f, BGM_AUTOFADEOUT_DEFAULTSEC, 0.0f, OnUpdateBGMStopfadeVolume, OnCompleteBGMStopfadeVolume);
			} else {
				SdSoundSystem_SoundCtrl_Stop(data.soundID, 0);
				data.FreeMemory();
			}
		}

		if (onComplete!=null) {
			onComplete();
		}

		//現在再生してるBGMラベルの更新.
		if (SoundManager.Instance.playingBGMLabel == label) {
			SoundManager.Instance.playingBGMLabel = string.Empty;
			SoundManager.Instance.playingBGMOnSong = false;
			SoundManager.Instance.fadeBgmVolume = 1.0f;
		}

		SoundManager.Instance.bgmDataList.Remove(label);

		return true;
	}

	private static bool OnUpdateBGMStopfadeVolume(SoundManager.BGMData data, float fadeVolumeRate) {
		//ｽﾄｯﾌﾟ時間待ちの間に消えるかもしれないからﾁｪｯｸ.
        if (SdSoundSystem_SoundCtrl_IsExist(data.soundID) == 0) {
			return true;
		}
		
		float fixedVolume = CalcBGMFixedVolumeForStopFade(data.masterDataVolume, fadeVolumeRate);
		SdSoundSystem_SoundCtrl_SetVolume(data.soundID, fixedVolume, 0);
		return false;
	}

	private static void OnCompleteBGMStopfadeVolume(SoundManager.BGMData data) {
		if (SdSoundSystem_SoundCtrl_IsExist(data.soundID) != 0 ) {
			SdSoundSystem_SoundCtrl_Stop(data.soundID, 0);
			data.FreeMemory();
		}
		if (data.onCompleteStopFadeout != null) {
			data.onCompleteStopFadeout();
			data.onCompleteStopFadeout = null;
		}

	}

	// 鳴らしているBGMを全て終了.
	internal static bool StopAllBGM(Action onComplete) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}
		foreach (BGMData data in SoundManager.Instance.bgmDataList.Values) {
			int soundID = data.soundID;
			if (SdSoundSystem_SoundCtrl_IsExist(soundID) != 0 ) {
				float fixedVolume = CalcBGMFixedVolume(data.masterDataVolume);
				if (fixedVolume>0) {
					float startFadeRate = SoundManager.Instance.fadeBgmVolume * BGMTemporaryVolume;
					data.onCompleteStopFadeout = onComplete;
					onComplete = null;
					SoundManager.BGMFadeCoroutineWork.StartFadeCoroutine(data, startFadeRate, 0.0f, BGM_AUTOFADEOUT_DEFAULTSEC, 0.0f, OnUpdateBGMStopfadeVolume, OnCompleteBGMStopfadeVolume);
				} else {
					SdSoundSystem_SoundCtrl_Stop(data.soundID, 0);
					data.FreeMemory();
				}
			}
		}

		if (onComplete!=null) {
			onComplete();
		}
		
		//現在再生してるBGMラベルの更新.
		SoundManager.Instance.playingBGMLabel = string.Empty;
		SoundManager.Instance.playingBGMOnSong = false;
		SoundManager.Instance.fadeBgmVolume = 1.0f;

		SoundManager.Instance.bgmDataList.Clear();
		
		return true;
	}

	// BGMVolume計算.
	private static float CalcBGMFixedVolume(float masterDataVolume) {
		if (SoundManager.Instance.GetBGMMute()) {
			return 0.0f;
		}
		return masterDataVolume * BGMSettingVolume * SoundManager.Instance.fadeBgmVolume * BGMTemporaryVolume;
	}
	
	// StopBGMの予測ボリューム計算.
	private static float CalcBGMFixedVolumeForStopFade(float masterDataVolume, float stopFadeRate) {
		if (SoundManager.Instance.GetBGMMute()) {
			return 0.0f;
		}
		return masterDataVolume*BGMSettingVolume*stopFadeRate;
	}

	//再生中ＢＧＭボリューム更新.
	private static bool UpdatePlayingBGMVolume() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}
		
		//再生中のBGMがなければ何もしない.
		string label = SoundManager.Instance.playingBGMLabel;
		if (label==string.Empty) {
			return false;
		}
		
		BGMData data = SoundManager.Instance.bgmDataList[label];
		
		int id = data.soundID;
		float fixedVolume = CalcBGMFixedVolume(data.masterDataVolume);
		SdSoundSystem_SoundCtrl_SetVolume(id, fixedVolume, 0);
		return true;
	}

	//BGMのシーンフェード.
	//フェードインのイージングを変更したい場合はこれをコールしてください.
	internal static void FadeInBGMVolume(float time, float delay, iTween.EaseType easeType, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, delay, easeType, onComplete);
	}
	internal static void FadeInBGMVolume(float time, float delay, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, delay, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeInBGMVolume(float time, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, 0.0f, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeInBGMVolume(float time) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, 0.0f, iTween.EaseType.linear, null);
	}
	internal static void FadeInBGMVolume(float time, float delay) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, delay, iTween.EaseType.linear, null);
	}
	internal static void FadeInBGMVolume(float time, iTween.EaseType easeType) {
		SoundManager.Instance.FadeBGMVolume(1.0f, time, 0.0f, easeType, null);
	}
	
	//フェードアウトのイージングを変更したい場合はこれをコールしてください.
	internal static void FadeOutBGMVolume(float time, float delay, iTween.EaseType easeType, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, delay, easeType, onComplete);
	}
	internal static void FadeOutBGMVolume(float time, float delay, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, delay, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeOutBGMVolume(float time, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, 0.0f, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeOutBGMVolume(float time) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, 0.0f, iTween.EaseType.linear, null);
	}
	internal static void FadeOutBGMVolume(float time, float delay) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, delay, iTween.EaseType.linear, null);
	}
	internal static void FadeOutBGMVolume(float time, iTween.EaseType easeType) {
		SoundManager.Instance.FadeBGMVolume(0.0f, time, 0.0f, easeType, null);
	}

	//フェードレートを指定するタイプ+イージング変更.
	internal static void FadeValueBGMVolume(float fadeVolumeRate, float time, float delay, iTween.EaseType easeType, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(fadeVolumeRate, time, delay, easeType, onComplete);
	}

	//フェードレートを指定するタイプ.
	internal static void FadeValueBGMVolume(float fadeVolumeRate, float time, float delay, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(fadeVolumeRate, time, delay, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeValueBGMVolume(float fadeVolumeRate, float time, Action onComplete) {
		SoundManager.Instance.FadeBGMVolume(fadeVolumeRate, time, 0.0f, iTween.EaseType.linear, onComplete);
	}
	internal static void FadeValueBGMVolume(float fadeVolumeRate, float time) {
		SoundManager.Instance.FadeBGMVolume(fadeVolumeRate, time, 0.0f, iTween.EaseType.linear, null);
	}
	internal static void FadeValueBGMVolume(float fadeVolumeRate, float time, float delay) {
		SoundManager.Instance.FadeBGMVolume(fadeVolumeRate, time, delay, iTween.EaseType.linear, null);
	}
	internal static void FadeValueBGMVolume(float fadeRate, float time, iTween.EaseType easeType) {
		SoundManager.Instance.FadeBGMVolume(fadeRate, time, 0.0f, easeType, null);
	}

	// フェードさせるInternalなやつ.
	private void FadeBGMVolume(float fadeVolumeRate, float duration, float delay, iTween.EaseType easeType, Action onComplete) {
		if (SoundManager.Instance.GetBGMMute()) {
			this.fadeBgmVolume = fadeVolumeRate;
			if (onComplete!=null) {
				onComplete();
			}
			return;
		}
		//再生中のBGMがなければフェードしない
		if (playingBGMLabel != string.Empty) {
			onCompleteFade = onComplete;

			BGMData data = SoundManager.Instance.bgmDataList[playingBGMLabel];
			float startFadeRate = this.fadeBgmVolume;
			float endFadeRate = fadeVolumeRate;
			BGMFadeCoroutineWork.StartFadeCoroutine(data, startFadeRate, endFadeRate, duration, delay, OnUpdateBGMFadeVolume, OnCompleteBGMFadeVolume);
			return;
		}

		if (onComplete!=null) {
			Debug.Log("BGMは再生中でないので、フェードしません。");
			onComplete();
		}
	}

	// シーンのフェイド処理.
	private static bool OnUpdateBGMFadeVolume(SoundManager.BGMData data, float fadeVolumeRate) {
		SoundManager.Instance.fadeBgmVolume = fadeVolumeRate;
		UpdatePlayingBGMVolume();	// このフレームの値を反映.
		return false;	// 終了してはいけない.
	}

	// フェード完了イベント.
	private static void OnCompleteBGMFadeVolume(SoundManager.BGMData data) {
		if (SoundManager.Instance.onCompleteFade != null) {
			SoundManager.Instance.onCompleteFade();
			SoundManager.Instance.onCompleteFade = null;
		}
	}

	//BGMのポーズ・ポーズ解除.
	internal static bool PauseBGM(string label, bool pause) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}
		if ( ! SoundManager.Instance.bgmDataList.ContainsKey(label)) {
			return false;
		}

		BGMData data = SoundManager.Instance.bgmDataList[label];

		int ID = data.soundID;
		int pauseOn = (pause ? 1 : 0) ;

		if (SdSoundSystem_SoundCtrl_IsExist(ID) != 0 ) {
			SdSoundSystem_SoundCtrl_SetPause(ID, pauseOn, 0);
			return true;
		}

		return false;
	}

	//鳴らしているBGMのポーズ・ポーズ解除.
	internal static bool PauseAllBGM(bool pause) {

		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}

		foreach (BGMData data in SoundManager.Instance.bgmDataList.Values) {
			int ID = data.soundID;
			int pauseOn = (pause ? 1 : 0) ;
            if (SdSoundSystem_SoundCtrl_IsExist(ID) != 0 ) {
				SdSoundSystem_SoundCtrl_SetPause(ID, pauseOn, 0);
			}
		}
		return true;
	}

	//こちらからコールするBGM系関数の制御は以下で行います.
	private bool GetBGMMute() {
		return ( BGMSettingMute || BGMTemporaryMute );
	}


	// 指定のAudioSourceに対してAudioClipをセットして再生する処理.
	private void PlayAudioClipSub2D(AudioSource source, AudioClip sound, float volume, float pitch, bool loop) {
		float minDistance = SoundManager.AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE;
		float maxDistance = SoundManager.AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE;
		PlayAudioClipSubInner(source, sound, volume, pitch, loop, false, minDistance, maxDistance);
	}

	// 指定のAudioSourceに対してAudioClipをセットして3D再生する処理.
	private void PlayAudioClipSub3D(AudioSource source, AudioClip sound, float volume, float pitch, bool loop, float minDistance, float maxDistance) {
		PlayAudioClipSubInner(source, sound, volume, pitch, loop, true, minDistance, maxDistance);
	}

	// 指定のAudioSourceに対してAudioClipをセットして再生する処理(内部版).
	private void PlayAudioClipSubInner(AudioSource source, AudioClip sound, float volume, float pitch, bool loop, bool audio3d, float minDistance, float maxDistance) {
		if (source==null) {
			return;
		}

		source.Stop() ;
		source.volume = volume ;
		source.clip = sound ;
		source.loop = loop;
		source.pitch = pitch ;
		if (audio3d) {
			source.rolloffMode = AudioRolloffMode.Linear;
		}
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.dopplerLevel = 0.0f;
		try {
			source.Play() ;
		} catch (Exception e) {
			Debug.Log("SoundManager.PlayAudioClipSub : audio play fail e="+e);
			throw;
		}
	}

	//再生中リストへの登録.
	private void RegistPlayingList(string label, AudioSource source, float masterDataVolume, SEVoiceData.FadeParams fadeParams, Dictionary<string, SEVoiceData> playingList, LinkedList<SEVoiceData> droppedList, SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate) {
		Dictionary<string, SEVoiceData> list = playingList;
		if (list.ContainsKey(label)) {
			SEVoiceData oldSEData = list[label];	// 鳴り終えていない以前の同ラベルSEデータ.
			// 絶対最後まで鳴るSEで連続再生されると異常動作に突入するので回避用.
			if (   (droppedList != null)		//無視リストが指定されていて.
				&& (oldSEData.audioSource != null)
				&& (oldSEData.audioSource.loop == true)	// ループ対象のSEは再生されてしまうから.
			) {
				droppedList.AddLast(oldSEData);
			}
			list[label] = new SEVoiceData(source, masterDataVolume, fadeParams, calcFixedVolumeDelegate);
		} else {
			list.Add(label, new SEVoiceData(source, masterDataVolume, fadeParams, calcFixedVolumeDelegate) );
		}
	}

	// 指定のAudioSourceに対してAudioClipをセットして再生する処理.
	private static bool PlayAudioClip(string label, AudioClip sound, float masterDataVolume, float fadeRate, float pitch, AudioSource[] sourceArray, Dictionary<string, SEVoiceData> playingList, LinkedList<SEVoiceData> drropedList, SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate, bool loop) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if (sound==null) {
			//リソースがないならしかたないので、ここは抑制しておく
			return false;
		}
		AudioSource source = SearchValidAudioSource(sourceArray) ;

		if (source==null) {
			return false;
		}

		SEVoiceData.FadeParams fadeParams = new SEVoiceData.FadeParams(fadeRate);
		float fixedVolume = calcFixedVolumeDelegate(masterDataVolume, fadeParams);
		SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
		SoundManager.Instance.PlayAudioClipSub2D(source, sound, fixedVolume, pitch, loop);

		SoundManager.Instance.RegistPlayingList(label, source, masterDataVolume, fadeParams, playingList, drropedList, calcFixedVolumeDelegate);

		return true;
	}

	// 指定のAudioSourceに対してAudioClipをセットして3D再生する処理.
	private static bool PlayAudioClip(GameObject targetObj, string label, AudioClip sound, float masterDataVolume, float fadeRate, float pitch, Dictionary<string, SEVoiceData> playingList, LinkedList<SEVoiceData> droppedList, SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate, bool loop, float minDistance, float maxDistance) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if (sound==null) {
			//リソースがないならしかたないので、ここは抑制しておく
			return false;
		}
		if (targetObj==null) {
			return false;
		}

		SEVoiceData.FadeParams fadeParams = new SEVoiceData.FadeParams(fadeRate);
		float fixedVolume = calcFixedVolumeDelegate(masterDataVolume, fadeParams);
		AudioSource source = targetObj.GetComponent< AudioSource >();
		//とりあえず再生し続けているときは登録しない
		//再生中がありえないパターンです
		if ((source==null) || (source.isPlaying)) {
			source = targetObj.AddComponent< AudioSource >();
			SoundManager.Instance.StartCoroutine(PlayAudioClipAndDeleteAudioSource(source, label, sound, fixedVolume, masterDataVolume, fadeParams, pitch, playingList, droppedList, calcFixedVolumeDelegate, loop, minDistance, maxDistance));
			return true;
		}
		SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
		SoundManager.Instance.PlayAudioClipSub3D(source, sound, fixedVolume, pitch, loop, minDistance, maxDistance);

		SoundManager.Instance.RegistPlayingList(label, source, masterDataVolume, fadeParams, playingList, droppedList, calcFixedVolumeDelegate);
		return true;
	}

	private static bool PlayAudioClip2(GameObject targetObj, string label, AudioClip sound, float masterDataVolume, float fadeRate, float pitch, Dictionary<string, SEVoiceData> playingList, LinkedList<SEVoiceData> drropedList, SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate, Dictionary<GameObject, ModePlayData> dataList, PlayAudioMode mode, float minDistance, float maxDistance) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if (sound==null) {
			//リソースがないならしかたないので、ここは抑制しておく
			return false;
		}
		if (targetObj==null) {
			return false;
		}

		AudioSource source = targetObj.GetComponent< AudioSource >();
		if (source==null) {
			source = targetObj.AddComponent< AudioSource >();
		}
		SEVoiceData.FadeParams fadeParams = new SEVoiceData.FadeParams(fadeRate);
		float fixedVolume = calcFixedVolumeDelegate(masterDataVolume, fadeParams);

		// モード再生リスト取得.
		Dictionary<GameObject, ModePlayData> modePlayList = dataList;
		ModePlayData modeData;
		if ( ! modePlayList.ContainsKey(targetObj) ) {
			modeData = new ModePlayData(PlayAudioMode.StopAndPlay);
			modePlayList.Add(targetObj, modeData);
		} else {
			modeData = modePlayList[targetObj];
		}

		// 再生モード別処理.
		switch(mode) {
		case PlayAudioMode.StopAndPlay:
			if ((modeData.playMode == PlayAudioMode.Ignore)&&(source.isPlaying)) {
				//無視あつかいする.
				break;
			}
			modeData.stackLabelList.Clear();
			modeData.playMode = mode;
			SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
			SoundManager.Instance.PlayAudioClipSub3D(source, sound, fixedVolume, pitch, source.loop, minDistance, maxDistance);
			break;
		case PlayAudioMode.Stack:
			if ((modeData.playMode == PlayAudioMode.Ignore)&&(source.isPlaying)) {
				break;
			}
			modeData.playMode = PlayAudioMode.Stack;
			if (source.isPlaying) {
				if (modeData.stackLabelList.Count > 0) {
					modeData.stackLabelList.Add(label);
				} else {
					modeData.stackLabelList.Add(label);
					float delay = source.clip.length - source.time;
					SoundManager.Instance.StartCoroutine(PlayAudioClipStack(targetObj, source, label, sound, fixedVolume, pitch, modePlayList, delay, minDistance, maxDistance));
				}
			} else {
				SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
				SoundManager.Instance.PlayAudioClipSub3D(source, sound, fixedVolume, pitch, source.loop, minDistance, maxDistance);
			}
			break;
		case PlayAudioMode.Ignore:
			if ((modeData.playMode == PlayAudioMode.Ignore)&&(source.isPlaying)) {
				//そのままの値を使い続ける.
			} else {
				if (!source.isPlaying) {
					modeData.playMode = PlayAudioMode.Ignore;
					SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
					SoundManager.Instance.PlayAudioClipSub3D(source, sound, fixedVolume, pitch, source.loop, minDistance, maxDistance);
				}
			}
			break;
		}
		modePlayList[targetObj] = modeData;

		// 再生中リストへ登録.
		SoundManager.Instance.RegistPlayingList(label, source, masterDataVolume, fadeParams, playingList, drropedList, calcFixedVolumeDelegate);
		return true;
	}

	// 使いまわしていないAudioSourceで再生処理用コルーチン.
	// 引数のsourceも削除される.
	static IEnumerator PlayAudioClipAndDeleteAudioSource(AudioSource source, string label, AudioClip sound, float volume, float masterDataVolume, SEVoiceData.FadeParams fadeParams, float pitch, Dictionary<string, SEVoiceData> playingList, LinkedList<SEVoiceData> drropedList, SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate, bool loop, float minDistance, float maxDistance) {
		SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
		SoundManager.Instance.PlayAudioClipSub3D(source, sound, volume, pitch, loop, minDistance, maxDistance);

		// 再生中リストへ登録.
		SoundManager.Instance.RegistPlayingList(label, source, masterDataVolume, fadeParams, playingList, drropedList, calcFixedVolumeDelegate);

		//この下の区間が再生中.
		while ((source != null)&&(source.isPlaying)) {
			yield return 0;
		}

		//音の停止を検知したらAudioSourceを破棄.
		if (source != null) {
			GameObject.Destroy(source);
		}
	}

	// VOICEモードStack用コルーチン.
	static IEnumerator PlayAudioClipStack(GameObject targetObj, AudioSource source, string label, AudioClip sound, float volume, float pitch, Dictionary<GameObject, ModePlayData> dataList, float delay, float minDistance, float maxDistance) {
		if (targetObj==null) {
			yield break;
		}
		if (source==null) {
			yield break;
		}

		yield return new WaitForSeconds(delay);

		Dictionary<GameObject, ModePlayData> voiceDataList = dataList;
		ModePlayData data = voiceDataList[targetObj];
		if (data.stackLabelList.Count > 0) {
			data.stackLabelList.RemoveAt(0);

			SoundManager.SoundLog(""+System.Reflection.MethodBase.GetCurrentMethod().Name+" label:"+label+" play!!");
			SoundManager.Instance.PlayAudioClipSub3D(source, sound, volume, pitch, source.loop, minDistance, maxDistance);

			yield return new WaitForSeconds(sound.length);

			if (data.stackLabelList.Count > 0) {
				string stackLabel = data.stackLabelList[0];
				AudioClip stackSound = VoiceDefinition.GetClip(stackLabel);
				SoundManager.Instance.StartCoroutine(PlayAudioClipStack(targetObj, source, label, stackSound, volume, pitch, dataList, 0.0f, minDistance, maxDistance));
			}
		}
	}

	// AudioClipを中止.
	private static bool StopAudioClip(string label, Dictionary<string, SEVoiceData> playingList) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
	    Dictionary<string, SEVoiceData> list = playingList;

	    if (!list.ContainsKey(label)) {
			return false;
		}

		SEVoiceData data = list[label];
		AudioSource source = data.audioSource;
		if (source==null) {
			list.Remove(label);
			return false;
		}

		source.Stop() ;
		list.Remove(label);
		return true;
	}

	 // AudioClipのポーズ.
	private static bool PauseAudioClip(string label, bool pause, Dictionary<string, SEVoiceData> playingList) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
	    Dictionary<string, SEVoiceData> list = playingList;

	    if ( ! list.ContainsKey(label)) {
			return false;
		}

		SEVoiceData data = list[label];
	    AudioSource source = data.audioSource;
		if (source==null) {
			return false;
		}

		if (pause) {
			source.Pause();
			data.pausing = true;
		}
		else {
			source.rolloffMode = AudioRolloffMode.Linear;
			source.dopplerLevel = 0.0f;
			source.Play() ;
			data.pausing = false;
		}
		list[label] = data;

		return true;
	}

	// AudioClipのシーンフェードコール.
	private static bool FadeAudioClip(string label, float startFadeVolumeRate, float endFadeVolumeRate, float duration, Dictionary<string, SEVoiceData> playingList) {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if (duration<=0) {
			return false;
		}
		if (startFadeVolumeRate == endFadeVolumeRate) {
			return false;
		}
		Dictionary<string, SEVoiceData> list = playingList;

	    if ( ! list.ContainsKey(label)) {
			return false;
		}

		SEVoiceData data = list[label];
	    AudioSource source = data.audioSource;
		if (source==null) {
			return false;
		}
		
		SEVoiceFadeCoroutineWork.StartFadeCoroutine(data, startFadeVolumeRate, endFadeVolumeRate, duration, 0.0f, OnUpdateAudioClipFadeVolume, null);

		return true;
	}

	// SEのシーンフェード.
	private static bool OnUpdateAudioClipFadeVolume(SoundManager.SEVoiceData data, float fadeVolumeRate) {
		if (data.audioSource == null) {
			return true; //破棄オブジェクトだからフェード完了.
		}
		if (!data.audioSource.isPlaying && !data.pausing) {
			return true; // AudioClip再生中でないからフェード完了.
		}
		data.fadeParams.paramUserFade = fadeVolumeRate;
		data.audioSource.volume = data.calcFixedVolumeDelegate(data.masterDataVolume, data.fadeParams);
		return false;	// 終了してはいけない.
	}

	// AudioClipのシーンフェードコール.
	private static bool OnUpdateAudioClipDoubleSpeedFadeVolume(SoundManager.SEVoiceData data, float fadeVolumeRate) {
		if (data.audioSource == null) {
			return true; //破棄オブジェクトだからフェード完了.
		}
		if (!data.audioSource.isPlaying && !data.pausing) {
			return true; // AudioClip再生中でないからフェード完了.
		}
		data.fadeParams.paramDoubleSpeedFade = fadeVolumeRate;
		data.audioSource.volume = data.calcFixedVolumeDelegate(data.masterDataVolume, data.fadeParams);
		return false;	// 終了してはいけない.
	}

	//DoubleSpeedFixlioのフェード完了イベント.
	//AudioClipを終了宣言するイベント.
	private static void OnCompleteAudioClipDoubleSpeedFadeVolume(SoundManager.SEVoiceData data) {
		if (data.audioSource == null) {
			return; //破棄オブジェクトだからスキップ.
		}
		if (!data.audioSource.isPlaying) {
			return; // AudioClip再生中でないからスキップ.
		}

		data.audioSource.Stop();
	}


	// 再生可能AudioSource取得.
	private static AudioSource SearchValidAudioSource( AudioSource[] sourceArray ) {
	    foreach ( AudioSource item in sourceArray ) {
			if ( ! item.isPlaying ) {
				return item;
			}
	    }
		//ここまできてしまった場合は鳴らしっぱなしのSEがすべて埋まっているからどうにか消さないと・・・
		float nowPlayTopTime = -1.0f;
		AudioSource foundSource = null;
		foreach ( AudioSource item in sourceArray ) {
			if (item.loop != true) {
				if (nowPlayTopTime < item.time) {
					nowPlayTopTime = item.time;
					foundSource = item;
				}
			}
	    }
	    if (foundSource != null) {
			foundSource.Stop();
		}
		return foundSource;
	}

	// FESTIVALとかでSEを鳴らそうとしたのに鳴らしていないケースで使う.
	internal static bool PlaySE(string label, AudioClip sound, float masterDataVolume, float pitch) {
		return PlaySE(label, sound, masterDataVolume, pitch, false);
	}

	// SE.
	internal static bool PlaySE(string label, AudioClip sound, float masterDataVolume, float pitch, bool loop) {
		//注意：PlaySE以外の呼び方をする際はここと同じ設定方法を使ってください.(リストが別なので、再生できちゃいます)
		Dictionary<string, SEVoiceData> list = SoundManager.Instance.sePlayingList;
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.sePlayingDroppedList;
		SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate = CalcSEFixedVolume;
		float fadeRate = 1.0f;
		return PlayAudioClip(label, sound, masterDataVolume, fadeRate, pitch, SoundManager.Instance.seSourceArray, list, droppedList, calcFixedVolumeDelegate, loop);
	}

	internal static bool PlaySE(GameObject targetObj, string label, AudioClip sound, float masterDataVolume, float pitch, bool loop, float minDistance, float maxDistance) {
		//注意：PlaySE以外の呼び方をする際はここと同じ設定方法を使ってください.(リストが別なので、再生できちゃいます)
		Dictionary<string, SEVoiceData> list = SoundManager.Instance.sePlayingList;
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.sePlayingDroppedList;
		SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate = CalcSEFixedVolume;
		float fadeRate = 1.0f;
		return PlayAudioClip(targetObj, label, sound, masterDataVolume, fadeRate, pitch, list, droppedList, calcFixedVolumeDelegate, loop, minDistance, maxDistance);
	}

	// SE停止.
	internal static bool StopSE(string label) {
		return StopAudioClip(label, SoundManager.Instance.sePlayingList);
	}

	// 鳴らしているSEを全て終了.
	internal static bool StopAllSE() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}

		Dictionary<string, SEVoiceData> list = SoundManager.Instance.sePlayingList;
		Dictionary< string, SEVoiceData >.Enumerator enumerator = list.GetEnumerator();
		while (enumerator.MoveNext()) {
			SEVoiceData seData = enumerator.Current.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Stop();
				source.clip = null;	// 再生を止めたらAudioClipのクリアを行うようにする.
			}
		}
		list.Clear();
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.sePlayingDroppedList;
		LinkedListNode<SEVoiceData> node = droppedList.First;
		while (node != null) {
			SEVoiceData seData = node.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Stop();
				source.clip = null;	// 再生を止めたらAudioClipのクリアを行うようにする.
			}
			node = node.Next;
		}
		droppedList.Clear();
		
		return true;
	}

	// 鳴らしているSEのポーズ・ポーズ解除.
	internal static bool PauseSE(string label, bool pause) {
		return PauseAudioClip(label, pause, SoundManager.Instance.sePlayingList);
	}

	internal static bool PauseAllSE() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}

		Dictionary<string, SEVoiceData> list = SoundManager.Instance.sePlayingList;
		Dictionary< string, SEVoiceData >.Enumerator enumerator = list.GetEnumerator();
		while (enumerator.MoveNext()) {
			SEVoiceData seData = enumerator.Current.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Pause();
				seData.pausing = true;
			}
		}
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.sePlayingDroppedList;
		LinkedListNode<SEVoiceData> node = droppedList.First;
		while (node != null) {
			SEVoiceData seData = node.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Pause();
				seData.pausing = true;
			}
			node = node.Next;
		}
		return true;
	}

	// iOSの強制ポーズ解除用.
	internal static bool PauseCancelAllSE() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}

		// 再生中リスト.
		Dictionary<string, SEVoiceData> list = SoundManager.Instance.sePlayingList;
		Dictionary< string, SEVoiceData >.Enumerator enumerator = list.GetEnumerator();
		while (enumerator.MoveNext()) {
			SEVoiceData seData = enumerator.Current.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(false == source.isPlaying)) {
				source.Play();
				seData.pausing = false;
			}
		}
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.sePlayingDroppedList;
		LinkedListNode<SEVoiceData> node = droppedList.First;
		while (node != null) {
			SEVoiceData seData = node.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(false == source.isPlaying)) {
				source.Play();
				seData.pausing = false;
			}
			node = node.Next;
		}
		return true;
	}

	internal static bool FadeSE(string label, float startFadeVolumeRate, float endFadeVolumeRate, float duration) {
		return FadeAudioClip(label, startFadeVolumeRate, endFadeVolumeRate, duration, SoundManager.Instance.sePlayingList);
	}

	// SEの倍速時のみ発動するフェードの開始.
	private void FadeSEDoubleSpeedStopFade(SoundManager.SEVoiceData data) {
		if (data.doubleSpeedFadeWorking) {
			return; //すでに動いてるなら何もしない.
		}
		data.doubleSpeedFadeWorking = true;
		SEVoiceFadeCoroutineWork.StartFadeCoroutine(data, 1.0f, 0.0f, SoundManager.SE_DOUBLESPEED_STOPFADE_FADESEC , 0.0f, OnUpdateAudioClipDoubleSpeedFadeVolume, OnCompleteAudioClipDoubleSpeedFadeVolume);
	}

	// SEが再生中か.
	internal static bool IsExistSE(string label) {
		if (SoundManager.Instance.sePlayingList.ContainsKey(label)) {
			return true;
		}
		return false;
	}

	//こちらからコールするSE系関数の制御は以下で行います.
	private bool GetSEMute() {
		return ( SESettingMute || SETemporaryMute );
	}

	// SEVolume計算.
	private static float CalcSEFixedVolume(float masterDataVolume, SEVoiceData.FadeParams fadeParams) {
		if (SoundManager.Instance.GetSEMute()) {
			return 0.0f;
		}
		return masterDataVolume*SESettingVolume*SETemporaryVolume*fadeParams.GetFixedRate();
	}

	// 再生中ＳＥボリューム更新.
	internal static bool UpdatePlayingSEVolume() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}

		// NGUI再生用AudioSource.
		SEVoiceData.FadeParams fadeParams = new SEVoiceData.FadeParams(1.0f);
		SoundManager.Instance.nguiSource.volume = CalcSEFixedVolume(1.0f, fadeParams);

		// 再生中リスト.
		foreach (KeyValuePair<string, SEVoiceData> pair in SoundManager.Instance.sePlayingList) {
			if (pair.Value.audioSource != null) {
				pair.Value.audioSource.volume = CalcSEFixedVolume(pair.Value.masterDataVolume, pair.Value.fadeParams);
			}
		}
		foreach (SEVoiceData data in SoundManager.Instance.sePlayingDroppedList) {
			if (data.audioSource != null) {
				data.audioSource.volume = CalcSEFixedVolume(data.masterDataVolume, data.fadeParams);
			}
		}

		return true;
	}

	// VOICE.
	internal static bool PlayVoice(string label, AudioClip voice, float masterDataVolume) {
		//注意：PlaySE以外の呼び方をする際はここと同じ設定方法を使ってください.(リストが別なので、再生できちゃいます)
		Dictionary<string, SEVoiceData> list = SoundManager.Instance.voicePlayingList;
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.voicePlayingDroppedList;
		SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate = CalcVoiceFixedVolume;
		float fadeRate = 1.0f;
		float pitch = 1.0f;
	    return PlayAudioClip(label, voice, masterDataVolume, fadeRate, pitch, SoundManager.Instance.voiceSourceArray, list, droppedList, calcFixedVolumeDelegate, false);
	}

	// 3Dサウンド用.
	internal static bool PlayVoice(GameObject targetObj, string label, AudioClip voice, float masterDataVolume, PlayAudioMode mode, float minDistance, float maxDistance) {
		//注意：PlaySE以外の呼び方をする際はここと同じ設定方法を使ってください.(リストが別なので、再生できちゃいます)
		Dictionary<string, SEVoiceData> list = SoundManager.Instance.voicePlayingList;
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.voicePlayingDroppedList;
		SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate = CalcVoiceFixedVolume;
		float fadeRate = 1.0f;
		float pitch = 1.0f;
		return PlayAudioClip2(targetObj, label, voice, masterDataVolume, fadeRate, pitch, list, droppedList, calcFixedVolumeDelegate, SoundManager.Instance.voiceModePlayingList, mode, minDistance, maxDistance);
	}

	// Voice停止.
	internal static bool StopVoice(string label) {
		return StopAudioClip(label, SoundManager.Instance.voicePlayingList);
	}

	// 鳴らしているVoiceを全て終了.
	internal static bool StopAllVoice() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}

		Dictionary<string, SEVoiceData> list = SoundManager.Instance.voicePlayingList;
		Dictionary< string, SEVoiceData >.Enumerator enumerator = list.GetEnumerator();
		while (enumerator.MoveNext()) {
			SEVoiceData seData = enumerator.Current.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Stop();
			}
		}
		list.Clear();
		LinkedList<SEVoiceData> droppedList = SoundManager.Instance.voicePlayingDroppedList;
		LinkedListNode<SEVoiceData> node = droppedList.First;
		while (node != null) {
			SEVoiceData seData = node.Value;
			AudioSource source = seData.audioSource;
			if ((source != null)&&(true == source.isPlaying)) {
				source.Stop();
			}
			node = node.Next;
		}
		droppedList.Clear();
		SoundManager.Instance.voiceModePlayingList.Clear();
	
		return true;
	}

	// 鳴らしているVoiceのポーズ・ポーズ解除.
	internal static bool PauseVoice(string label, bool pause) {
		return PauseAudioClip(label, pause, SoundManager.Instance.voicePlayingList);
	}

	// 現在ラベルのVOICEが鳴ったステートか判断する(Mode再生中も含む).
	internal static bool IsExistVoice(string label) {
		//再生用リストにあるかを確認.
		if (SoundManager.Instance.voicePlayingList.ContainsKey(label)) {
			return true;
		}
		//モード再生リストにあるかを確認.
		foreach (KeyValuePair<GameObject, ModePlayData> pair in SoundManager.Instance.voiceModePlayingList) {
			ModePlayData data = pair.Value;
			foreach (string str in data.stackLabelList) {
				if (str == label) {
					return true;
				}
			}
		}
		return false;
	}

	//こちらからコールするVoice系関数の制御は以下で行います.
	private bool GetVoiceMute() {
		return ( VoiceSettingMute || VoiceTemporaryMute );
	}

	// VoiceVolume計算.
	private static float CalcVoiceFixedVolume(float masterDataVolume, SEVoiceData.FadeParams fadeParams) {
		if (SoundManager.Instance.GetVoiceMute()) {
			return 0.0f;
		}
		return masterDataVolume*VoiceSettingVolume*VoiceTemporaryVolume*fadeParams.GetFixedRate();
	}

	// 再生中ＶＯＩＣＥボリューム更新.
	internal static bool UpdatePlayingVoiceVolume() {
		if ( ! SoundManager.IsExistInstance) {
			return false;
		}
		if ( ! SoundManager.Instance.isSoundDriverInitialized) {
			return false;
		}

		// 再生中リスト.
		foreach (KeyValuePair<string, SEVoiceData> pair in SoundManager.Instance.voicePlayingList) {
			if (pair.Value.audioSource != null) {
				pair.Value.audioSource.volume = CalcVoiceFixedVolume(pair.Value.masterDataVolume, pair.Value.fadeParams);
			}
		}
		foreach (SEVoiceData data in SoundManager.Instance.voicePlayingDroppedList) {
			if (data.audioSource != null) {
				data.audioSource.volume = CalcVoiceFixedVolume(data.masterDataVolume, data.fadeParams);
			}
		}
		return true;
	}

	// SEミュート処理.
	internal static void AllDisableSE() {
		StopAllSE();
	}
	internal static bool IsAllDisableSE() {
		return SoundManager.Instance.settingSeMute;
	}

	// VOICEミュート処理.
	internal static void AllDisableVoice() {
		StopAllVoice();
	}
	internal static bool IsAllDisableVoice() {
		return SoundManager.Instance.settingVoiceMute;
	}

	// BGM用データ.
	private class BGMData {
		internal System.IntPtr scdBin;		// IntPtr型にしておく.
		internal int bankID;
		internal int soundID;
		internal float masterDataVolume;
		internal Action onCompleteStopFadeout;

		internal BGMData(System.IntPtr bin, int bank, int sound, float masterDataVol) {
			this.scdBin = bin;
			this.bankID = bank;
			this.soundID = sound;
			this.masterDataVolume = masterDataVol;
			this.onCompleteStopFadeout = null;
		}
		internal void FreeMemory() {
			if (this.bankID != 0 && SdSoundSystem_BankCtrl_IsExist(this.bankID) != 0) {
				SdSoundSystem_RemoveData(this.bankID);
			}
			if (System.IntPtr.Zero != this.scdBin) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(this.scdBin);
				this.scdBin = System.IntPtr.Zero;
			}
		}
	}

	// SE・VOICE再生用データ.
	private class SEVoiceData {
		internal AudioSource audioSource;				// を格納.
		internal float masterDataVolume;									// 元ボリューム.
		internal FadeParams fadeParams;					// フェード情報.
		internal SEVoiceFixedVolumeDelegate calcFixedVolumeDelegate;		// ボリューム計算専用関数.
		internal bool pausing;										// ポーズ中か.
		internal bool doubleSpeedFadeWorking;						// 倍速フェードアウト処理中.

		internal struct FadeParams {
			// SEVoiceのパラメーターは何が増えるかはプロジェクトごとに変わるので、場当たり的に増やしてください.
			internal float paramUserFade;
			internal float paramDoubleSpeedFade;
			internal FadeParams(float userFadeRate) {
				this.paramUserFade = userFadeRate;
				this.paramDoubleSpeedFade = 1.0f;
			}
			internal float GetFixedRate() {
				return this.paramUserFade * this.paramDoubleSpeedFade;
			}
		}

		internal SEVoiceData(AudioSource source, float masterDataVol, FadeParams fadeParameters, SEVoiceFixedVolumeDelegate delegateGetVolume) {
			this.audioSource = source;
			this.masterDataVolume = masterDataVol;
			this.fadeParams = fadeParameters;
			this.calcFixedVolumeDelegate = delegateGetVolume;
			this.pausing = false;
			this.doubleSpeedFadeWorking = false;
		}
	}

	// VOICEモード再生用データ.
	private struct ModePlayData {
		internal PlayAudioMode playMode;			// 再生モード.
		internal List<string> stackLabelList;		// 再生待ちラベルリスト.

		internal ModePlayData(PlayAudioMode mode) {
			this.playMode = mode;
			this.stackLabelList = new List<string>();
			this.stackLabelList.Clear();
		}
	}

	/// <summary>
	/// 成果音再生モード定義.
	/// </summary>
	internal enum PlayAudioMode {
		StopAndPlay = 0,
		Stack       = 1,
		Ignore      = 2,
	}

	private delegate float SEVoiceFixedVolumeDelegate(float masterDataVolume, SEVoiceData.FadeParams fadeParams);

	// フェードコルーチン制御用クラス.(Archive,SoundManagerでのみ使用可能、Internalレベルの結構汎用的な処理なので、実際に使われる場面は限られると思います)
	private class FadeCoroutineWork< _T > {
		internal delegate bool FadeUpdateDelegate(_T data, float fadeVolumeRate);
		internal delegate void FadeCompleteDelegate(_T data);
		internal static void StartFadeCoroutine(_T data,float startFadeVolumeRate,float endFadeVolumeRate,float duration,float delay, FadeUpdateDelegate onFadeUpdate, FadeCompleteDelegate onFadeComplete) {
			SoundManager.Instance.StartCoroutine(UpdateFadeCoroutine(data, startFadeVolumeRate, endFadeVolumeRate, duration, delay, onFadeUpdate, onFadeComplete));
		}
		// 回転部.
		private static IEnumerator UpdateFadeCoroutine(_T data, float startFadeVolumeRate, float endFadeVolumeRate, float duration, float delay, FadeUpdateDelegate onFadeUpdate, FadeCompleteDelegate onFadeComplete) {
			int delayFrame = (int)System.Math.Ceiling(delay / (1.0f / 30.0f));
			while (delayFrame > 0) {
				if (onFadeUpdate(data, startFadeVolumeRate)) {
					break;
				}
				yield return 0;
				delayFrame--;
			}
			int fadeFrame = (int)System.Math.Ceiling(duration / (1.0f / 30.0f));
			float diffFadeRate = endFadeVolumeRate - startFadeVolumeRate;
			float deltaFadeRate = diffFadeRate / fadeFrame;
			float currentFadeRate = startFadeVolumeRate;
			float minFadeVolumeRate = Mathf.Min(startFadeVolumeRate, endFadeVolumeRate);
			float maxFadeVolumeRate = Mathf.Max(startFadeVolumeRate, endFadeVolumeRate);
			while (fadeFrame > 0) {
				currentFadeRate += deltaFadeRate;
				currentFadeRate = Mathf.Clamp(currentFadeRate, minFadeVolumeRate, maxFadeVolumeRate);
				if (onFadeUpdate(data, currentFadeRate)) {
					break;
				}
				yield return 0;
				fadeFrame--;
			}
			if (onFadeComplete != null) {
				onFadeComplete(data);
			}
		}
	}
	private class BGMFadeCoroutineWork : SoundManager.FadeCoroutineWork<SoundManager.BGMData> {
	}
	private class SEVoiceFadeCoroutineWork : SoundManager.FadeCoroutineWork<SoundManager.SEVoiceData> {
	}
}
