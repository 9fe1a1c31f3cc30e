using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilitySlotButton : MonoBehaviour
{
	[SerializeField]
	private GameObject onGaugeGroupObject;

	[SerializeField]
	private GameObject abilityIconRoot;

	[SerializeField]
	private UISprite spriteAbilityCharacter;

	[SerializeField]
	private UISprite filledSpriteCoolDownGauge;

	[SerializeField]
	private GameObject[] invokeScaleObjects;

	[SerializeField]
	private UISprite spriteMask;

	/// <summary>
	/// Resting scale of the cloned icon, applied in InitializeIt and again in ReturnBack.
	/// </summary>
	private static readonly float AbilityIconScale = 0.63f;

	private static readonly float InvokeAbilityIconScale = 0.9f;

	/// <summary>
	/// Caps the gauge fill during cooldown so a full ratio gives 0.98, while a ready slot gets
	/// exactly 1.
	/// </summary>
	private static readonly float CooolDownGaugeMaxRatio = 0.98f;

	private static readonly float InvokeMyselfScaleValue = 1.2f;

	private static readonly float InvokeMyselfScaleTime = 0.5f;

	internal int slotIndex;

	internal AbilityController.abilitySlot thisSlot;

	internal PlayerCharacterOnMission player;

	/// <summary>
	/// Set only by InitializeIt; until then Update and LateUpdate skip all cooldown and visual
	/// work.
	/// </summary>
	private bool inBattle;

	/// <summary>
	/// Recomputed at the start of every Update and read by LateUpdate to choose between the normal
	/// look and the grayed-out mask.
	/// </summary>
	private bool isEnableButton;

	private bool showingTapIcon;

	private AbilityManager manager;

	private AbilityController controller;

	internal Ability AbilityIcon;

	private bool isInvokeMyselfAction;

	private bool isInvokeOtherAction;

	/// <summary>
	/// Usable state: follows AllReady in Update and is forced false whenever the button is
	/// disabled; OnPress requires it.
	/// </summary>
	internal bool available = true;

	internal Vector3 AbilityIconInitPos = Vector3.zero;

	/// <summary>
	/// False while the icon should be drawn black (slot started in cooldown, or it was just used by
	/// this button); Update turns it back on 0.5 s after the ready effect spawns.
	/// </summary>
	internal bool abilityIconEnable = true;

	internal AbilitySlotType abilitySlotType = AbilitySlotType.Heal;

	private UISprite[] spriteArray;

	private Color[] spriteInitColor;

	private Vector3 objInitPos = Vector3.zero;

	private Vector3[] scaleObjectInitScale;

	private GameObject invokeStartEffectPrefab;

	private GameObject invokeStartEffectObject;

	private GameObject useEnableEffectPrefab;

	private GameObject useEnableEffectObject;

	/// <summary>
	/// Seconds since the ready effect was spawned, compared against 0.5 in Update.
	/// </summary>
	private float useEnableEffectElapsedTime;

	private GameObject highlightEffectPrefab;

	private GameObject highlightEffectObject;

	private bool highlightEffectEnable;

	internal bool isTutorialTap;

	private void Start()
	{
		invokeStartEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_ability03") as GameObject;
		useEnableEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_ability02") as GameObject;
		highlightEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_ability04") as GameObject;
		// Turns off every UIButtonScale on this object, so pressing the button does not scale it.
		SetEnableButtonScale(false);
		spriteMask.gameObject.SetActive(false);
	}

	private void Update()
	{
		// Starts enabled each frame; any one of the three checks below disables it for this frame.
		isEnableButton = true;
		if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.isEnable && MissionTutorialManager.instance.isAbilitySlotButtonGrayOut)
		{
			isEnableButton = false;
		}
		if (this.manager != null && !this.manager.isAbilityButtonEnable)
		{
			isEnableButton = false;
		}
		if (abilitySlotType == AbilitySlotType.Friendship && MissionController.Instance != null && MissionController.Instance.IsExistSummonedNPC())
		{
			isEnableButton = false;
		}
		// The enabled flag above is still computed before InitializeIt, but nothing else runs
		// until then.
		if (!inBattle)
		{
			return;
		}
		// Availability flips only when readiness changes: an unavailable slot becomes available
		// once the cooldown ends, and an available one drops out when cooldown starts.
		if (!available)
		{
			if (AllReady())
			{
				available = true;
			}
			if (showingTapIcon)
			{
				showingTapIcon = false;
			}
		}
		else
		{
			if (!showingTapIcon && slotIndex == 0 && player.targetEnemy != null)
			{
				showingTapIcon = true;
			}
			if (!AllReady())
			{
				available = false;
			}
		}
		// A disabled button overrides readiness; next frame the readiness check runs again from
		// false.
		if (!isEnableButton)
		{
			available = false;
		}
		// The ready effect is removed whenever the slot can't be used or any invoke animation is
		// running.
		if (!available || isInvokeMyselfAction || isInvokeOtherAction)
		{
			if (useEnableEffectObject != null)
			{
				Object.Destroy(useEnableEffectObject);
				useEnableEffectObject = null;
			}
		}
		else if (!abilityIconEnable)
		{
			// Reached only while the icon is still black, so the effect and sound fire once per
			// cooldown; after 0.5 s the icon is enabled and this branch stops running, though the
			// effect object stays until the slot becomes unusable.
			if (useEnableEffectObject == null)
			{
				useEnableEffectObject = Utility.Instantiate(base.gameObject, useEnableEffectPrefab);
				useEnableEffectObject.transform.position = AbilityIcon.transform.position;
				useEnableEffectElapsedTime = 0f;
				// No sound while the mission is paused.
				if (MissionController.Instance != null && !MissionController.Instance.isPause)
				{
					SoundUtility.PlaySE("COMBAT_ABILITY_CHARGE_END");
				}
			}
			else
			{
				useEnableEffectElapsedTime += Time.deltaTime;
				if (useEnableEffectElapsedTime >= 0.5f)
				{
					abilityIconEnable = true;
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (!inBattle)
		{
			return;
		}
		if (!isInvokeMyselfAction && !isInvokeOtherAction)
		{
			// Example: cooldown ratio 0.25 gives fill 0.98 × 0.25 = 0.245 and alpha 0.25; a ready
			// slot gets fill 1 and alpha 1.
			float gaugeAlpha = 1f;
			if (!AllReady())
			{
				float coolDownRatio = thisSlot.GetCoolDownRatio();
				filledSpriteCoolDownGauge.fillAmount = CooolDownGaugeMaxRatio * coolDownRatio;
				gaugeAlpha = 1f * coolDownRatio;
			}
			else
			{
				filledSpriteCoolDownGauge.fillAmount = 1f;
			}
			if (isInvokeMyselfAction || isInvokeOtherAction)
			{
				if (filledSpriteCoolDownGauge.alpha < gaugeAlpha)
				{
					gaugeAlpha = filledSpriteCoolDownGauge.alpha;
				}
			}
			filledSpriteCoolDownGauge.alpha = gaugeAlpha;
			// Every sprite under the gauge group shares the gauge alpha, so they fade in together
			// as cooldown progresses.
			UISprite[] gaugeSprites = onGaugeGroupObject.transform.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < gaugeSprites.Length; i++)
			{
				gaugeSprites[i].alpha = gaugeAlpha;
			}
		}
		if (AbilityIcon != null)
		{
			// Black while the icon is disabled, white otherwise, keeping the current alpha.
			if (abilityIconEnable)
			{
				AbilityIcon.icon.color = new Color(1f, 1f, 1f, AbilityIcon.icon.alpha);
			}
			else
			{
				AbilityIcon.icon.color = new Color(0f, 0f, 0f, AbilityIcon.icon.alpha);
			}
		}
		if (isEnableButton)
		{
			spriteMask.gameObject.SetActive(false);
			if (AbilityIcon != null)
			{
				AbilityIcon.frameCircle.color = new Color(1f, 1f, 1f, AbilityIcon.frameCircle.alpha);
			}
			// The highlight shows only while idle, with a usable-looking icon and after
			// StartHighlightEffect.
			if (!isInvokeMyselfAction && !isInvokeOtherAction && abilityIconEnable && highlightEffectEnable)
			{
				if (highlightEffectObject == null)
				{
					highlightEffectObject = Utility.Instantiate(base.gameObject, highlightEffectPrefab);
					highlightEffectObject.transform.localScale = new Vector3(1f, 1f, 1f);
					highlightEffectObject.transform.localPosition = Vector3.zero;
				}
			}
			else if (highlightEffectObject != null)
			{
				Object.Destroy(highlightEffectObject);
				highlightEffectObject = null;
			}
		}
		else
		{
			// The mask is hidden during invoke animations so it doesn't cover the fading sprites.
			if (!isInvokeMyselfAction && !isInvokeOtherAction)
			{
				spriteMask.gameObject.SetActive(true);
			}
			else
			{
				spriteMask.gameObject.SetActive(false);
			}
			if (AbilityIcon != null)
			{
				// Gray overrides the black/white tint set above; the frame takes the icon's alpha,
				// not its own.
				AbilityIcon.icon.color = new Color(0.5f, 0.5f, 0.5f, AbilityIcon.icon.alpha);
				AbilityIcon.frameCircle.color = new Color(0.5f, 0.5f, 0.5f, AbilityIcon.icon.alpha);
			}
			if (highlightEffectObject != null)
			{
				Object.Destroy(highlightEffectObject);
				highlightEffectObject = null;
			}
		}
	}

	private void OnDestroy()
	{
		player = null;
		manager = null;
		controller = null;

		invokeStartEffectPrefab = null;
		useEnableEffectPrefab = null;
		highlightEffectPrefab = null;

		// The icon is a clone made in InitializeIt, so the button destroys it along with itself.
		if (AbilityIcon != null)
		{
			Object.Destroy(AbilityIcon.gameObject);
			AbilityIcon = null;
		}
	}

	/// <summary>
	/// Must run before the button does anything in battle. It also decides the slot type and the
	/// starting icon state.
	/// </summary>
	internal void InitializeIt(PlayerCharacterOnMission thePlayer, AbilityController.abilitySlot slot, int index)
	{
		player = thePlayer;
		thisSlot = slot;
		slotIndex = index;
		manager = AbilityManager.Instance;
		controller = thePlayer.ability;
		// With an empty slot, AbilityIcon stays null and the character sprite is hidden.
		if (thisSlot.slot.Length > 0)
		{
			// The clone is display-only (onMission false); the slot's own abilities are flagged
			// onMission and moved 500 units below the icon.
			Ability ability = Object.Instantiate(thisSlot.slot[0], Vector3.zero, Quaternion.identity) as Ability;
			ability.transform.parent = abilityIconRoot.transform;
			ability.transform.localScale = Vector3.one * AbilityIconScale;
			ability.transform.position = base.transform.position;
			ability.transform.localPosition = Vector3.zero;
			ability.onMission = false;
			ability.rarity = thisSlot.slot[0].rarity;
			ability.icon.depth = spriteAbilityCharacter.depth;
			ability.AddRarityCircle();
			AbilityIcon = ability;
			for (int i = 0; i < thisSlot.slot.Length; i++)
			{
				thisSlot.slot[i].onMission = true;
				thisSlot.slot[i].transform.position = ability.transform.position + new Vector3(0f, -500f, 0f);
			}
			spriteAbilityCharacter.enabled = true;
			abilitySlotType = AbilitySlotClassifier.ClaasifyTheSlot(thisSlot.slot);
			// Any slot type other than the enum's zero value swaps the character sprite to
			// "uiAbilityButton" plus the type name.
			if (abilitySlotType != 0)
			{
				MenuUtility.ChangeSpriteTexture(spriteAbilityCharacter, "uiAbilityButton" + abilitySlotType.GetName());
			}
		}
		else
		{
			spriteAbilityCharacter.enabled = false;
		}
		inBattle = true;
		// Taken after the icon is parented, so the icon's sprites are in the snapshot that the
		// invoke and ReturnBack methods use.
		spriteArray = base.transform.GetComponentsInChildren<UISprite>();
		spriteInitColor = new Color[spriteArray.Length];
		for (int j = 0; j < spriteArray.Length; j++)
		{
			spriteInitColor[j] = spriteArray[j].color;
		}
		objInitPos = base.gameObject.transform.localPosition;
		scaleObjectInitScale = new Vector3[invokeScaleObjects.Length];
		for (int k = 0; k < invokeScaleObjects.Length; k++)
		{
			scaleObjectInitScale[k] = invokeScaleObjects[k].transform.localScale;
		}
		// A slot that starts in cooldown shows a black icon until the ready effect enables it.
		if (!AllReady())
		{
			abilityIconEnable = false;
		}
	}

	/// <summary>
	/// The manager's slot coroutine runs on its own. This routine waits for the controller to pick
	/// the ability before starting the ability sequence and marking the tutorial tap.
	/// </summary>
	private IEnumerator InvokeAll()
	{
		manager.StartCoroutine(manager.InvokeAbilitySlots(slotIndex));
		controller.hasNoIcon = false;
		yield return StartCoroutine(controller.SetAbilityToUse(slotIndex));
		manager.StartAbilitySequence(slotIndex);
		isTutorialTap = true;
	}

	internal void InvokeMyselfAction()
	{
		// Stores the icon position that ReturnBack puts back. Any previous start effect is
		// replaced.
		AbilityIconInitPos = AbilityIcon.transform.position;
		if (invokeStartEffectObject != null)
		{
			Object.Destroy(invokeStartEffectObject);
			invokeStartEffectObject = null;
		}
		invokeStartEffectObject = Utility.Instantiate(base.gameObject, invokeStartEffectPrefab);
		invokeStartEffectObject.transform.position = base.gameObject.transform.position;
		// Pushes the button 10 units along -z from its stored position. Each scale object tweens
		// to 1.2× its stored scale over 0.5 s, ignoring time scale.
		base.gameObject.transform.localPosition = objInitPos + new Vector3(0f, 0f, -10f);
		for (int i = 0; i < invokeScaleObjects.Length; i++)
		{
			Vector3 targetScale = scaleObjectInitScale[i] * InvokeMyselfScaleValue;
			iTween.ScaleTo(invokeScaleObjects[i].gameObject, iTween.Hash("scale", targetScale, "time", InvokeMyselfScaleTime, "ignoretimescale", true));
		}
		isInvokeMyselfAction = true;
	}

	/// <summary>
	/// Moves the icon to targetPos and grows it to 0.9. Every snapshot sprite not directly under
	/// the icon fades to alpha 0 over the same time.
	/// </summary>
	internal void InvokeMyselfActionIconMove(Vector3 targetPos, float moveTime)
	{
		iTween.MoveTo(AbilityIcon.gameObject, iTween.Hash("position", targetPos, "time", moveTime, "ignoretimescale", true));
		iTween.ScaleTo(AbilityIcon.gameObject, iTween.Hash("scale", Vector3.one * InvokeAbilityIconScale, "time", moveTime, "ignoretimescale", true));
		for (int i = 0; i < spriteArray.Length; i++)
		{
			if (spriteArray[i].transform.parent != AbilityIcon.transform)
			{
				Color color = spriteArray[i].color;
				color.a = 0f;
				TweenColor tweenColor = TweenColor.Begin(spriteArray[i].gameObject, moveTime, color);
				tweenColor.ignoreTimeScale = true;
			}
		}
	}

	/// <summary>
	/// Hides every snapshot sprite at once, icon sprites included.
	/// </summary>
	internal void InvokeMyselfActionHide()
	{
		for (int i = 0; i < spriteArray.Length; i++)
		{
			Color color = spriteArray[i].color;
			color.a = 0f;
			spriteArray[i].color = color;
		}
	}

	/// <summary>
	/// Fades this button out while another slot invokes. Inactive sprites get alpha 0 directly, so
	/// they stay hidden if shown before ReturnBack.
	/// </summary>
	internal void InvokeOtherAction(float alphaTime)
	{
		if (AbilityIcon != null)
		{
			AbilityIconInitPos = AbilityIcon.transform.position;
		}
		for (int i = 0; i < spriteArray.Length; i++)
		{
			Color color = spriteArray[i].color;
			color.a = 0f;
			if (spriteArray[i].gameObject.activeSelf)
			{
				TweenColor tweenColor = TweenColor.Begin(spriteArray[i].gameObject, alphaTime, color);
				tweenColor.ignoreTimeScale = true;
			}
			else
			{
				spriteArray[i].color = color;
			}
		}
		isInvokeOtherAction = true;
	}

	internal void ReturnBack()
	{
		// The mission returns to normal play unless it is in the nimbusAbility state.
		if (MissionController.Instance.nowState != MissionController.playState.nimbusAbility)
		{
			MissionController.Instance.nowState = MissionController.playState.normal;
		}
		base.gameObject.transform.localPosition = objInitPos;
		for (int i = 0; i < invokeScaleObjects.Length; i++)
		{
			invokeScaleObjects[i].transform.localScale = scaleObjectInitScale[i];
		}
		if (AbilityIcon != null)
		{
			AbilityIcon.transform.localScale = Vector3.one * AbilityIconScale;
			AbilityIcon.transform.position = AbilityIconInitPos;
		}
		for (int j = 0; j < spriteArray.Length; j++)
		{
			spriteArray[j].color = spriteInitColor[j];
		}
		// Only the button that invoked goes black again, so its ready effect replays when its
		// cooldown ends.
		if (isInvokeMyselfAction)
		{
			abilityIconEnable = false;
		}
		isInvokeMyselfAction = false;
		isInvokeOtherAction = false;
		// Called directly so the restored visuals are repainted without waiting for the next
		// frame.
		LateUpdate();
	}

	/// <summary>
	/// Ready means the slot is not cooling down.
	/// </summary>
	internal bool AllReady()
	{
		if (!thisSlot.coolDownNow)
		{
			return true;
		}
		return false;
	}

	private void SetEnableButtonScale(bool enable)
	{
		UIButtonScale[] components = base.transform.GetComponents<UIButtonScale>();
		foreach (UIButtonScale buttonScale in components)
		{
			if (buttonScale != null)
			{
				buttonScale.enabled = enable;
			}
		}
	}

	internal void StartHighlightEffect()
	{
		highlightEffectEnable = true;
	}

	internal void EndHighlightEffect()
	{
		highlightEffectEnable = false;
	}

	internal bool IsHighlightEffect()
	{
		return highlightEffectEnable;
	}

	internal virtual void OnPress(bool isDown)
	{
		// Ignored unless the mission state is the enum's zero value, no final ability is running
		// and, for Friendship slots, no summoned NPC exists. Only the press-down acts.
		if (MissionController.Instance.nowState != 0)
		{
			return;
		}
		if (MissionController.Instance.finalAbilityNow)
		{
			return;
		}
		if (abilitySlotType == AbilitySlotType.Friendship && MissionController.Instance.IsExistSummonedNPC())
		{
			return;
		}
		if (isDown)
		{
			if (AbilityManager.Instance.isInAbilitySequence || AbilityManager.Instance.isInLimitBreakSequence)
			{
				return;
			}
			// Needs a non-empty slot, no invoke animation, availability, a target enemy and a
			// living player.
			if (thisSlot.slot.Length > 0 && !isInvokeMyselfAction && !isInvokeOtherAction && available && player.targetEnemy != null && player.state != PlayerCharacterOnMission.PlayerState.Die)
			{
				if (abilitySlotType == AbilitySlotType.Friendship)
				{
					AbilityManager.Instance.isSummonedNpcAbilityInvoke = true;
				}
				StartCoroutine(InvokeAll());
				// The cooldown starts on the press frame, so the slot stops being available from
				// the next Update. The state is switched to ability, which ReturnBack later sets
				// back to normal.
				thisSlot.StartCoolDownTime();
				BreakingSightManager instance = BreakingSightManager.Instance;
				instance.HideAllBreakingSigths();
				instance.isAbilityInvoke = true;
				BreakingSightManager.Instance.DestroyAllBreakingSight();
				MissionController.Instance.nowState = MissionController.playState.ability;
			}
		}
	}
}
