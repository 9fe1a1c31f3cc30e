/*
 * Runs a step-by-step character creation flow. The same flow serves as an appearance-change flow
 * when the delivery's isFirst flag is false. OnInitialize maps each MakeStep to its step component
 * and hides them all. Open loads the map, both avatars and the step sounds, then enters the first
 * step. The ChangeStep coroutine moves between steps: it validates forward moves, moves the old
 * step out, updates the title bar and moves the new step in. Choices reach OnUpdateSetting, which
 * clamps indices and rebuilds the avatar for the chosen sex, while an enabled _controlMask blocks
 * input during every transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal class CharacterMakeContent : StandardContentAdapterForNGUI
{
	[Obfuscation(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = true;

	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/CharacterMakeContent/CharacterMakeContent";

	/// <summary>
	/// Groups the sounds preloaded by every step, so Open can wait for them to finish loading and
	/// OnFinalize can clear them together.
	/// </summary>
	private static readonly string CHARACTERMAKE_SOUND_CONTENTKEY = "CharacterMakeContent";

	/// <summary>
	/// Applied to the loaded font's verticalSpacing in OnMenuDialogLooksChangePopFinishedShop.
	/// </summary>
	internal static int VerticalSpacing = -9;

	[SerializeField]
	private UIPanel panelRoot;

	[SerializeField]
	internal CharacterMakeContentMenu _menu;

	[SerializeField]
	private CharacterMakeContentPreSelect _preSelectStep;

	[SerializeField]
	private CharacterMakeContentSelectShape _selectShapeStep;

	[SerializeField]
	private CharacterMakeContentSelectVoice _selectVoiceStep;

	[SerializeField]
	private CharacterMakeContentSelectWeapon _selectWeaponStep;

	[SerializeField]
	internal CharacterMakeContentInputName _inputNameStep;

	[SerializeField]
	private CharacterMakeContentConfirming _confirmStep;

	[SerializeField]
	private CharacterMakeContentEnd _endStep;

	[SerializeField]
	private CharacterMakeContentDialog _dialog;

	[SerializeField]
	private CharacterMakeContentAvatar _maleAvater;

	[SerializeField]
	private GameObject _maleAvaterMovePoints;

	[SerializeField]
	private CharacterMakeContentAvatar _femaleAvater;

	[SerializeField]
	private GameObject _femaleAvaterMovePoints;

	[SerializeField]
	internal Camera _avaterCamera;

	[SerializeField]
	internal UISprite _fadeSprite;

	[SerializeField]
	private BoxCollider _controlMask;

	[SerializeField]
	private string mapKey;

	[SerializeField]
	private Transform mapParent;

	[SerializeField]
	private ParticleSystem particleDecideEffect;

	[SerializeField]
	internal GameObject _naviTap;

	[SerializeField]
	internal GameObject _naviPinch;

	[SerializeField]
	internal GameObject _naviSwipe;

	[SerializeField]
	internal GameObject _naviBigSwipe;

	/// <summary>
	/// Static, so the push and select effects are shared by all instances. Each one is stopped and
	/// destroyed before a replacement is made, and both are cleared in OnButtonEffectOff and
	/// OnFinalize.
	/// </summary>
	private static ParticleSystem particlePushEffect;

	private static ParticleSystem particleSelectEffect;

	/// <summary>
	/// Used as a key into _stepDictionary, so it must always be one of the keys added in
	/// OnInitialize.
	/// </summary>
	internal MakeStep _currentStep;

	/// <summary>
	/// AWAKE maps to null, meaning that step has no component; ChangeStep skips move-out, move-in
	/// and validation for null entries.
	/// </summary>
	private Dictionary<MakeStep, CharacterMakeContentStepBase> _stepDictionary = new Dictionary<MakeStep, CharacterMakeContentStepBase>();

	/// <summary>
	/// Holds figure list indices for face, skin and hair, plus sex, weapon and voice;
	/// OnUpdateSetting is the only place it changes after OnInitialize.
	/// </summary>
	private CharacterMakeInfo _charaInfo = default(CharacterMakeInfo);

	private bool _isUpdatingAvater;

	internal CharacterMakeContentDelivery contentDelivery;

	/// <summary>
	/// Starts at LimitValue so that the first UpdateAvater call sees a change of sex and runs the
	/// avatar swap.
	/// </summary>
	private Sex _prevSex = Sex.LimitValue;

	/// <summary>
	/// Reset to false before each forward validation; unless the step calls
	/// SetChangeStepValidation(true) during ChangeStepValidation, the move is refused.
	/// </summary>
	private bool _isChangeStepValidation;

	/// <summary>
	/// Makes the first OnNextStep call skip the decide particle and sound.
	/// </summary>
	private bool _isFirst = true;

	private bool _isShowBackDialog;

	private MenuTitleAmount titleAmount;

	/// <summary>
	/// Camera local position captured in OnInitialize; ChangeStep puts the camera back here on
	/// every step change.
	/// </summary>
	private Vector3 cam_org;

	private MenuSimpleDialog simpleDialog;

	/// <summary>
	/// Copied from the current avatar's Lim after each move and after each avatar rebuild.
	/// </summary>
	internal Vector3 lim;

	internal float rightLimit = -1f;

	internal float leftLimit;

	internal CharacterMakeInfo charaInfo => _charaInfo;

	/// <summary>
	/// Any sex other than Man selects the female avatar.
	/// </summary>
	internal CharacterMakeContentAvatar currentAvatar => (_charaInfo.sex != Sex.Man) ? _femaleAvater : _maleAvater;

	internal bool isUpdatingAvater => _isUpdatingAvater;

	/// <summary>
	/// True means input is blocked, because SwitchControl inverts its argument.
	/// </summary>
	internal bool isControlMask => _controlMask.enabled;

	internal bool isShowBackDialog => _isShowBackDialog;

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		contentDelivery = (CharacterMakeContentDelivery)delivery;
		// A missing delivery falls back to CharacterMakeContentDelivery.CreateFirst(), so
		// contentDelivery is never null after this point.
		if (contentDelivery == null)
		{
			contentDelivery = CharacterMakeContentDelivery.CreateFirst();
		}
		// Defaults used until a step reports a choice: Sword, and voice 1 shifted by the global
		// voice ID offset.
		_charaInfo.weapon = WeaponCategory.Sword;
		_charaInfo.voice = 1 + GlobalDefinition.VoiceIdOffset;
		Utility.SetActiveWithChildren(_dialog.gameObject, active: false);
		_menu.rootContent = this;
		// The AWAKE entry lets _stepDictionary[_currentStep] succeed before the first real step is
		// entered.
		_stepDictionary[MakeStep.AWAKE] = null;
		_stepDictionary[MakeStep.PRE_SELECT] = _preSelectStep;
		_stepDictionary[MakeStep.SELECT_SHAPE] = _selectShapeStep;
		_stepDictionary[MakeStep.SELECT_VOICE] = _selectVoiceStep;
		_stepDictionary[MakeStep.SELECT_WEAPON] = _selectWeaponStep;
		_stepDictionary[MakeStep.INPUT_NAME] = _inputNameStep;
		_stepDictionary[MakeStep.CONFIRMING] = _confirmStep;
		_stepDictionary[MakeStep.END] = _endStep;
		foreach (KeyValuePair<MakeStep, CharacterMakeContentStepBase> item in _stepDictionary)
		{
			if (item.Value != null)
			{
				item.Value.rootContent = this;
				// Every step starts hidden; only ChangeStep activates the step being entered.
				Utility.SetActiveWithChildren(item.Value.gameObject, active: false);
			}
		}
		Camera avaterCamera = _avaterCamera;
		// Taken before any step can move the camera, so resets in ChangeStep return it to its
		// scene position.
		cam_org = new Vector3(avaterCamera.transform.localPosition.x, avaterCamera.transform.localPosition.y, avaterCamera.transform.localPosition.z);
		TitleAmountCreate();
		// Opaque black cover stays up until the first step finishes moving in, when ChangeStep
		// hides it.
		_fadeSprite.gameObject.SetActive(value: true);
		_fadeSprite.color = new Color(0f, 0f, 0f, 1f);
		_fadeSprite.alpha = 1f;
	}

	public override void OnFinalize()
	{
		SoundUtility.ClearContentsCache(CHARACTERMAKE_SOUND_CONTENTKEY);
		base.OnFinalize();
		TitleAmountDestroy();
		// The static effects are destroyed here too, so no effect outlives this content.
		if (particleSelectEffect != null)
		{
			particleSelectEffect.Stop(withChildren: true);
			UnityEngine.Object.Destroy(particleSelectEffect.gameObject);
			particleSelectEffect = null;
		}
		if (particlePushEffect != null)
		{
			particlePushEffect.Stop(withChildren: true);
			UnityEngine.Object.Destroy(particlePushEffect.gameObject);
			particlePushEffect = null;
		}
		if (particleDecideEffect != null)
		{
			particleDecideEffect.Stop(withChildren: true);
			UnityEngine.Object.Destroy(particleDecideEffect.gameObject);
			particleDecideEffect = null;
		}
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// The map loader reports completion through the callback; the coroutine polls the flag
		// once per frame.
		bool isMapLoadEnd = false;
		MapManager.Load(mapKey, mapParent.gameObject, delegate
		{
			isMapLoadEnd = true;
		});
		while (!isMapLoadEnd)
		{
			yield return null;
		}
		// Avatars load one after the other. Each is disabled once loaded, so neither shows until
		// UpdateAvater enables the chosen one.
		_maleAvater.Init(_maleAvaterMovePoints.GetComponentsInChildren<Transform>(), Sex.Man);
		while (_maleAvater.Loading)
		{
			yield return null;
		}
		_maleAvater.DisableCharacter();
		_femaleAvater.Init(_femaleAvaterMovePoints.GetComponentsInChildren<Transform>(), Sex.Woman);
		while (_femaleAvater.Loading)
		{
			yield return null;
		}
		_femaleAvater.DisableCharacter();
		_maleAvater.OnMove("Start", 1f);
		_femaleAvater.OnMove("Start", 1f);
		// Each non-null step queues its sounds under the shared key; the loop below waits until
		// that cache finishes loading.
		foreach (KeyValuePair<MakeStep, CharacterMakeContentStepBase> step in _stepDictionary)
		{
			CharacterMakeContentStepBase value = step.Value;
			if (value != null)
			{
				step.Value.PreloadSound(CHARACTERMAKE_SOUND_CONTENTKEY);
			}
		}
		while (SoundUtility.IsLoadingContentsCache(CHARACTERMAKE_SOUND_CONTENTKEY))
		{
			yield return null;
		}
		// First-time creation starts at PRE_SELECT; appearance change starts at SELECT_SHAPE with
		// onNext set.
		if (IsFirstCharacterMakeMode())
		{
			yield return StartCoroutine(ChangeStep(MakeStep.PRE_SELECT, onBack: false, onNext: false));
		}
		else
		{
			yield return StartCoroutine(ChangeStep(MakeStep.SELECT_SHAPE, onBack: false, onNext: true));
		}
		// The base open runs only after the first step has moved in, and the completion callback
		// follows it.
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		_menu.SetNextButton(1);
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		// Restores the BGM volume before reporting the close as successful.
		SoundUtility.SetBGMTemporaryVolume(1f);
		ContentManager.CallFinished(onFinished, isSuccess: true);
	}

	public void Update()
	{
		// Each frame while the back dialog is shown, this keeps the step's select gauge hidden and
		// deactivates a playing select effect.
		if (isShowBackDialog && particleSelectEffect != null && particleSelectEffect.isPlaying)
		{
			CharacterMakeContentStepBase characterMakeContentStepBase = _stepDictionary[_currentStep];
			characterMakeContentStepBase.hideSelectGauge(visible: false);
			if (particleSelectEffect != null)
			{
				particleSelectEffect.gameObject.SetActive(value: false);
			}
		}
	}

	internal void AdjustParticleSize(ParticleSystem particle)
	{
	}

	private void OnChangeStep(MakeStep nextStep)
	{
		StartCoroutine(ChangeStep(nextStep, onBack: false, onNext: false));
	}

	public void OnButtonEffectSet(int type, GameObject obj, float ox, float oy)
	{
		if (!(obj == null))
		{
			if (particlePushEffect != null)
			{
				particlePushEffect.Stop(withChildren: true);
				UnityEngine.Object.Destroy(particlePushEffect.gameObject);
				particlePushEffect = null;
			}
			// The effect number is formatted with two digits, so type 3 loads
			// "System/Effect/touch_select03".
			string path = $"System/Effect/touch_select{type:D2}";
			GameObject original = Resources.Load(path) as GameObject;
			particlePushEffect = Utility.Instantiate<ParticleSystem>(_menu.gameObject, original);
			Transform transform = particlePushEffect.transform;
			if (!(transform == null) && !(obj.transform == null))
			{
				// Placed at the button position plus the offsets, and 1.7 units nearer on z.
				transform.position = new Vector3(obj.transform.position.x + ox, obj.transform.position.y + oy, obj.transform.position.z - 1.7f);
				particlePushEffect.Play();
			}
		}
	}

	public void OnButtonSelectEffectSet(int type, GameObject obj, float ox, float oy)
	{
		if (!(obj == null))
		{
			if (particleSelectEffect != null)
			{
				particleSelectEffect.Stop(withChildren: true);
				UnityEngine.Object.Destroy(particleSelectEffect.gameObject);
				particleSelectEffect = null;
			}
			// Same naming as the push effect with a "b" suffix, so type 3 loads "touch_select03b";
			// it sits 1.5 units nearer on z.
			string path = $"System/Effect/touch_select{type:D2}b";
			GameObject original = Resources.Load(path) as GameObject;
			particleSelectEffect = Utility.Instantiate<ParticleSystem>(_menu.gameObject, original);
			Transform transform = particleSelectEffect.transform;
			if (!(transform == null) && !(obj.transform == null))
			{
				transform.position = new Vector3(obj.transform.position.x + ox, obj.transform.position.y + oy, obj.transform.position.z - 1.5f);
				particleSelectEffect.Play();
			}
		}
	}

	public void OnButtonEffectOff()
	{
		if (particleSelectEffect != null)
		{
			particleSelectEffect.Stop(withChildren: true);
			UnityEngine.Object.Destroy(particleSelectEffect.gameObject);
			particleSelectEffect = null;
		}
		if (particlePushEffect != null)
		{
			particlePushEffect.Stop(withChildren: true);
			UnityEngine.Object.Destroy(particlePushEffect.gameObject);
			particlePushEffect = null;
		}
	}

	private IEnumerator ChangeStep(MakeStep nextStep, bool onBack, bool onNext)
	{
		// Clamps the target into PRE_SELECT..END. Going back from PRE_SELECT clamps to PRE_SELECT,
		// which then equals the current step and is refused below.
		if (nextStep < MakeStep.PRE_SELECT)
		{
			nextStep = MakeStep.PRE_SELECT;
			onBack = false;
		}
		else if (nextStep > MakeStep.END)
		{
			nextStep = MakeStep.END;
		}
		// Appearance change skips SELECT_WEAPON. Going back from INPUT_NAME lands on SELECT_VOICE,
		// and going next from SELECT_VOICE lands on INPUT_NAME.
		if (!IsFirstCharacterMakeMode() && nextStep == MakeStep.SELECT_WEAPON)
		{
			if (onBack)
			{
				nextStep = MakeStep.SELECT_VOICE;
			}
			if (onNext)
			{
				nextStep = MakeStep.INPUT_NAME;
			}
		}
		else if (!IsFirstCharacterMakeMode() && nextStep == MakeStep.END)
		{
			StartCoroutine(EndLooksChange());
			yield break;
		}
		Debug.Log("ステップの変更 current = " + _currentStep + ", next = " + nextStep);
		// Input stays locked for the whole transition; every exit path below unlocks it again.
		SwitchControl(isEnabled: false);
		OnButtonEffectOff();
		Camera camera = _avaterCamera;
		camera.transform.localPosition = cam_org;
		// Moving to the current step is refused, except at END. For example, OnNextStep at END
		// asks for END+1, which is clamped to END, and that starts the final submission.
		if (_currentStep == nextStep)
		{
			if (_currentStep == MakeStep.END)
			{
				EndCharacterMake();
				SwitchControl(isEnabled: true);
			}
			else
			{
				Debug.LogWarning("同じステップを指定 step = " + nextStep);
				SwitchControl(isEnabled: true);
			}
			yield break;
		}
		CharacterMakeContentStepBase currentStepBase = _stepDictionary[_currentStep];
		// Only forward moves are validated; going back is always allowed.
		if (currentStepBase != null && _currentStep < nextStep)
		{
			_isChangeStepValidation = false;
			yield return StartCoroutine(currentStepBase.ChangeStepValidation());
			if (!_isChangeStepValidation)
			{
				Debug.LogWarning("現在のステップから移動できる状態ではない");
				SwitchControl(isEnabled: true);
				yield break;
			}
		}
		// The next-button state index is the step value minus one; in appearance change,
		// SELECT_VOICE uses the step value itself.
		_menu.SetNextButton((int)nextStep - 1);
		if (!IsFirstCharacterMakeMode() && nextStep == MakeStep.SELECT_VOICE)
		{
			_menu.SetNextButton((int)nextStep);
		}
		if (nextStep > MakeStep.CONFIRMING)
		{
			_menu.SetNextButtonEffect(isEnabled: false);
		}
		CharacterMakeContentStepBase nextStepBase = _stepDictionary[nextStep];
		// The current step is updated before the old step moves out.
		_currentStep = nextStep;
		if (currentStepBase != null)
		{
			if (onBack)
			{
				currentStepBase.OnChangeStepWithBack();
			}
			if (onNext)
			{
				currentStepBase.OnChangeStepWithNext();
			}
			// The title and the next/back buttons are hidden and locked while the old step
			// animates out.
			TitleAmountReqDisp(blIn: false);
			_menu.LockNextBackButton();
			yield return StartCoroutine(currentStepBase.MoveOut());
			currentStepBase.OnEndMoveOut();
			Utility.SetActiveWithChildren(currentStepBase.gameObject, active: false);
			OnButtonEffectOff();
		}
		// A target without a component ends the transition here with input unlocked.
		if (!(nextStepBase != null))
		{
			SwitchControl(isEnabled: true);
			yield break;
		}
		// First-time creation shows five title pages with no page numbers. Appearance change shows
		// four numbered pages, because the weapon step is skipped.
		if (IsFirstCharacterMakeMode())
		{
			MenuTitleAmount.Type type = MenuTitleAmount.Type.CharamakeStep1;
			switch (nextStep)
			{
			case MakeStep.SELECT_SHAPE:
				type = MenuTitleAmount.Type.CharamakeStep1;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				break;
			case MakeStep.SELECT_VOICE:
				type = MenuTitleAmount.Type.CharamakeStep2;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				break;
			case MakeStep.SELECT_WEAPON:
				type = MenuTitleAmount.Type.CharamakeStep3;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				break;
			case MakeStep.INPUT_NAME:
				type = MenuTitleAmount.Type.CharamakeStep4;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				break;
			case MakeStep.CONFIRMING:
				type = MenuTitleAmount.Type.CharamakeStep5;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				break;
			default:
				TitleAmountReqDisp(blIn: false);
				break;
			}
		}
		else
		{
			MenuTitleAmount.Type type = MenuTitleAmount.Type.LooksChangeStep1;
			switch (nextStep)
			{
			case MakeStep.SELECT_SHAPE:
				type = MenuTitleAmount.Type.LooksChangeStep1;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				titleAmount.SetPageNum(1, 4);
				// On the first appearance-change page, the page-number group is shifted to x =
				// 230.
				MenuUtility.SetLocalPositionX(GameObject.Find("Group (Page)").gameObject, 230f);
				break;
			case MakeStep.SELECT_VOICE:
				type = MenuTitleAmount.Type.LooksChangeStep2;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				titleAmount.SetPageNum(2, 4);
				break;
			case MakeStep.INPUT_NAME:
				type = MenuTitleAmount.Type.LooksChangeStep3;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				titleAmount.SetPageNum(3, 4);
				break;
			case MakeStep.CONFIRMING:
				type = MenuTitleAmount.Type.LooksChangeStep4;
				TitleAmountChange(type);
				TitleAmountReqDisp(blIn: true);
				titleAmount.SetPageNum(4, 4);
				break;
			default:
				TitleAmountReqDisp(blIn: false);
				break;
			}
		}
		// Holds the new step until the current avatar finishes loading.
		while (currentAvatar.Loading)
		{
			yield return null;
		}
		Utility.SetActiveWithChildren(nextStepBase.gameObject, active: true);
		yield return StartCoroutine(nextStepBase.MoveIn());
		nextStepBase.OnEndMoveIn();
		if (!_menu.gameObject.activeSelf)
		{
			Utility.SetActiveWithChildren(_menu.gameObject, active: true);
		}
		// Back and next buttons are shown according to the entered step, and the transition waits
		// for their animation.
		_menu.MoveButtons(nextStepBase.IsEnabledBack(), nextStepBase.IsEnabledNext());
		while (_menu.isMoving)
		{
			yield return null;
		}
		// Hidden after every completed transition; the first one removes the black cover set in
		// OnInitialize.
		_fadeSprite.gameObject.SetActive(value: false);
		_menu.UnlockNextBackButton();
		SwitchControl(isEnabled: true);
	}

	private void EndCharacterMake()
	{
		StartCoroutine(GotoNextScene());
	}

	private IEnumerator EndLooksChange()
	{
		LooksChangeDialogAdditionalContent.Type type = LooksChangeDialogAdditionalContent.Type.LooksChange;
		SwitchControl(isEnabled: false);
		// The typed name is copied into the avatar's data before it is packed into CharChangeData.
		currentAvatar.charMakeData.char_name = _inputNameStep.inputName;
		CharChangeData charChangeData = CharChangeData.Create(currentAvatar.charMakeData, 0);
		Debug.Log(Time.time + "send data = " + charChangeData);
		// Runs the appearance-change dialog with the delivery's item id. Input stays locked until
		// the dialog finishes.
		yield return StartCoroutine(LooksChangeDialogAdditionalContent.Run(panelRoot.gameObject, type, contentDelivery.itemId, base.gameObject, charChangeData, null));
		SwitchControl(isEnabled: true);
	}

	private IEnumerator GotoNextScene()
	{
		currentAvatar.charMakeData.char_name = _inputNameStep.inputName;
		bool flg = false;
		MessageUserMakeChar message = new MessageUserMakeChar(currentAvatar.charMakeData, null);
		message.appeal = true;
		// flg becomes true only when the message result is Success.
		yield return StartCoroutine(MenuMessage.Run(message, MenuMessage.ErrorAction.Cont, _menu.gameObject, null, null, MenuUtility.GetText("C_MENU_CHRMAKE_ERROR"), delegate (MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			flg = (_afterAction == MessageResultCodeUtility.AfterExpectAction.Success);
		}));
		// A basic tutorial state of -1 leaves it untouched; any value below 100 is saved as 100,
		// and the coroutine waits for the save callback. This happens whatever the message result.
		if (GameManager.GetTutorialState(TutorialType.Basic) != -1)
		{
			bool isTurialComp = false;
			if (GameManager.GetTutorialState(TutorialType.Basic) < 100)
			{
				isTurialComp = false;
				GameManager.SaveTutorialState(TutorialType.Basic, 100, delegate
				{
					isTurialComp = true;
				});
				while (!isTurialComp)
				{
					yield return null;
				}
			}
		}
		if (flg)
		{
			// MakeCharacter can turn flg false, which falls back to the confirmation step.
			yield return StartCoroutine(GameManager.MakeCharacter((bool flag) => flg = flag));
		}
		// On success the first gacha content replaces this one. On failure the flow returns to
		// CONFIRMING; because that is a backward move, validation is skipped.
		if (flg)
		{
			Debug.Log("- goto first gacha");
			GachaContentDelivery gachaDelivery = GachaContentDelivery.CreateFirst();
			ContentManager.ReqChangeContentFromClass(typeof(GachaContent), gachaDelivery, null);
		}
		else
		{
			SoundUtility.SetBGMTemporaryVolume(1f);
			yield return StartCoroutine(ChangeStep(MakeStep.CONFIRMING, onBack: true, onNext: false));
		}
	}

	private void OnShowDialog(string textId)
	{
		_dialog.gameObject.SetActive(value: true);
		_dialog.ShowMessage(textId);
	}

	private void OnCloseDialog()
	{
		_dialog.gameObject.SetActive(value: false);
	}

	private void OnUpdateSetting(object[] param)
	{
		// param carries the new CharacterMakeInfo first and the update flag second.
		CharacterMakeInfo charaInfo = (CharacterMakeInfo)param[0];
		bool isUpdate = (bool)param[1];
		if (_charaInfo.Equals(charaInfo))
		{
			return;
		}
		// A change of voice alone never rebuilds the avatar; instead the else branch copies the
		// voice onto both avatars.
		isUpdate &= !HasDiffJustVoice(_charaInfo, charaInfo);
		int hairStyleMax = _selectShapeStep.GetFigureItemCount(TYPE.HAIR_STYLE, charaInfo.sex);
		int hairColorMax = _selectShapeStep.GetFigureItemCount(TYPE.HAIR_COLOR, charaInfo.sex);
		int faceMax = _selectShapeStep.GetFigureItemCount(TYPE.FACE, charaInfo.sex);
		int skinMax = _selectShapeStep.GetFigureItemCount(TYPE.SKIN, charaInfo.sex);
		// Counts become highest valid indices. For example, 5 faces gives faceMax 4, so a
		// requested face of 7 is clamped to 4.
		faceMax--;
		skinMax--;
		hairStyleMax--;
		hairColorMax--;
		if (charaInfo.face > faceMax)
		{
			charaInfo.face = faceMax;
		}
		if (charaInfo.skin > skinMax)
		{
			charaInfo.skin = skinMax;
		}
		if (charaInfo.hairStyle > hairStyleMax)
		{
			charaInfo.hairStyle = hairStyleMax;
		}
		if (charaInfo.hairColor > hairColorMax)
		{
			charaInfo.hairColor = hairColorMax;
		}
		_charaInfo.face = charaInfo.face;
		_charaInfo.hairColor = charaInfo.hairColor;
		_charaInfo.hairStyle = charaInfo.hairStyle;
		_charaInfo.sex = charaInfo.sex;
		_charaInfo.skin = charaInfo.skin;
		_charaInfo.weapon = charaInfo.weapon;
		_charaInfo.voice = charaInfo.voice;
		if (isUpdate)
		{
			StartCoroutine(UpdateAvater());
		}
		else
		{
			_maleAvater.charMakeData.voice = (_femaleAvater.charMakeData.voice = _charaInfo.voice);
		}
	}

	private IEnumerator UpdateAvater()
	{
		// Serializes rebuilds: a second call waits for the running one, then waits until input is
		// unlocked, and then locks input itself.
		while (_isUpdatingAvater)
		{
			yield return null;
		}
		_isUpdatingAvater = true;
		while (_controlMask.enabled)
		{
			yield return null;
		}
		SwitchControl(isEnabled: false);
		Sex sex = _charaInfo.sex;
		CharacterMakeContentAvatar currentAvater;
		CharacterMakeContentAvatar prevAvater;
		if (sex == Sex.Man)
		{
			currentAvater = _maleAvater;
			prevAvater = _femaleAvater;
		}
		else
		{
			currentAvater = _femaleAvater;
			prevAvater = _maleAvater;
		}
		// Each index selects an entry from the figure list for the chosen sex; OnUpdateSetting has
		// already clamped these indices.
		currentAvater.charMakeData.hair_item_id = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex)[_charaInfo.hairStyle].id;
		currentAvater.charMakeData.hair_color_id = InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, sex)[_charaInfo.hairColor].id;
		currentAvater.charMakeData.face_item_id = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex)[_charaInfo.face].id;
		currentAvater.charMakeData.skin_color_id = InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, sex)[_charaInfo.skin].id;
		currentAvater.charMakeData.voice = _charaInfo.voice;
		WeaponCategory weapon;
		// Only Sword, Spear and MagicalGun are accepted; any other weapon throws.
		switch (_charaInfo.weapon)
		{
		case WeaponCategory.Sword:
		case WeaponCategory.Spear:
		case WeaponCategory.MagicalGun:
			weapon = _charaInfo.weapon;
			break;
		default:
			throw new SystemException("サポートされていない武器指定 = " + _charaInfo.weapon);
		}
		currentAvater.charMakeData.weapon_item_id = InitEquippableItemDatabase.GetWeapon(weapon);
		yield return StartCoroutine(currentAvater.UpdateAvatar());
		// On a change of sex, the old avatar is disabled and moved to "NoSelect", then the new one
		// is enabled and moved to "Style", with a 0.4 s wait after each.
		if (_prevSex != _charaInfo.sex)
		{
			prevAvater.DisableCharacter();
			prevAvater.OnMove("NoSelect", 0.3f);
			yield return new WaitForSeconds(0.4f);
			currentAvater.EnableCharacter();
			currentAvater.OnMove("Style", 0.3f);
			yield return new WaitForSeconds(0.4f);
		}
		_prevSex = _charaInfo.sex;
		lim = currentAvater.Lim;
		SwitchControl(isEnabled: true);
		_isUpdatingAvater = false;
		currentAvater.AttachAnimationEventReceiver();
	}

	private IEnumerator OnBackStep()
	{
		// Ignored while input is locked.
		if (_controlMask.enabled)
		{
			yield break;
		}
		// At the first step of appearance change, back asks whether to leave instead of moving to
		// PRE_SELECT. Button1 pops this content.
		if (!IsFirstCharacterMakeMode() && _currentStep == MakeStep.SELECT_SHAPE)
		{
			SwitchControl(isEnabled: false);
			_isShowBackDialog = true;
			CharacterMakeContentStepBase currentStepBase = _stepDictionary[_currentStep];
			currentStepBase.hideSelectGauge(visible: false);
			if (particleSelectEffect != null)
			{
				particleSelectEffect.gameObject.SetActive(value: false);
			}
			simpleDialog = CreateDialog(MenuSimpleDialog.Type.BackStay, MenuUtility.GetText("C_MENU_COMMON_RETURN_HOME?"), 0f);
			simpleDialog.menuTween.gameObject.SetActive(value: true);
			simpleDialog.menuTween.gameObject.SetActive(value: false);
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(simpleDialog));
			if (simpleDialog.result == MenuSimpleDialog.Result.Button1)
			{
				ContentManager.ReqPopContent(null, contentDelivery.OnPopFinished);
			}
			DestroyDialog(simpleDialog);
			simpleDialog = null;
			currentStepBase.hideSelectGauge(visible: true);
			if (particleSelectEffect != null)
			{
				particleSelectEffect.gameObject.SetActive(value: true);
			}
			_isShowBackDialog = false;
			SwitchControl(isEnabled: true);
		}
		else
		{
			// Every other case steps back one; from PRE_SELECT this is refused as the same step.
			StartCoroutine(ChangeStep(_currentStep - 1, onBack: true, onNext: false));
		}
	}

	private void OnNextStep()
	{
		if (!_controlMask.enabled)
		{
			// The decide effect plays on every call after the first, except at END or at step
			// value 0.
			if (_currentStep != 0 && _currentStep != MakeStep.END && particleDecideEffect != null)
			{
				if (_isFirst)
				{
					_isFirst = false;
				}
				else
				{
					particleDecideEffect.Stop();
					particleDecideEffect.transform.position = new Vector3(-5.08f, 8f, -11.9f);
					particleDecideEffect.Play();
					SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_CRISTAL_SELECT_END");
					GameObject gameObject = GameObject.Find("crystal");
					if (gameObject != null)
					{
						Rotation component = gameObject.GetComponent<Rotation>();
						if (component != null)
						{
							// Sets the crystal's Rotation angle to -2; CrystalDelay sets it back
							// to -0.2 one second later.
							component.angle = -2f;
						}
					}
				}
			}
			StartCoroutine(ChangeStep(_currentStep + 1, onBack: false, onNext: true));
			StartCoroutine(CrystalDelay());
		}
	}

	private IEnumerator CrystalDelay()
	{
		yield return new WaitForSeconds(1f);
		GameObject go = GameObject.Find("crystal");
		if (go != null)
		{
			Rotation script = go.GetComponent<Rotation>();
			if (script != null)
			{
				script.angle = -0.2f;
			}
		}
	}

	private void OnMoveAvater(string to)
	{
		CharacterMakeContentAvatar characterMakeContentAvatar = (_charaInfo.sex != Sex.Man) ? _femaleAvater : _maleAvater;
		characterMakeContentAvatar.OnMove(to);
		lim = characterMakeContentAvatar.Lim;
	}

	private void OnSwitchControl(bool isEnabled)
	{
		SwitchControl(isEnabled);
	}

	private void SwitchControl(bool isEnabled)
	{
		// Enabling controls disables the mask collider, and disabling controls enables it.
		_controlMask.enabled = !isEnabled;
	}

	private bool HasDiffJustVoice(CharacterMakeInfo a, CharacterMakeInfo b)
	{
		// True only when voice is the sole difference between the two settings.
		return a.face == b.face && a.hairColor == b.hairColor && a.hairStyle == b.hairStyle && a.sex == b.sex && a.skin == b.skin && a.weapon == b.weapon && a.voice != b.voice;
	}

	internal void SetNextButtonEffect(bool isEnabled)
	{
		_menu.SetNextButtonEffect(isEnabled);
	}

	internal void SetNaviSwipe(bool isEnabled)
	{
		_naviSwipe.SetActive(isEnabled);
	}

	internal void SetNaviBigSwipe(bool isEnabled)
	{
		_naviBigSwipe.SetActive(isEnabled);
	}

	internal void SetNaviPinch(bool isEnabled)
	{
		_naviPinch.SetActive(isEnabled);
	}

	private void TitleAmountCreate()
	{
		// Created under panelRoot's parent rather than under panelRoot itself.
		titleAmount = MenuUtility.CreateFromPrefab<MenuTitleAmount>(panelRoot.transform.parent.gameObject, "Menu/Common/MenuTitleAmount/MenuTitleAmount");
		titleAmount.Init(base.gameObject);
		TitleAmountRenew();
	}

	private void TitleAmountDestroy()
	{
		if (titleAmount != null)
		{
			UnityEngine.Object.Destroy(titleAmount);
			titleAmount = null;
		}
	}

	internal void TitleAmountChange(MenuTitleAmount.Type type)
	{
		if (!(titleAmount == null))
		{
			titleAmount.Change(type);
		}
	}

	internal void TitleAmountRenew()
	{
	}

	internal void TitleAmountReqDispIn()
	{
		TitleAmountReqDisp(blIn: true);
	}

	internal void TitleAmountReqDispOut()
	{
		TitleAmountReqDisp(blIn: false);
	}

	internal void TitleAmountReqDisp(bool blIn)
	{
		if (!(titleAmount == null))
		{
			titleAmount.ReqDisp(blIn);
		}
	}

	internal MenuTween TitleAmountGetTween()
	{
		MenuTween result = null;
		if (titleAmount != null)
		{
			result = titleAmount.Tween;
		}
		return result;
	}

	internal void TitleAmountPriDown()
	{
		GameObject gameObject = GameObject.Find("Panel (Title)");
		Vector3 localPosition = gameObject.transform.localPosition;
		// Pushes the title panel back to z = 500.
		localPosition.z = 500f;
		gameObject.transform.localPosition = localPosition;
	}

	internal void SetChangeStepValidation(bool isEnabled)
	{
		_isChangeStepValidation = isEnabled;
	}

	internal bool IsFirstCharacterMakeMode()
	{
		// The delivery flag picks between first-time creation and appearance change everywhere in
		// this class.
		return contentDelivery.isFirst;
	}

	public IEnumerator ResetMap()
	{
		// Same map load as in Open, repeated after returning from the shop.
		bool isMapLoadEnd = false;
		MapManager.Load(mapKey, mapParent.gameObject, delegate
		{
			isMapLoadEnd = true;
		});
		while (!isMapLoadEnd)
		{
			yield return null;
		}
	}

	private MenuSimpleDialog CreateDialog(MenuSimpleDialog.Type dialogType, string message, float posY)
	{
		MenuSimpleDialog obj = MenuSimpleDialog.Create(panelRoot.gameObject);
		// The return label depends on where the content was opened from; the caution text is
		// prefixed with the red color code.
		string returnText = MenuUtility.GetText("C_MENU_LOOKSCHANGE_RETURN_ITEMBOX");
		string cautionText = MenuUtility.TextColorRed + MenuUtility.GetText("C_MENU_LOOKSCHANGE_RETURN_CAUTION");
		if (contentDelivery.fromType == CharacterMakeContentDelivery.FROM_TYPE.myprofile)
		{
			returnText = MenuUtility.GetText("C_MENU_LOOKSCHANGE_RETURN_MYPROFILE");
		}
		obj.Init(dialogType, string.Empty, base.gameObject);
		obj.AddLabel(returnText, 0f, 70f, 58, 58);
		obj.AddLabel(cautionText, 0f, -30f, 46, 46);
		MenuUtility.SetLocalPositionY(obj.gameObject, posY);
		return obj;
	}

	private void DestroyDialog(MenuSimpleDialog dialog)
	{
		MenuUtility.Destroy(dialog.gameObject);
	}

	internal IEnumerator OnMenuDialogLooksChangeContentPopFinished()
	{
		// Leaves this content through the delivery's pop callback and unlocks input.
		ContentManager.ReqPopContent(null, contentDelivery.OnPopFinished);
		SwitchControl(isEnabled: true);
		yield break;
	}

	internal IEnumerator OnMenuDialogLooksChangeContentPopCancel()
	{
		SwitchControl(isEnabled: true);
		yield break;
	}

	internal IEnumerator OnMenuDialogLooksChangePopFinishedShop()
	{
		// Refreshes the title, reapplies the font spacing, then reloads the map.
		titleAmount.Renew();
		UIFont fontM = FontManager.Load(FontId.TBMinProHeavy);
		fontM.verticalSpacing = VerticalSpacing;
		yield return StartCoroutine(ResetMap());
	}

	internal IEnumerator OnMenuDialogLooksChangeUpdateTitle()
	{
		titleAmount.Renew();
		yield break;
	}

	private void OnDestroy()
	{
		_femaleAvaterMovePoints = null;
	}
}
