/*
 * Acts as the single combat-ability UI hub. It builds four slot buttons and runs the invoke
 * animation across the slot group and ability group controllers. It stacks invoked-ability names
 * and spawns flash effects, the target sight and the hit counter. It also highlights the slot that
 * matches an enemy's weakness. Other code reaches it through Instance, and the invoke and return
 * coroutines coordinate through two flags so their animations never overlap.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System;

public class AbilityManager : MonoBehaviour
{
	[SerializeField]
	internal float skillChainWait;

	internal Ability[][] playerAbilities = new Ability[7][];

	internal float lastTimeSkillInvoked;

	internal PlayerCharacterOnMission lastPersonWhoUsedSkill;

	[SerializeField]
	internal bool chainStarted;

	private MissionController mission;

	/// <summary>
	/// True while a target sight is displayed; HideAbilityTargetSight clears it.
	/// </summary>
	internal bool show;

	[SerializeField]
	internal bool isDebug;

	[SerializeField]
	internal bool canInvoke;

	internal CombatAttributes lastTarget;

	internal int hits;

	[SerializeField]
	internal AbilityHitsCounter hitsCounter;

	[SerializeField]
	internal Transform hitsCounterStartPos;

	[SerializeField]
	internal Transform hitsCounterStayPos;

	[SerializeField]
	internal GameObject targetSightSource;

	internal AbilityTargetSight theSight;

	internal GameObject summon;

	[SerializeField]
	internal LimitBreakButton limitButton;

	[SerializeField]
	internal BattleDodgeButton dodgeButton;

	[SerializeField]
	internal JobAbilityButton abilityButton;

	internal AbilitySlotButton[] abilitySlotButtons = new AbilitySlotButton[4];

	internal bool isAbilityButtonEnable = true;

	[SerializeField]
	internal Transform leftAnchor;

	[SerializeField]
	internal Transform rightAnchor;

	[SerializeField]
	internal Transform topAnchor;

	[SerializeField]
	internal GameObject abilitySlotSource;

	[SerializeField]
	internal InvokedAbilityName invokedAbilityNameSource;

	[SerializeField]
	private InvokeActionAbilitySlotGroupController invokeActionAbilitySlotGroupController;

	[SerializeField]
	private InvokeActionInvokeAbilityGroupController invokeActionInvokeAbilityGroupController;

	[SerializeField]
	internal GameObject abilitySlotButtonRoot;

	[SerializeField]
	internal AbilityInvokedCharacter abilityInvokedCharacterSource;

	internal List<InvokedAbilityName> abilityNameList = new List<InvokedAbilityName>();

	private GameObject criticalFlashEffectPrefab;

	private GameObject abilityFlashEffectPrefab;

	private GameObject abilityFlashEffectObject;

	/// <summary>
	/// The slot being auto-used during a sequence; -1 means none.
	/// </summary>
	internal int abilitySequenceSlotIndex = -1;

	/// <summary>
	/// Set while InvokeAbilitySlots is animating; ReturnBackSlots waits for it to clear.
	/// </summary>
	private bool isInvokeAbilitySlotAction;

	/// <summary>
	/// Set while ReturnBackSlots runs; it blocks a new invoke and makes repeated return calls
	/// no-ops.
	/// </summary>
	private bool isReturnBackSlots;

	internal bool isInLimitBreakSequence;

	internal bool isInAbilitySequence;

	internal bool isSummonedNpcAbilityInvoke;

	private static AbilityManager instance = null;

	internal static AbilityManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// The first instance becomes the singleton. Later duplicates destroy only this component, not
	/// their GameObject.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			isDebug = true;
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
	}

	private void Start()
	{
		mission = MissionController.Instance;
		criticalFlashEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/critical02") as GameObject;
		abilityFlashEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/cam_flash") as GameObject;
	}

	private void Update()
	{
		// While a sequence is active and the player is auto-attacking, this starts a
		// SetAbilityToUse coroutine for the chosen slot on every such frame.
		if (isInAbilitySequence && mission.thePlayer != null && mission.thePlayer.state == PlayerCharacterOnMission.PlayerState.AutoAttacking)
		{
			mission.thePlayer.ability.hasNoIcon = false;
			if (abilitySequenceSlotIndex >= 0)
			{
				mission.thePlayer.ability.StartCoroutine(mission.thePlayer.ability.SetAbilityToUse(abilitySequenceSlotIndex));
			}
		}
		// Removing at index i shifts the next label into i. The loop then moves past it, so that
		// label is checked on the next frame.
		for (int i = 0; i < abilityNameList.Count; i++)
		{
			if (abilityNameList[i].IsEnd())
			{
				InvokedAbilityName invokedAbilityName = abilityNameList[i];
				abilityNameList.Remove(invokedAbilityName);
				UnityEngine.Object.Destroy(invokedAbilityName.gameObject);
			}
		}
	}

	/// <summary>
	/// Drops asset references and destroys the UI objects this manager spawned: the slot buttons,
	/// the sight and the name labels.
	/// </summary>
	private void OnDestroy()
	{
		abilitySlotSource = null;
		invokedAbilityNameSource = null;
		targetSightSource = null;
		abilityInvokedCharacterSource = null;
		criticalFlashEffectPrefab = null;
		abilityFlashEffectPrefab = null;
		hitsCounter = null;
		limitButton = null;
		abilityButton = null;
		invokeActionAbilitySlotGroupController = null;
		invokeActionInvokeAbilityGroupController = null;
		for (int i = 0; i < abilitySlotButtons.Length; i++)
		{
			if (abilitySlotButtons[i] != null)
			{
				UnityEngine.Object.Destroy(abilitySlotButtons[i].gameObject);
				abilitySlotButtons[i] = null;
			}
		}
		if (theSight != null)
		{
			UnityEngine.Object.Destroy(theSight.gameObject);
			theSight = null;
		}
		for (int j = 0; j < abilityNameList.Count; j++)
		{
			if (abilityNameList[j] != null)
			{
				UnityEngine.Object.Destroy(abilityNameList[j].gameObject);
				abilityNameList[j] = null;
			}
		}
	}

	internal void StartAbilitySequence(int slot)
	{
		isInAbilitySequence = true;
		abilitySequenceSlotIndex = slot;
	}

	private void EndAbilitySequence()
	{
		isInAbilitySequence = false;
		abilitySequenceSlotIndex = -1;
	}

	internal void InitializeAbilitySlots(PlayerCharacterOnMission thePlayer)
	{
		for (int i = 0; i < 4; i++)
		{
			// Uses a third of the anchor gap as the spacing so that four buttons fit, each offset
			// by 75. For example, anchors at -300 and 300 give 200, placing buttons at x = 75,
			// 275, 475 and 675.
			float num = (base.transform.InverseTransformPoint(rightAnchor.position).x - base.transform.InverseTransformPoint(leftAnchor.position).x) / 3f;
			GameObject gameObject = Utility.Instantiate(abilitySlotSource.transform.parent.gameObject, abilitySlotSource);
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero + Vector3.right * (num * (float)i + 75f);
			gameObject.SetActive(true);
			AbilitySlotButton component = gameObject.GetComponent<AbilitySlotButton>();
			abilitySlotButtons[i] = component;
		}
		for (int j = 0; j < 4; j++)
		{
			// Requires the player to have at least four ability slots, one per button.
			abilitySlotButtons[j].InitializeIt(thePlayer, thePlayer.ability.abilitySlots[j], j);
		}
		ShowAbilityButtons();
		// The template is hidden only after all four clones exist.
		abilitySlotSource.SetActive(false);
	}

	internal IEnumerator InvokeAbilitySlots(int slotIndex)
	{
		hits = 0;
		SoundUtility.PlaySE("COMBAT_ABILITY_SLOT_SELECT");
		AbilityInvokedCharacter abilityInvokedCharacter = UnityEngine.Object.Instantiate(abilityInvokedCharacterSource, Vector3.zero, Quaternion.identity) as AbilityInvokedCharacter;
		abilityInvokedCharacter.transform.parent = mission.uiParent;
		abilityInvokedCharacter.transform.localScale = Vector3.one;
		abilityInvokedCharacter.transform.localPosition = Vector3.zero;
		abilityInvokedCharacter.Setup(abilitySlotButtons[slotIndex].abilitySlotType);
		// Clearing this before waiting lets a pending ReturnBackSlots proceed first instead of the
		// two coroutines waiting on each other.
		isInvokeAbilitySlotAction = false;
		while (isReturnBackSlots)
		{
			yield return 0;
		}
		invokeActionAbilitySlotGroupController.ReturnBack();
		invokeActionInvokeAbilityGroupController.ReturnBack();
		isInvokeAbilitySlotAction = true;
		// The slot group animation must finish before the groups swap. The ability group is set up
		// only after the swap completes.
		yield return StartCoroutine(invokeActionAbilitySlotGroupController.StartInvokeAction(abilitySlotButtons, slotIndex));
		invokeActionAbilitySlotGroupController.StartChangeActionInvokeAbilityGroup(0.2f);
		invokeActionInvokeAbilityGroupController.StartChangeActionAbilitySlotGroup(0.2f);
		while (invokeActionAbilitySlotGroupController.IsChangeActionInvokeAbilityGroup())
		{
			yield return null;
		}
		invokeActionInvokeAbilityGroupController.SetupInvokeActionAbility(abilitySlotButtons[slotIndex].thisSlot);
		yield return null;
		invokeActionAbilitySlotGroupController.Hide();
		yield return null;
		yield return StartCoroutine(invokeActionInvokeAbilityGroupController.InvokeActionAbilityOpen());
		isInvokeAbilitySlotAction = false;
		yield return true;
	}

	internal IEnumerator ReturnBackSlots()
	{
		// A second call while a return is in progress exits immediately.
		if (!isReturnBackSlots)
		{
			isReturnBackSlots = true;
			while (isInvokeAbilitySlotAction)
			{
				yield return 0;
			}
			invokeActionAbilitySlotGroupController.ReturnBack();
			invokeActionInvokeAbilityGroupController.ReturnBack();
			// Besides the UI, this clears the ability-invoke state in BreakingSightManager and the
			// NPC-invoke flag.
			BreakingSightManager.Instance.isAbilityInvoke = false;
			isSummonedNpcAbilityInvoke = false;
			isReturnBackSlots = false;
			yield return true;
		}
	}

	internal void ThrowAbility(int slotIndex, int abilityIndex, bool failed)
	{
		// The ability-group animation runs for both outcomes. Name and flash effects are shown
		// only on success.
		invokeActionInvokeAbilityGroupController.InvokeAbilityAction(abilityIndex, failed);
		Ability ability = abilitySlotButtons[slotIndex].thisSlot.slot[abilityIndex];
		if (!failed)
		{
			ShowAbilityName(ability);
			ShowAbilityFlashEffect(ability);
		}
		else
		{
			ShowAbilityFailedEffect(ability);
		}
	}

	/// <summary>
	/// NPC abilities skip the slot-group animation and only show the name and flash on success.
	/// </summary>
	internal void ThrowNpcAbility(Ability ability, bool failed)
	{
		if (!failed)
		{
			ShowAbilityName(ability);
			ShowAbilityFlashEffect(ability);
		}
	}

	internal void ShowAbilityName(Ability ab)
	{
		// Each new label appears 120 units below the top anchor. Older labels move up, so the
		// newest always sits at the bottom.
		Vector3 position = base.transform.InverseTransformPoint(topAnchor.position) + Vector3.down * 120f;
		GameObject gameObject = Utility.Instantiate(base.gameObject, invokedAbilityNameSource.gameObject, position, Quaternion.identity);
		gameObject.transform.localScale = Vector3.one;
		InvokedAbilityName component = gameObject.GetComponent<InvokedAbilityName>();
		component.Init(ab.abilityName);
		for (int i = 0; i < abilityNameList.Count; i++)
		{
			abilityNameList[i].MoveUp();
		}
		abilityNameList.Add(component);
	}

	internal void ShowAbilityName(string name)
	{
		Vector3 position = base.transform.InverseTransformPoint(topAnchor.position) + Vector3.down * 120f;
		GameObject gameObject = Utility.Instantiate(base.gameObject, invokedAbilityNameSource.gameObject, position, Quaternion.identity);
		gameObject.transform.localScale = Vector3.one;
		InvokedAbilityName component = gameObject.GetComponent<InvokedAbilityName>();
		component.Init(name);
		for (int i = 0; i < abilityNameList.Count; i++)
		{
			abilityNameList[i].MoveUp();
		}
		abilityNameList.Add(component);
		// When the game constant equals 1, enemy ability names use the enemy background sprite.
		int intValue = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_ABILITY_NAME_DISP_COLOR").IntValue;
		if (intValue == 1)
		{
			UISprite componentInChildren = gameObject.GetComponentInChildren<UISprite>();
			componentInChildren.spriteName = "uiSkillNameEnemyBase";
		}
	}

	internal void ShowAbilityFlashEffect(Ability ab)
	{
		MissionCamera instance = MissionCamera.Instance;
		// The flash is parented to the camera 2 units ahead of it. It is tinted with the ability
		// colour on its root particle system and on direct children only.
		abilityFlashEffectObject = Utility.Instantiate(instance.gameObject, abilityFlashEffectPrefab);
		abilityFlashEffectObject.transform.localScale = Vector3.one;
		abilityFlashEffectObject.transform.localPosition = new Vector3(0f, 0f, 2f);
		ParticleSystem component = abilityFlashEffectObject.GetComponent<ParticleSystem>();
		if (component != null)
		{
			Color abilityColor = ab.GetAbilityColor();
			component.startColor = abilityColor;
			foreach (Transform item in abilityFlashEffectObject.transform)
			{
				ParticleSystem component2 = item.gameObject.GetComponent<ParticleSystem>();
				if (component2 != null)
				{
					component2.startColor = abilityColor;
				}
			}
		}
	}

	internal void ShowAbilityFailedEffect(Ability ab)
	{
	}

	internal void ShowCriticalHitEffect()
	{
		// Shares the field with the ability flash, so a critical flash spawns only while no flash
		// object remains.
		if (abilityFlashEffectObject == null)
		{
			abilityFlashEffectObject = Utility.Instantiate(base.gameObject, criticalFlashEffectPrefab);
			abilityFlashEffectObject.transform.localScale = Vector3.one;
		}
	}

	internal IEnumerator ShowAbiltyTargetSight(EnemyCommonData target, bool forceDraw)
	{
		if (mission.raidMission)
		{
			yield break;
		}
		// The existing sight is kept when it already marks this target, unless forceDraw is set.
		if (theSight != null && theSight.enemySelf == target && !forceDraw)
		{
			yield break;
		}
		HideAbilityTargetSight();
		Camera guiCamera = mission.guiCamera;
		Camera mainCamera = mission.mainCamera;
		if (target == null || show)
		{
			yield break;
		}
		BoxCollider collider = target.gameObject.GetComponent<BoxCollider>();
		// Projects the collider's centre height from the main camera's viewport into the GUI
		// camera's world, then fixes z at -10 so it draws over the scene.
		Vector3 pos = target.transform.TransformPoint(Vector3.up * collider.center.y);
		pos = mainCamera.WorldToViewportPoint(pos);
		pos = guiCamera.ViewportToWorldPoint(pos);
		pos.z = -10f;
		GameObject sight = UnityEngine.Object.Instantiate(targetSightSource, pos, Quaternion.identity) as GameObject;
		theSight = sight.GetComponent<AbilityTargetSight>();
		show = true;
		yield return true;
	}

	internal void HideAbilityTargetSight()
	{
		show = false;
		// theSight keeps its reference, but after destruction it compares equal to null.
		if (theSight != null)
		{
			UnityEngine.Object.Destroy(theSight.gameObject);
		}
	}

	internal void ShowAbilityButtons()
	{
		int exists = 0;
		if (mission.thePlayer.ability.abilitySlots != null)
		{
			exists = mission.thePlayer.ability.abilitySlots.Length;
		}
		int i;
		for (i = 0; i < exists; i++)
		{
		}
	}

	internal void AddHitCount()
	{
		hits++;
		// The counter appears only from the second hit; one hit updates the number without showing
		// it.
		if (hits > 1 && !hitsCounter.shown)
		{
			hitsCounter.Show();
		}
		hitsCounter.UpdateTheNumber(hits);
	}

	/// <summary>
	/// Resets the hit count, hides the counter if it is visible, and clears the auto-use sequence.
	/// </summary>
	internal void EndChain()
	{
		hits = 0;
		if (hitsCounter.shown)
		{
			hitsCounter.Hide();
		}
		EndAbilitySequence();
	}

	internal AbilitySlotType GetTargetWeakPoint(CombatAttributes targetEnemy)
	{
		// Picks the most negative resistance. Strict comparison means ties go to the earlier
		// element in the order Fire, Ice, Thunder, Wind, Light, Dark. For example, Fire -20, Ice
		// -30 and Dark -30 give Ice. With no negative resistance the result is Null.
		AbilitySlotType result = AbilitySlotType.Null;
		int num = 0;
		int fIRE_RESISTANCE = targetEnemy.FIRE_RESISTANCE;
		if (fIRE_RESISTANCE < 0)
		{
			num = 0 - fIRE_RESISTANCE;
			result = AbilitySlotType.Fire;
		}
		int iCE_RESISTANCE = targetEnemy.ICE_RESISTANCE;
		if (iCE_RESISTANCE < 0 && 0 - iCE_RESISTANCE > num)
		{
			num = 0 - iCE_RESISTANCE;
			result = AbilitySlotType.Ice;
		}
		int tHUNDER_RESISTANCE = targetEnemy.THUNDER_RESISTANCE;
		if (tHUNDER_RESISTANCE < 0 && 0 - tHUNDER_RESISTANCE > num)
		{
			num = 0 - tHUNDER_RESISTANCE;
			result = AbilitySlotType.Thunder;
		}
		int wIND_RESISTANCE = targetEnemy.WIND_RESISTANCE;
		if (wIND_RESISTANCE < 0 && 0 - wIND_RESISTANCE > num)
		{
			num = 0 - wIND_RESISTANCE;
			result = AbilitySlotType.Wind;
		}
		int lIGHT_RESISTANCE = targetEnemy.LIGHT_RESISTANCE;
		if (lIGHT_RESISTANCE < 0 && 0 - lIGHT_RESISTANCE > num)
		{
			num = 0 - lIGHT_RESISTANCE;
			result = AbilitySlotType.Light;
		}
		int dARK_RESISTANCE = targetEnemy.DARK_RESISTANCE;
		if (dARK_RESISTANCE < 0 && 0 - dARK_RESISTANCE > num)
		{
			num = 0 - dARK_RESISTANCE;
			result = AbilitySlotType.Dark;
		}
		return result;
	}

	internal AbilitySlotButton SelectBestChain(AbilitySlotType slotType)
	{
		int num = 0;
		AbilitySlotButton result = null;
		// Among buttons of the requested type, keeps the one with the highest magic attack power,
		// with ties going to the first. Returns null when none match. Every button must exist.
		for (num = 0; num < abilitySlotButtons.Length; num++)
		{
			AbilitySlotButton abilitySlotButton = abilitySlotButtons[num];
			if (slotType == abilitySlotButton.abilitySlotType)
			{
				if (result != null)
				{
					int magicAttackPower = AbilitySlotClassifier.GetMagicAttackPower(abilitySlotButton.thisSlot.slot);
					if (magicAttackPower > AbilitySlotClassifier.GetMagicAttackPower(result.thisSlot.slot))
					{
						result = abilitySlotButton;
					}
				}
				else
				{
					result = abilitySlotButton;
				}
			}
		}
		return result;
	}

	internal void HighlightBestChain(EnemyCommonData enemy)
	{
		if (enemy != null)
		{
			AbilitySlotType targetWeakPoint = GetTargetWeakPoint(enemy.attribute);
			AbilitySlotButton abilitySlotButton = SelectBestChain(targetWeakPoint);
			AbilitySlotButton[] array = abilitySlotButtons;
			// Only the best button is highlighted. If no slot matches the weakness, the best is
			// null and every highlight is switched off.
			foreach (AbilitySlotButton abilitySlotButton2 in array)
			{
				if (abilitySlotButton != abilitySlotButton2)
				{
					abilitySlotButton2.EndHighlightEffect();
				}
				else
				{
					abilitySlotButton2.StartHighlightEffect();
				}
			}
		}
		else
		{
			AbilitySlotButton[] array2 = abilitySlotButtons;
			foreach (AbilitySlotButton abilitySlotButton3 in array2)
			{
				abilitySlotButton3.EndHighlightEffect();
			}
		}
	}
}
