/*
 * A singleton that runs the in-battle mission tutorial. It tracks the current mission and wave,
 * decides which buttons show grayed out, plays navigation sequences configured in the inspector,
 * and pages through tutorial pictures for each wave. StartNavi checks a NaviData entry against the
 * current mission, wave, enable flags and its one-time use, may pause the battle, and then shows
 * the entry's first detail. After that, Update watches NavigationManager.menuContent: while a
 * bubble is open it waits for the required tap and hides the bubble, and once the bubble is closed
 * it tears down the detail and either starts the next one or ends the sequence. Tap prompts are
 * placed under the tutorial root, and one target button can be moved there until the detail ends.
 * Callers set isEnable, commonUIContent and missionUIContent from outside.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッションチュートリアル管理クラス
/// </summary>
sealed class MissionTutorialManager : MonoBehaviour
{
	public enum MissionType
	{
		None = -1,
		Mission1 = 0,
		Mission2,
	}

	public enum WaveType
	{
		None = -1,
		Wave1 = 0,
		Wave2,
		Wave3,
	}

    //==========================================================================================
    // アビリティシート用
    private static readonly NavigationID[] NaviId = new NavigationID[] 
    { 
        NavigationID.Battle_Npc_L, 
        NavigationID.Battle_Npc_R, 
        NavigationID.Battle_Moogle_L, 
        NavigationID.Battle_Moogle_R 
    };

    public enum NaviWindowType
    {
        Kurasame_L = 0,
        Kurasame_R = 1,
        Moogle_L   = 2,
        Moogle_R   = 3,
        Max,
    }

    //==========================================================================================
    public enum TapItType
    {
        None = 0,
        TouchEnemy,			// 敵選択
        AboutHp,			// HPについて
        CameraControl,		// カメラ操作
        BreakSight,			// 見切り
        DropItem,			// 破壊可能箇所
        Ability,			// アビリティ
        ConcentrationChange,// 集中切り替え
        AutoAttack,			// オート攻撃
        LimitBreak,			// リミットブレイク
    }

    //==========================================================================================

    public enum NaviType
    {
        None = -1,
        BattleBase = 0,		// バトル説明
        BreakSight,			// 見切り
        AbilityUse,			// ラウンド攻撃 開始→ 
        AbilityUseAfter,	// ラウンド攻撃 終了→攻撃
        Boss,				// 攻撃対象 アジエン　攻撃対象 ボス

        ConcentrationChange,// 集中切り替え

        EnemyDead,			// エネミー撃破
        Reinforcement,		// エネミー増援
        LimitBreak,			// リミットブレイク
        WinMessage1,		// 戦闘勝利時のナビ1
        WinMessage2,		// 戦闘勝利時のナビ2
        WinMessage3,		// 戦闘勝利時のナビ3

        Max,
    }

    //==========================================================================================
    [System.Serializable]
    public class NaviDetailData
    {
        public NaviWindowType windowType = NaviWindowType.Kurasame_L;
        public NavigationMenu.Voice voice = NavigationMenu.Voice.CLOSE;
        public string content = string.Empty;
        public string textKey = string.Empty;

        public TapItType tapItType = TapItType.None;
        /// <summary>
        /// When the required tap is seen, the battle pause and the mask are released right away,
        /// before the sequence ends.
        /// </summary>
        public bool isTapAfterPauseRelease = false;
        /// <summary>
        /// When false, the prompts and the raised button stay in place into later details, until a
        /// detail with this flag set ends.
        /// </summary>
        public bool isTapItEnd = true;
    }

    [System.Serializable]
    public class NaviData
    {
        public NaviDetailData[] detailDataArray;
        /// <summary>
        /// Not serialized, so it starts false on each load; once StartNavi sets it, that entry
        /// never runs again in this instance.
        /// </summary>
        [System.NonSerialized]
        public bool isUsed = false;

        public string content = string.Empty;
        public bool isEnable = true;

        public NaviType naviType = NaviType.None;
		public MissionType missionType = MissionType.None;
        public WaveType waveType = WaveType.None;
        /// <summary>
        /// When set, the battle is paused and the tutorial mask shown from StartNavi until EndNavi.
        /// </summary>
        public bool isBattlePause = true;
    }

	[SerializeField]
    internal NaviData[] naviDataArray;


	//==========================================================================================
	[System.Serializable]
	public class TutorialPictureData
	{
		/// <summary>
		/// Shown in order, one per OK tap, for the entry whose waveType matches the current wave;
		/// missionType is not checked.
		/// </summary>
		public MissionTutorialPicture.PictureType[] pictureTypeArray;
		public string content = string.Empty;
		public WaveType waveType = WaveType.None;
	}

	[SerializeField]
	internal TutorialPictureData[] tutorialPictureDataArray;





    //==========================================================================================
	public static MissionTutorialManager instance { get; private set; }
    /// <summary>
    /// The master switch; Awake sets it to false and it is set from outside. While false, no
    /// navigation, button gray-out or pictures apply.
    /// </summary>
    internal bool isEnable { get; set; }
	internal bool isEndSetup;
	/// <summary>
	/// Cleared by Setup when the mission's status is missing or cleared, which blocks every
	/// StartNavi.
	/// </summary>
	private bool isEnableNavigation = false;

    internal MissionType currentMissionType { get; private set; }
    internal WaveType currentWaveType { get; private set; }
	internal bool isLimitBreakButtonGrayOut { get; private set; }
	internal bool isAbilitySlotButtonGrayOut { get; private set; }

	private NaviType currentNaviType = NaviType.None;
	/// <summary>
	/// Position within the current NaviData's detailDataArray; StartNavi resets it to 0.
	/// </summary>
	private int naviDetailIndex;
	private float naviElapsedTime;
	private bool isNavigation;

	private List<GameObject> tapItObjList = new List<GameObject>();
    /// <summary>
    /// Only one button can be raised at a time; beforeMaskUpParentObj keeps its old parent so it
    /// can be restored.
    /// </summary>
    private GameObject maskUpTapObj;
    private GameObject beforeMaskUpParentObj;

    [SerializeField]
    internal GameObject tutorialPicturePrefab;
    private MissionTutorialPicture tutorialPicture;

	private bool isShowTutorialPicture;
	private int tutorialPictureIndex;

	internal CommonUIAdditionalContent commonUIContent;
	internal MissionUIAdditionalContent missionUIContent;

    private readonly int TutorialNavigationNpcId = 32;

	/////////////////////////////////////////////////////////////////////
	private void Awake()
	{
		// Only the first instance is kept; any later one destroys its own GameObject immediately.
		if (instance == null)
		{
			instance = this;
            isEnable = false;
			isNavigation = false;
            // isEnable is false at this point, so SetCurrentWave leaves the gray-out flags
            // unchanged.
            SetCurrentMission(MissionType.None);
            SetCurrentWave(WaveType.None);
			isLimitBreakButtonGrayOut = false;
			isAbilitySlotButtonGrayOut = false;
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void Start()
	{
	}

	/////////////////////////////////////////////////////////////////////
	private void Update()
	{
		if (!isEndSetup)
		{
		}

		if (isShowTutorialPicture)
		{
			bool isTap = false;
			if (tutorialPicture != null)
			{
				isTap = tutorialPicture.IsTapOKButton();
			}

			if (isTap)
			{
				TutorialPictureData pictureData = GetTutorialPictureData();
				// Example with three pictures: OK taps at index 0 and 1 advance, and the tap at
				// index 2 (3 <= 3) ends the sequence. Paging happens only through
				// tutorialPicture's OK button.
				if (pictureData.pictureTypeArray.Length <= tutorialPictureIndex + 1)
				{
					EndWaveTutorialPicture();
				}
				else
				{
					tutorialPictureIndex++;
					StartTutorialPicture(tutorialPictureIndex);
				}
			}
		}

		if (isNavigation)
		{
			naviElapsedTime += Time.deltaTime;

			NaviData naviData = GetNaviData(currentNaviType);
			// A null menuContent means the current bubble has closed, so the detail is over.
			if (NavigationManager.instance.menuContent == null)
			{
				if (naviDetailIndex >= 0)
				{
					EndNaviDetail(naviData.detailDataArray[naviDetailIndex]);
				}

				// Example with two details: closing detail 0 shows detail 1, and closing detail 1
				// ends the sequence (2 <= 2).
				if (naviData.detailDataArray.Length <= naviDetailIndex + 1)
				{
					// isNavigation is cleared before EndNavi, which still reads currentNaviType to
					// undo the pause.
					isNavigation = false;
					EndNavi();
				}
				else
				{
					naviDetailIndex++;
					StartNaviDetail(naviData.detailDataArray[naviDetailIndex]);
				}
			}
			else
			{
				// While the bubble is open, UpdateNaviDetail checks each frame for the tap that
				// closes it.
				UpdateNaviDetail(naviData.detailDataArray[naviDetailIndex]);
			}
		}
	}

	/////////////////////////////////////////////////////////////////////
	internal void Setup()
	{
        isEndSetup = false;

        // Every Setup restarts at Mission1 Wave1 and applies that wave's gray-out if isEnable is
        // already true.
        SetCurrentMission(MissionType.Mission1);
		SetCurrentWave(WaveType.Wave1);

		if (isEnable)
		{
			AttackButtonGroup attackButtonGroup = commonUIContent.attackButtonTapObj;
			attackButtonGroup.TutorialConcentrationButtonHide();
		}

        isEnableNavigation = true;
        // Navigation defaults to on. With start data present, it stays on only when the mission's
        // status exists and is not cleared.
        if (MissionController.Instance.missionStartRecieveData != null)
        {
            MissionStatusData mission = GameManager.MissionStatuses.GetListItemAtType(MissionController.Instance.missionStartRecieveData.missionId);
            if (mission != null && !mission.IsCleared)
            {
                isEnableNavigation = true;
            }
            else
            {
                isEnableNavigation = false;
            }
        }
		
        HideTutorialPicture();
	}

	/////////////////////////////////////////////////////////////////////
	internal IEnumerator LoadTutorialPicture()
	{
		if (isEnable)
		{
			if (tutorialPicturePrefab != null)
			{
				// Instantiated under the parent of the screen fade object. The caller must run the
				// coroutine until the atlas reports loaded, or tutorialPicture stays null and no
				// picture is shown.
				GameObject panelObject = Utility.Instantiate(commonUIContent.screenFadeInOut.transform.parent.gameObject, tutorialPicturePrefab);
				tutorialPicture = panelObject.GetComponent<MissionTutorialPicture>();

				while (!tutorialPicture.IsEndLoadAtlas())
				{
					yield return null;
				}
			}
		}

		yield return true;
	}

	/////////////////////////////////////////////////////////////////////
	/// <summary>
	/// ナビゲーションデータを取得.
	/// </summary>
	/// <param name="naviType"></param>
	/// <returns></returns>
	private NaviData GetNaviData(NaviType naviType)
	{
		NaviData returnData = null;
		// The last matching entry wins, so a later duplicate overrides an earlier one; returns
		// null when nothing matches.
		foreach (NaviData naviData in naviDataArray)
		{
			if (naviData.naviType == naviType)
			{
				returnData = naviData;
			}
		}

		return returnData;
	}


	///////////////////////////////////////////////////////
	private void SetCurrentMission(MissionType setMission)
	{
		currentMissionType = setMission;
	}

	///////////////////////////////////////////////////////
	private void SetCurrentWave(WaveType setWave)
	{
		currentWaveType = setWave;

		//==============================================
		// 各種ボタン
		if (isEnable)
		{
			// Mission1: Wave1 grays out both buttons, Wave2 only limit break, and Wave3 only limit
			// break while showing the concentration button. Other missions gray out nothing, and
			// Mission1 with an unlisted wave keeps the previous flags.
			if (currentMissionType == MissionType.Mission1)
			{
				switch (currentWaveType)
				{
					case WaveType.Wave1:
						isLimitBreakButtonGrayOut = true;
						isAbilitySlotButtonGrayOut = true;
						break;

					case WaveType.Wave2:
						isLimitBreakButtonGrayOut = true;
						isAbilitySlotButtonGrayOut = false;
						break;

					case WaveType.Wave3:
						isLimitBreakButtonGrayOut = true;
						isAbilitySlotButtonGrayOut = false;

						AttackButtonGroup attackButtonGroup = commonUIContent.attackButtonTapObj;
						attackButtonGroup.TutorialConcentrationButtonShow();
						break;
				}
			}
			else
			{
				isLimitBreakButtonGrayOut = false;
				isAbilitySlotButtonGrayOut = false;
			}
		}
	}

	/////////////////////////////////////////////////////////////////////
	internal void NextWave()
	{
		// Enum arithmetic: from Wave3 this gives the unnamed value 3, which matches no gray-out
		// case and no entry unless one is configured with that value.
		SetCurrentWave(currentWaveType + 1);
	}

	/////////////////////////////////////////////////////////////////////
	internal bool IsNavigation()
	{
		return isNavigation;
	}

	/////////////////////////////////////////////////////////////////////
	internal bool IsNavigationStartEnable()
	{
		// A start is allowed only when no sequence is running, no navigation menu is open and the
		// battle is not paused.
		bool boReturn = true;
		if (isNavigation)
		{
			boReturn = false;
		}
		if (NavigationManager.instance.menuContent != null)
		{
			boReturn = false;
		}
		if (MissionController.Instance.isPause)
		{
			boReturn = false;
		}

		return boReturn;
	}

	/////////////////////////////////////////////////////////////////////
	internal bool IsNaviTypeEnd(NaviType naviType)
	{
		// Requires an entry configured for naviType; with none, naviData is null and this access
		// throws.
		NaviData naviData = GetNaviData(naviType);
		return naviData.isUsed;
	}

	/////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 勝利時のナビ開始
	/// </summary>
	internal void StartWinMessageNavi()
	{
		// Once one of these starts, isNavigation is true and the later calls are rejected, so each
		// call starts at most the first entry that passes every check.
		StartNavi(NaviType.WinMessage1);
		StartNavi(NaviType.WinMessage2);
		StartNavi(NaviType.WinMessage3);
	}

	/////////////////////////////////////////////////////////////////////
	internal void StartNavi(NaviType naviType)
	{
		// Checks run in order, and any failure returns without changing state or marking the entry
		// used.
		if (!isEnable || !isEnableNavigation)
		{
			return;
		}

		if (!IsNavigationStartEnable())
		{
			return;
		}

		NaviData naviData = GetNaviData(naviType);
		if (naviData == null)
		{
			return;
		}

		if (!naviData.isEnable)
		{
			return;
		}

		if (naviData.detailDataArray == null || naviData.detailDataArray.Length <= 0)
		{
			return;
		}

		if (naviData.isUsed)
		{
			return;
		}

		if (naviData.missionType != currentMissionType)
		{
			return;
		}

		if (naviData.waveType != currentWaveType)
		{
			return;
		}

		currentNaviType = naviType;
		naviElapsedTime = 0f;
		naviDetailIndex = 0;
		isNavigation = true;

		// These buttons are un-grayed before the bubble appears so the player can tap the button
		// the sequence asks for.
		if (naviType == NaviType.AbilityUse || naviType == NaviType.ConcentrationChange)
		{
			isAbilitySlotButtonGrayOut = false;
		}
		
		if (naviType == NaviType.LimitBreak)
		{
			isLimitBreakButtonGrayOut = false;
		}
	
		if (naviType == NaviType.ConcentrationChange)
		{
			AttackButtonGroup attackButtonGroup = commonUIContent.attackButtonTapObj;
            attackButtonGroup.TutorialConcentrationButtonShow();

            // 集中切り替えボタンチュートリアだけマス目をあける。
            StartChangeTapObjMaskUp(commonUIContent.attackButtonTapObj.gameObject);
		}
        

		// The pause happens before the first detail starts, so StartNaviText takes its paused
		// branch.
		if (naviData.isBattlePause)
		{
			MissionController.Instance.Pause(true);
			if (commonUIContent != null)
			{
				commonUIContent.ShowTutorialMask(true);
			}
		}

		StartNaviDetail(naviData.detailDataArray[naviDetailIndex]);

		// Marked only after a successful start, which makes each NaviType a single run per
		// instance.
		naviData.isUsed = true;
	}

	/////////////////////////////////////////////////////////////////////
	internal void EndNavi()
	{
		NaviData naviData = GetNaviData(currentNaviType);
		// Needs currentNaviType to still be set. If a detail already released the pause,
		// Pause(false) and the mask hiding run again here.
		if (naviData.isBattlePause)
		{
			MissionController.Instance.Pause(false);
			if (commonUIContent != null)
			{
				commonUIContent.ShowTutorialMask(false);
			}
		}

		currentNaviType = NaviType.None;
	}

	/////////////////////////////////////////////////////////////////////
	private void StartNaviDetail(NaviDetailData data)
	{
		if (data != null)
		{
			// windowType selects the navigation window through NaviId, and tapItType selects which
			// prompts are built.
			StartNaviText(data.textKey, NaviId[(int)data.windowType], data.voice);
			StartNaviTapIt(data.tapItType);
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void UpdateNaviDetail(NaviDetailData data)
	{
		if (data != null)
		{
			if (IsEndNaviTapIt(data.tapItType))
			{
				// Releasing the pause here means later details of the same sequence start
				// unpaused, so StartNaviText takes its other branch.
				if (data.isTapAfterPauseRelease)
				{
					MissionController.Instance.Pause(false);
					if (commonUIContent != null)
					{
						commonUIContent.ShowTutorialMask(false);
					}
				}

				// Closing the bubble is what lets Update see menuContent as null and move on to
				// the next detail.
				NavigationManager.instance.HideMenuCotent();
			}
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void EndNaviDetail(NaviDetailData data)
	{
		if (data != null)
		{
			if (data.isTapItEnd)
			{
				EndNaviTapIt();
			}
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void StartNaviText(string textKey, NavigationID naviId, NavigationMenu.Voice voice)
	{
		int npcId = GlobalDefinition.INVALID_ID;
		// Only the two Npc windows get TutorialNavigationNpcId; the other windows pass INVALID_ID.
		if ((naviId == NavigationID.Battle_Npc_L) || (naviId == NavigationID.Battle_Npc_R))
		{
			npcId = TutorialNavigationNpcId;
		}

		// The two calls are identical except for the last argument, which is chosen by whether the
		// battle is paused.
		if (MissionController.Instance.isPause)
		{
			NavigationManager.StartNavi(naviId, null, new Dictionary<string, object>{
                { "text", MenuUtility.GetText(textKey) },
                { "vc", voice },
                { "npcId", npcId },
				{ "autoHide", 0 }
			}, false);
		}
		else
		{
			NavigationManager.StartNavi(naviId, null, new Dictionary<string, object>{
                { "text", MenuUtility.GetText(textKey) },
                { "vc", voice },
                { "npcId", npcId },
				{ "autoHide", 0 }
			}, true);
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void StartNaviTapIt(TapItType type)
	{
		// If either content is missing, no prompt is built and the mask flag is not reset.
		if (commonUIContent == null || missionUIContent == null)
		{
			return;
		}

		// Clears the previous tap so a tap from an earlier detail cannot end this one at once.
		commonUIContent.tutorialMask.isTutorialTap = false;

		GameObject tutorialRootObject = commonUIContent.GetTutorialRootObject();

		switch (type)
		{
			case TapItType.TouchEnemy:
				AbilityTargetSight abilityTargetSight = AbilityManager.Instance.theSight;
				if (abilityTargetSight != null)
				{
					tapItObjList.Add(abilityTargetSight.ShowTapIt(tutorialRootObject));
				}
				break;

			case TapItType.AboutHp:
				// The finger is placed at the target's world position, then nudged by a local
				// offset (here 20 right, 50 down).
				GameObject tapObject = MenuUtility.FingerCreate(tutorialRootObject, 0, 0);
				tapObject.transform.position = commonUIContent.playerStatusTapObj.transform.position;
				tapObject.transform.localPosition += new Vector3(20, -50, 0);

				tapItObjList.Add(tapObject);
				StartChangeTapObjMaskUp(commonUIContent.playerStatusTapObj);

				break;

			case TapItType.CameraControl:
				{
					GameObject obj = MenuUtility.SwipeDirectionMoveCreate(tutorialRootObject, 0, 0);
					tapItObjList.Add(obj);
				}
				break;

			case TapItType.BreakSight:
				if (BreakingSightManager.Instance != null)
				{
					GameObject breakSightSight = BreakingSightManager.Instance.ShowTapIt(tutorialRootObject);
					if (breakSightSight != null)
					{
						tapItObjList.Add(breakSightSight);
					}
				}
				break;

			case TapItType.DropItem:
				GameObject dropItemTapObject = MenuUtility.FingerCreate(tutorialRootObject, 0, 0);
				dropItemTapObject.transform.position = missionUIContent.dropItemObj.transform.position;
				dropItemTapObject.transform.localPosition += new Vector3(-120, -30, 0);

				tapItObjList.Add(dropItemTapObject);
				StartChangeTapObjMaskUp(missionUIContent.dropItemObj);
				break;

			case TapItType.Ability:
				// Clears every slot's flag so only taps made after this prompt count in
				// IsEndNaviTapIt.
				for (int i = 0; i < AbilityManager.Instance.abilitySlotButtons.Length; i++)
				{
					if (AbilityManager.Instance.abilitySlotButtons[i] != null)
					{
						AbilityManager.Instance.abilitySlotButtons[i].isTutorialTap = false;
					}
				}

				GameObject abilityTapObject = MenuUtility.FingerTapForBattleCreate(tutorialRootObject, 0, 0);
                abilityTapObject.transform.position = AbilityManager.Instance.abilitySlotButtonRoot.transform.position;
                abilityTapObject.transform.localPosition += new Vector3(-50, 0, 0);
                
				tapItObjList.Add(abilityTapObject);
				StartChangeTapObjMaskUp(AbilityManager.Instance.abilitySlotButtonRoot);
				break;

			case TapItType.ConcentrationChange:
				commonUIContent.attackButtonTapObj.isTutorialTap = false;

				GameObject concentrationChangeTapObject = MenuUtility.FingerTapForBattleCreate(tutorialRootObject, 0, 0);
				concentrationChangeTapObject.transform.position = commonUIContent.attackButtonTapObj.transform.position;
				concentrationChangeTapObject.transform.localPosition += new Vector3(-120, 0, 0);

				tapItObjList.Add(concentrationChangeTapObject);
				StartChangeTapObjMaskUp(commonUIContent.attackButtonTapObj.gameObject);
				break;

			case TapItType.AutoAttack:
				GameObject autoAttackTapObject = MenuUtility.FingerCreate(tutorialRootObject, 0, 0);
				autoAttackTapObject.transform.position = commonUIContent.attackButtonTapObj.transform.position;
				autoAttackTapObject.transform.localPosition += new Vector3(-120, 0, 0);

				tapItObjList.Add(autoAttackTapObject);
				break;

			case TapItType.LimitBreak:
				commonUIContent.limitBreakButtonTapObj.isTutorialTap = false;

				GameObject limitBreakTapObject = MenuUtility.FingerTapForBattleCreate(tutorialRootObject, 0, 0);
				limitBreakTapObject.transform.position = commonUIContent.limitBreakButtonTapObj.transform.position;
				limitBreakTapObject.transform.localPosition += new Vector3(-150, 0, 0);

				tapItObjList.Add(limitBreakTapObject);
				break;
		}
	}

	/////////////////////////////////////////////////////////////////////
	/// <summary>
	/// タップ終了チェック.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	private bool IsEndNaviTapIt(TapItType type)
	{
		bool isReturn = false;
		switch (type)
		{
			case TapItType.Ability:
				// A tap on any single slot is enough; a mask tap does not count for Ability.
				for (int i = 0; i < AbilityManager.Instance.abilitySlotButtons.Length; i++)
				{
					if ((AbilityManager.Instance.abilitySlotButtons[i] != null) && (AbilityManager.Instance.abilitySlotButtons[i].isTutorialTap))
					{
						isReturn = true;
					}
				}
				break;

			case TapItType.ConcentrationChange:
				// ConcentrationChange and LimitBreak end on a tap on their button or on the mask;
				// every other type, None included, ends only on a mask tap.
				if (commonUIContent.attackButtonTapObj.isTutorialTap)
				{
					isReturn = true;
				}
				if (commonUIContent.tutorialMask.isTutorialTap)
				{
					isReturn = true;
				}
				break;

			case TapItType.LimitBreak:
				if (commonUIContent.limitBreakButtonTapObj.isTutorialTap)
				{
					isReturn = true;
				}
				if (commonUIContent.tutorialMask.isTutorialTap)
				{
					isReturn = true;
				}
				break;

			default:
				if (commonUIContent.tutorialMask.isTutorialTap)
				{
					isReturn = true;
				}
				break;
		}

		return isReturn;
	}

	/////////////////////////////////////////////////////////////////////
	private void EndNaviTapIt()
	{
		// Destroys every prompt created since the last cleanup, including ones kept by details
		// whose isTapItEnd is false.
		for (int i = 0; i < tapItObjList.Count; i++)
		{
			Destroy(tapItObjList[i]);
		}
		tapItObjList.Clear();

        EndChangeTapObjMaskUp();
	}

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 指定ボタンをマスク上に移動させる
    /// </summary>
    private void StartChangeTapObjMaskUp(GameObject tapObj)
    {
        // If a button is already raised, the request is ignored, so only the first one is moved
        // and later restored.
        if (maskUpTapObj == null)
        {
            GameObject tutorialRootObject = commonUIContent.GetTutorialRootObject();

            maskUpTapObj = tapObj;
            // The original parent is saved before the move so EndChangeTapObjMaskUp can put the
            // button back.
            beforeMaskUpParentObj = tapObj.transform.parent.gameObject;

            maskUpTapObj.SetActive(false);
            tapObj.transform.parent = tutorialRootObject.transform;
            // The whole hierarchy takes the tutorial root's layer to match its new parent.
            Utility.SetLayerRecursively(tapObj, tutorialRootObject.layer);
            maskUpTapObj.SetActive(true);
        }
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 指定ボタンを元の親に戻す
    /// </summary>
    private void EndChangeTapObjMaskUp()
    {
        if (maskUpTapObj != null)
        {
            maskUpTapObj.SetActive(false);
            // The button goes back to its saved parent and that parent's layer, then both
            // references are cleared so a new button can be raised.
            maskUpTapObj.transform.parent = beforeMaskUpParentObj.transform;
            Utility.SetLayerRecursively(maskUpTapObj, beforeMaskUpParentObj.layer);
            maskUpTapObj.SetActive(true);

            maskUpTapObj = null;
            beforeMaskUpParentObj = null;
        }
    }

    /////////////////////////////////////////////////////////////////////
    internal bool IsBreakingSightStayOn()
    {
        if (isEnable)
        {
            NaviData breakSightNaviData = GetNaviData(NaviType.BreakSight);
            if (breakSightNaviData != null)
            {
                // True when the current mission and wave match the configured BreakSight entry,
                // whether or not that entry has already run.
                return (currentMissionType == breakSightNaviData.missionType && currentWaveType == breakSightNaviData.waveType);
            }
        }

        return false;
    }

    /////////////////////////////////////////////////////////////////////
    internal bool IsBreakingSightInvalid()
    {
        bool isReturn = false;

        return isReturn;
    }

    /////////////////////////////////////////////////////////////////////
    internal bool IsLimitBreakFullCharge()
    {
        if (isEnable)
        {
            NaviData limitBreakNaviData = GetNaviData(NaviType.LimitBreak);
            if (limitBreakNaviData != null)
            {
                // Same rule as IsBreakingSightStayOn, applied to the LimitBreak entry.
                return (currentMissionType == limitBreakNaviData.missionType && currentWaveType == limitBreakNaviData.waveType);
            }
        }

        return false;
    }

	/////////////////////////////////////////////////////////////////////
	internal void StartWaveTutorialPicture()
	{
		if (!isEnable)
		{
			return;
		}

		// A second start while pictures are showing is ignored, which keeps the current page
		// index.
		if (isShowTutorialPicture)
		{
			return;
		}

		TutorialPictureData pictureData = GetTutorialPictureData();
		// With no entry for the current wave, nothing is shown and IsEndWaveTutorialPicture stays
		// true.
		if (pictureData == null)
		{
			return;
		}

		isShowTutorialPicture = true;
		tutorialPictureIndex = 0;
		StartTutorialPicture(tutorialPictureIndex);
	}

	/////////////////////////////////////////////////////////////////////
	private void EndWaveTutorialPicture()
	{
		HideTutorialPicture();
		isShowTutorialPicture = false;
	}

	/////////////////////////////////////////////////////////////////////
	internal void StartTutorialPicture(int index)
	{
		MissionTutorialPicture.PictureType pictureType = MissionTutorialPicture.PictureType.None;
		TutorialPictureData tutorialPictureData = GetTutorialPictureData();
		if (tutorialPictureData != null)
		{
			// index must be inside pictureTypeArray; Update only advances it while index + 1 <
			// Length.
			pictureType = tutorialPictureData.pictureTypeArray[index];
		}

		if (tutorialPicture != null)
		{
			// A None entry leaves the current picture unchanged, because Setup(None) is how
			// HideTutorialPicture clears it.
			if (pictureType != MissionTutorialPicture.PictureType.None)
			{
				tutorialPicture.Setup(pictureType);
			}
		}
	}

	/////////////////////////////////////////////////////////////////////
	private void HideTutorialPicture()
	{
		if (tutorialPicture != null)
		{
			tutorialPicture.Setup(MissionTutorialPicture.PictureType.None);
		}
	}

	/////////////////////////////////////////////////////////////////////
	internal bool IsEndWaveTutorialPicture()
	{
		bool isReturn = false;

		// True whenever no picture sequence is in progress, including before any has started.
		if (!isShowTutorialPicture)
		{
			isReturn = true;
		}

		return isReturn;
	}

	/////////////////////////////////////////////////////////////////////
	private TutorialPictureData GetTutorialPictureData()
	{
		TutorialPictureData returnData = null;
		// As in GetNaviData, the last entry for the current wave wins.
		foreach (TutorialPictureData data in tutorialPictureDataArray)
		{
			if (data.waveType == currentWaveType)
			{
				returnData = data;
			}
		}

		return returnData;
	}
}
