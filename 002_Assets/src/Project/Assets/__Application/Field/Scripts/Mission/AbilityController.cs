/*
 * Manages one mission character's abilities. It builds chains of ability buttons into slots from
 * deck data or debug data, attaches components for auto abilities, and runs a cycle of preparing
 * and then invoking an ability. Setup runs SetAbilities or InitializeDebugAbilities. These fill
 * autoAbilitySlot and abilitySlots, call SetAutoAbilities and SetupDodge, and then call
 * InitializeAbilities to compute each chain's total prepare time and cooldown. In battle a slot is
 * chosen through SelectAbilitySlot, and SetAbilityToUse points sequence at that slot's chain while
 * Update counts prepareTime down. Invoke then fires sequence[chainIndex] through MakeEffect, and
 * Reset returns the controller to Idle. Each nested abilitySlot keeps its own cooldown timer,
 * which Update advances every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Start caches the MissionController and AbilityManager singletons. The setup methods fetch them
/// again when they are still null, so setup also works when it is called before Start has run.
/// </summary>
[System.Serializable]
internal class AbilityController : MonoBehaviour {

	// 各プレイヤーキャラにアタッチされるアビリティコントローラ

	//////////////////////////////////////////////
	// 外部ファクター
	[SerializeField] internal PlayerCharacterOnMission thisPlayer;
	
	//////////////////////////////////////////////
	// バトルデッキ
	internal BattleDeckData deckData;

	//////////////////////////////////////////////
	// オート・アビリティスロット
	internal List<BattleAbilityData> equipAttachAutoAbilityDataList;

	/// <summary>
	/// Holds one entry per command slot, and each entry holds a chain of Ability buttons. The
	/// indices returned by the Select methods and stored in slotIndex refer to this array.
	/// </summary>
	internal abilitySlot[] abilitySlots;
	/// <summary>
	/// Auto abilities from the deck or debug data come first, followed by those from
	/// equipAttachAutoAbilityDataList. In the debug path, an entry whose ID is 0 stays null.
	/// </summary>
	internal Ability[] autoAbilitySlot;
	/// <summary>
	/// This class only reads and destroys this field. While it is null, SelectLimitBreakAbility
	/// returns a fallback Ability with abilityID 1.
	/// </summary>
	internal Ability limitBreakAbility;

	//////////////////////////////////////////////
	// 準備したアビリティ列
	internal Ability[] sequence;
	/// <summary>
	/// Runs parallel to sequence. SetFlagsOnSequence sets entry i to true when sequence[i] was
	/// available at preparation time. The single-ability breaking and limit-break sequences always
	/// set the flag to true.
	/// </summary>
	internal bool[] flagOnSequence;

	//////////////////////////////////////////////
	// 外部コンポーネント
	internal AbilityManager manager;
	/// <summary>
	/// Supplies thePlayer, which decides whether slot UI, the AbilityManager calls and the
	/// breaking-sight abilities apply to this character.
	/// </summary>
	internal MissionController controller;

	//////////////////////////////////////////////
	// 戦闘ステータス
	internal AbilityStatus status {
		get {
			return _status;
		}
		// Every assignment goes through ChangeState, which writes only when the value differs.
		// InvokeFailed sets Resulted and Reset sets Idle this way.
		set {
			ChangeState (value);
		}
	}
	private AbilityStatus _status;
	internal void ChangeState (AbilityStatus state) {
		if (_status != state) {
			_status = state;
		}
	}

	/// <summary>
	/// Reset writes Idle and InvokeFailed writes Resulted through the status property.
	/// </summary>
	internal enum AbilityStatus {
		Idle,
		Start,
		Resulted
	}

	//////////////////////////////////////////////
	// デバッグ値
	private DebugMissionData debugData;

	//////////////////////////////////////////////
	// アビリティ番号
	internal int slotIndex;
	/// <summary>
	/// Holds the number of abilities left in the current sequence. GoNext decrements it while it
	/// increments chainIndex, so from preparation until Reset or Cancel, chainIndex + chainCount
	/// equals the length of the sequence.
	/// </summary>
	internal int chainCount;
	/// <summary>
	/// Gives the position in sequence of the ability that Invoke fires next. When it reaches
	/// sequence.Length, Invoke cancels instead of firing.
	/// </summary>
	internal int chainIndex;
	internal bool magic = true;
	internal bool burstOn;
	internal bool blocked;
	/// <summary>
	/// Is true for the breaking-sight and limit-break sequences. It stops Invoke from calling
	/// ThrowAbility and stops Reset from restoring slot UI. Reset clears it.
	/// </summary>
	internal bool hasNoIcon;
	/// <summary>
	/// While this is true and the battle timer runs, Update lowers prepareTime. SetAbilityToUse
	/// sets it, and Invoke and Reset clear it.
	/// </summary>
	internal bool preparing;
	/// <summary>
	/// Multiplies how fast prepareTime falls. For example, at speed 1.5 a preparation of 3 s runs
	/// out after 2 s of real time.
	/// </summary>
	internal float preparingSpeed = 1;
	/// <summary>
	/// Starts at the slot's wholePrepareTime and counts down. Update does not clamp it, so it can
	/// go below zero.
	/// </summary>
	internal float prepareTime;
	/// <summary>
	/// Holds the GameObject that MakeEffect last created to carry the AbilityEffect component.
	/// </summary>
	internal GameObject effect;

	//////////////////////////////////////////////
	// アビリティ対象
	internal CombatAttributes abilityTarget;

	//////////////////////////////////////////////
	// アビリティ補助
	internal Ability breakingAbility;
	/// <summary>
	/// SetAbilitiesForBreakingSight adds this field and its two neighbours as extra Ability
	/// components on this GameObject, and PrepareBreakingAttack picks one of them by sight mode.
	/// </summary>
	internal Ability killingAbility;
	internal Ability adHocEffectAbility;

	//////////////////////////////////////////////
	// フラグ
	internal bool summoning;

	//////////////////////////////////////////////
	// 発動中のアビリティエフェクト
	protected AbilityEffect abilityEffectSubstance;

	/// <summary>
	/// MakeEffect sets this. StopLastAbilityEffect clears it unless the ability ID lies in the
	/// range that method keeps.
	/// </summary>
	internal AbilityEffect CurrentAbilityEffect {
		get {
			return abilityEffectSubstance;
		}
	}

	//////////////////////////////////////////////
	// 回避
	internal bool IsEnableDodge {
		get {
			return isEnableDodge;
		}
	}

	/// <summary>
	/// Gives the fill fraction of the dodge gauge as elapsed time over the interval, clamped to
	/// 0..1. For example, 3 s elapsed of a 6 s interval gives 0.5. When no interval is set, the
	/// gauge reads 0.
	/// </summary>
	internal float GetDodgeButtonGaugeRatio {
		get {
			if (dodgeIntervalTime > 0f) {
				return Mathf.Clamp01 (dodgeIntervalElapsedTime / dodgeIntervalTime);
			}
			return 0f;
		}
	}

	/// <summary>
	/// Turns true once the elapsed time reaches the interval. SetupDodge starts the gauge full and
	/// ResetDodge empties it.
	/// </summary>
	internal bool IsEnableDodgeInvoke {
		get {
			if (dodgeIntervalTime > 0f) {
				return dodgeIntervalElapsedTime >= dodgeIntervalTime;
			}
			return false;
		}
	}

	//////////////////////////////////////////////
	// Updateまでに何かする
	internal virtual void Start () {

		controller = MissionController.Instance;
		manager = AbilityManager.Instance;
	}

	//////////////////////////////////////////////
	// アビリティ管理
	internal virtual void Update () {

		// Advances the cooldown of every slot each frame. A slot's CoolItDown returns at once
		// unless that slot's own cooldown is running.
		if (abilitySlots != null && abilitySlots.Length > 0) {
			foreach (abilitySlot theSlot in abilitySlots) {
				theSlot.CoolItDown ();
			}
		}
		// The countdown runs only while the battle timer is enabled, so prepareTime holds still
		// while the battle timer is off.
		if (preparing && MissionController.Instance.IsBattleTimerEnable()) {
			prepareTime -= (Time.deltaTime * preparingSpeed);
		}

		// Scales dodge recharge by the owner's ability cooldown speed, the same multiplier that
		// slot cooldowns use. For example, speed 2 refills a 6 s interval in 3 s. Without an
		// attribute, recharge runs at real time.
		if (this.isEnableDodge && MissionController.Instance.IsBattleTimerEnable()) {
			if (this.thisPlayer.attribute != null) {
				this.dodgeIntervalElapsedTime += Time.deltaTime * thisPlayer.attribute.GetAbilityCoolDownSpeed ();
			} else {
				this.dodgeIntervalElapsedTime += Time.deltaTime;
			}
		}
	}

	//////////////////////////////////////////////
	// アビリティ終了
	internal virtual void OnDestroy () {
		
		// Destroys every button GameObject this controller created or added and nulls the
		// references. After SetAbilityToUse, sequence is the same array as a slot's chain, so
		// nulling its entries also nulls them in that slot, and the slot loop below skips them.
		if (sequence != null) {
			for (int i = 0; i < sequence.Length; i ++) {
				if (sequence[i] != null) {
					Destroy (sequence[i].gameObject);
					sequence[i] = null;
				}
			}
		}
		
		if (abilitySlots != null) {
			for (int i = 0; i < abilitySlots.Length; i ++) {
				if (abilitySlots[i] != null) {
					for (int j = 0; j < abilitySlots[i].slot.Length; j ++) {
						if (abilitySlots[i].slot[j] != null) {
							Destroy (abilitySlots[i].slot[j].gameObject);
							abilitySlots[i].slot[j] = null;
						}
					}
				}
			}
		}
		if (autoAbilitySlot != null) {
			for (int i = 0; i < autoAbilitySlot.Length; i ++) {
				if (autoAbilitySlot[i] != null) {
					Destroy (autoAbilitySlot[i].gameObject);
					autoAbilitySlot[i] = null;
				}
			}
		}
		if (limitBreakAbility != null) {
			Destroy (limitBreakAbility.gameObject);
			limitBreakAbility = null;
		}
		if (breakingAbility != null) {
			Destroy (breakingAbility.gameObject);
			breakingAbility = null;
		}
		if (killingAbility != null) {
			Destroy (killingAbility.gameObject);
			killingAbility = null;
		}
		if (adHocEffectAbility != null) {
			Destroy (adHocEffectAbility.gameObject);
			adHocEffectAbility = null;
		}
	}

	//////////////////////////////////////////////
	// デバッグ用アビリティデータの設定
	internal void InitializeDebugAbilities(DebugMissionData.debugPlayerData debugChara, bool isPlayer = false) {

		// オートアビリティ
		this.CopyDebugAutoAbilities(debugChara);

		// バトルアビリティ
		this.SetDebugAbilities(debugChara, isPlayer);
	}
	
	//////////////////////////////////////////////
	// デバッグ用オートアビリティをコピー
	internal void CopyDebugAutoAbilities(DebugMissionData.debugPlayerData debugChara) {
		
		// Every auto ability is a clone of this button prefab. The clone is kept hidden and
		// disabled and serves as the data carrier for its AutoAbility component.
		Ability abilityButtonTemplate = Resources.Load ("Mission/System/Ability Buttons/AbilityButtonTemplateSpriteSetter", typeof(Ability)) as Ability;
		
		//オートアビリティスロットにコピー
		int cnt = 0;
		// Debug entries fill the array first and attachment entries follow. For example, 2 debug
		// IDs and 1 attachment give length 3, with the attachment at index 2.
		// debugAutoAbilityLevels must be at least as long as debugAutoAbilitySlot.
		int debugCount = debugChara.debugAutoAbilitySlot.Length;
		int equipCnt = 0;
		if (this.equipAttachAutoAbilityDataList != null) {
			equipCnt = equipAttachAutoAbilityDataList.Count;
		}
		this.autoAbilitySlot = new Ability[debugCount + equipCnt];
		for(; cnt < debugCount + equipCnt; cnt++) {
			int autoAbilityID = 0;
			int autoAbilityLv = 0;
			if (cnt < debugCount) {
				autoAbilityID = debugChara.debugAutoAbilitySlot[cnt];
				autoAbilityLv = debugChara.debugAutoAbilityLevels[cnt];
			} else {
				// 武器アタッチメントによるオートアビリティ
				BattleAbilityData battleAbility = this.equipAttachAutoAbilityDataList[cnt - debugCount];
				autoAbilityID = battleAbility.abilityId;
				autoAbilityLv = battleAbility.abilityLv;
			}
			// An ID of 0 creates no button and leaves a null entry. SetAutoAbilities and the
			// short-cool lookup in SetWholeCoolDownTime both skip null entries.
			if(autoAbilityID != 0) {
				Ability autoAbility = Instantiate(abilityButtonTemplate, this.transform.position, Quaternion.identity) as Ability;
				autoAbility.transform.parent = this.transform.parent;
				autoAbility.icon.enabled = false;
				autoAbility.DisableButton ();
				
				AbilityData theData = Database<AbilityDatabase, AbilityData>.Get(autoAbilityID);

				autoAbility.SetAbilityData(theData, autoAbilityLv);
				autoAbility.abilityOwner = this.thisPlayer;
				autoAbilitySlot[cnt] = autoAbility;
			}
		}
		
		// オートアビリティの付与
		this.SetAutoAbilities ();

		//回避設定
		this.SetupDodge();
		
	}
	
	//////////////////////////////////////////////
	// バトルアビリティ
	internal void SetDebugAbilities(DebugMissionData.debugPlayerData debugChara, bool isPlayer) {
		
		// The debug path builds its chains from raw ability IDs and levels instead of from deck
		// data.
		Ability abilityButtonTemplate = Resources.Load ("Mission/System/Ability Buttons/AbilityButtonTemplateSpriteSetter", typeof(Ability)) as Ability;
		Ability theAbility;

		int debugSlotCount = debugChara.debugAbilitySlots.Length;

		// GraphicsLOW判定

		int targetChainCount = 999;
		// A value of 999 acts as no limit. Only characters other than the player can receive the
		// lower GRAPHICS_LOW caps.
		int targetSlotCount = 999;

		// PC以外に適用
		if (!isPlayer) {
			// A value of 1 applies the caps only in raid missions, and a value of 2 applies them
			// in every mission. Any other value leaves both limits at 999.
			int gLow = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_TRUE").IntValue;
			if (((gLow == 1) && MissionController.Instance.raidMission) ||
			    (gLow == 2)) {
				targetChainCount = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_NPC_ABILITY_CHAIN").IntValue;
				targetSlotCount = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_NPC_ABILITY_SLOT").IntValue;
			}
		}
		
		// Drops slots beyond the cap from the end. For example, 5 debug slots with a cap of 3 keep
		// slots 0 to 2.
		if (debugSlotCount > targetSlotCount) {
			debugSlotCount = targetSlotCount;
		}

		this.abilitySlots = new abilitySlot[debugSlotCount];
		
		int count = 0;
		int count2 = 0;
		int chainLength = 0;
		for (; count < debugSlotCount; count++) {
			
			abilitySlots[count] = new abilitySlot();

			// Chains are cut to their first targetChainCount abilities in the same way. level[]
			// must be at least as long as the part of slot[] that is kept.
			chainLength = debugChara.debugAbilitySlots[count].slot.Length;
			
			if (chainLength > targetChainCount) {
				chainLength = targetChainCount;
			}
			
			abilitySlots[count].slot = new Ability[chainLength];
			
			count2 = 0;

			for (; count2 < chainLength; count2++) {
				
				AbilityData abilityData = Database<AbilityDatabase, AbilityData>.Get(debugChara.debugAbilitySlots[count].slot[count2]);
				theAbility = Instantiate(abilityButtonTemplate, this.transform.position, Quaternion.identity) as Ability;
				theAbility.gameObject.name = abilityData.name;
				theAbility.transform.parent = this.transform.parent;
				// Sets the position to the difference of two points mapped into this transform's
				// local space. For an unrotated, unscaled transform, this difference is (0, -500,
				// 0).
				theAbility.transform.position = this.transform.InverseTransformPoint (Vector3.zero) - this.transform.InverseTransformPoint (new Vector3(0, 500f, 0));
				theAbility.SetAbilityData(abilityData, debugChara.debugAbilitySlots[count].level[count2]);
				// Records the button's own slot and chain position on it, so that the button can
				// later be traced back to its place here.
				theAbility.slotIndex = count;
				theAbility.chainIndex = count2;
				theAbility.abilityOwner = thisPlayer;
				theAbility.onMission = true;

				abilitySlots[count].slot[count2] = theAbility;
			}
		}
		
		// Setup can run before Start has cached these singletons, so they are fetched here when
		// they are still null.
		if (this.controller == null) {
			this.controller = MissionController.Instance;
		}
		if (this.manager == null) {
			this.manager = AbilityManager.Instance;
		}
		
		// Must run after all slots are built, because InitializeAbilities reads every chain to
		// compute its totals and initial cooldown.
		this.InitializeAbilities();
		
		// Only the player-controlled character gets its slots registered with AbilityManager and
		// receives the breaking-sight abilities. Other characters keep their buttons disabled and
		// their icons hidden.
		if (this.thisPlayer == controller.thePlayer) {
			manager.InitializeAbilitySlots (thisPlayer);
			this.SetAbilitiesForBreakingSight();
		} else {
			DisableAll ();
			HideAll ();
		}
		
	}

	//////////////////////////////////////////////
	// デッキデータからアビリティ、スロットを設定する
	internal virtual void SetAbilities(bool isPlayer = false) {

		// Builds the same structure as the debug path but from deckData, which must be set
		// beforehand.
		Ability abilityButtonTemplate = Resources.Load ("Mission/System/Ability Buttons/AbilityButtonTemplateSpriteSetter", typeof(Ability)) as Ability;
		Ability theAbility;
		BattleAbilityData theData;
		BattleDeckData battleDeckData = deckData;

		// The GRAPHICS_LOW caps below may reduce this count.
		int slotCount = battleDeckData.commandSlots.Count;

		// GraphicsLOW判定

		int targetChainCount = 999;
		int targetSlotCount = 999;

		// PC以外に適用
		if (!isPlayer) {
			int gLow = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_TRUE").IntValue;
			if (((gLow == 1) && MissionController.Instance.raidMission) ||
			    (gLow == 2)) {
				targetChainCount = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_NPC_ABILITY_CHAIN").IntValue;
				targetSlotCount = Database<GameConstantDatabase, GameConstantData>.Get("GRAPHICS_LOW_NPC_ABILITY_SLOT").IntValue;
			}
		}
		
		if (slotCount > targetSlotCount) {
			slotCount = targetSlotCount;
		}

		this.abilitySlots = new abilitySlot[slotCount];
		
		// Deck auto abilities are capped by the chain limit, not the slot limit. Attachment auto
		// abilities are appended afterwards and are never capped.
		int autoCount = battleDeckData.autoSlot.abilities.Count;
		
		if (autoCount > targetChainCount) {
			autoCount = targetChainCount;
		}

		// 武器アタッチメントによるオートアビリティ
		int equipAttachAutoAbilityCount = 0;
		if (equipAttachAutoAbilityDataList != null) {
			equipAttachAutoAbilityCount = this.equipAttachAutoAbilityDataList.Count;
		}

		this.autoAbilitySlot = new Ability[autoCount + equipAttachAutoAbilityCount];

		int count = 0;
		int count2 = 0;
		// count2 walks both parts of the auto list. Below autoCount it reads deck entries, and
		// from autoCount on it indexes the attachment list by count2 - autoCount.
		for(; count2 < autoCount + equipAttachAutoAbilityCount; count2++) {
			
			if (count2 < autoCount) {
				theData = battleDeckData.autoSlot.abilities[count2];
			} else {
				theData = this.equipAttachAutoAbilityDataList[count2 - autoCount];
			}
			
			theAbility = Instantiate(abilityButtonTemplate, this.transform.position, Quaternion.identity) as Ability;
			theAbility.gameObject.name = theData.abilityData.name;
			theAbility.transform.parent = this.transform.parent;
			theAbility.transform.position = this.transform.InverseTransformPoint (Vector3.zero) - this.transform.InverseTransformPoint (new Vector3(0, 500f, 0));
			// The button takes on the data and level of the ability. Its icon is then hidden and
			// its button disabled, so it is never shown as a command.
			theAbility.SetAbilityData(theData.abilityData, theData.abilityLv);
			theAbility.icon.enabled = false;
			theAbility.abilityOwner = thisPlayer;
			theAbility.DisableButton();
			
			autoAbilitySlot[count2] = theAbility;
		}
		
		// オートアビリティの付与
		if (autoAbilitySlot.Length > 0) {
			// Unlike the debug path, this path attaches auto abilities only when at least one
			// exists. SetupDodge still runs in either case.
			this.SetAutoAbilities ();
		}

		//回避設定
		this.SetupDodge();

		// ここからバトルアビリティ
		// バトルアビリティの付与

		for(; count < slotCount; count++) {
			// count2 is reused as the chain index, so it is reset for every slot. count still
			// starts at 0 from its declaration.
			count2 = 0;

			// A null command slot takes the else branch and becomes an empty chain.
			// InitializeAbilities then marks that chain unavailable.
			if (battleDeckData.commandSlots[count] != null) {
				autoCount = battleDeckData.commandSlots[count].abilities.Count;
				
				abilitySlots[count] = new abilitySlot();
				
				abilitySlots[count].slot = new Ability[autoCount];
				// filled counts only the non-null deck abilities, so buttons are packed without
				// gaps and chainIndex is the packed position. For example, abilities [A, null, B]
				// give the slot [A, B] with chain indices 0 and 1.
				int filled = 0;
				
				for(; count2 < autoCount; count2++) {

					if (battleDeckData.commandSlots[count].abilities[count2] != null) {
						theData = battleDeckData.commandSlots[count].abilities[count2];
						
						theAbility = Instantiate(abilityButtonTemplate, this.transform.position, Quaternion.identity) as Ability;
						theAbility.gameObject.name = battleDeckData.commandSlots[count].abilities[count2].abilityData.name;
						theAbility.transform.parent = this.transform.parent;
						theAbility.transform.position = this.transform.InverseTransformPoint (Vector3.zero) - this.transform.InverseTransformPoint (new Vector3(0, 500f, 0));
						if (theAbility == null) {
							Debug.Log ("That prefab dose not exist.");
						}
						
						theAbility.SetAbilityData(theData.abilityData, theData.abilityLv);
						
						theAbility.abilityOwner = thisPlayer;
						
						theAbility.slotIndex = count;
						theAbility.chainIndex = filled;
						theAbility.onMission = true;

						abilitySlots[count].slot[filled++] = theAbility;
					}
				}
				// Trims the unused tail that null deck entries left, so slot.Length equals the
				// number of real abilities.
				System.Array.Resize (ref abilitySlots[count].slot, filled);
			} else {
				// Keeps the invariant that every slot and its slot array are non-null, which
				// InitializeAbilities and the Select methods rely on.
				abilitySlots[count] = new abilitySlot();
				abilitySlots[count].slot = new Ability[0];
				Debug.Log ("battleDeckData.commandSlots" + count + "Null");
			}
		}

		this.InitializeAbilities();
	
		if (this.thisPlayer == controller.thePlayer) {
			manager.InitializeAbilitySlots (thisPlayer);
			this.SetAbilitiesForBreakingSight();
		} else {
			DisableAll ();
			HideAll ();
		}
	}

	//////////////////////////////////////////////
	// オートアビリティは、アタッチされる。
	private void SetAutoAbilities() {

		// Attaches one component per distinct ability ID, named AutoAbility_ plus the ID and added
		// by type name, using the highest-level copy. For example, with copies at levels 2 and 3,
		// the level-3 copy finds no other copy at level 3 or above and is attached, while the
		// level-2 copy is skipped.
		for (int i = 0, max = this.autoAbilitySlot.Length; i < max; i ++) {

			Ability theAbility = this.autoAbilitySlot[i];

			if (theAbility != null) {
				int abilityID = theAbility.abilityID;
				string componentName = "AutoAbility_" + abilityID;
				IEnumerable<Ability> dupulicateAbilities = autoAbilitySlot
						.Where(theAutoAbility => theAutoAbility != null && theAutoAbility != theAbility)
						.Where(theAutoAbility => theAutoAbility.abilityID == abilityID);
				
				if (dupulicateAbilities.ToArray().Length > 0) {
					
					Ability[] theAutoAbilities = new Ability[dupulicateAbilities.ToArray().Length];
					dupulicateAbilities.ToArray().CopyTo(theAutoAbilities, 0);
					
					dupulicateAbilities = theAutoAbilities
						.Where(theAutoAbility => theAutoAbility.LEVEL >= theAbility.LEVEL);
					
					// No other copy has an equal or higher level, so this copy is the strict
					// maximum and is attached.
					if (dupulicateAbilities.ToArray().Length == 0) {
						AutoAbility autoAbility = gameObject.AddComponent(componentName) as AutoAbility;
						autoAbility.InitAutoAbility(theAbility);
						
					} else {
						
						theAutoAbilities = new Ability[dupulicateAbilities.ToArray().Length];
						dupulicateAbilities.ToArray().CopyTo(theAutoAbilities, 0);
						
						// Reached when the other copies share only the same level. The
						// GetComponent check attaches the first tied copy and skips the rest. For
						// two level-2 copies, the first adds the component and the second finds it
						// already present.
						dupulicateAbilities = theAutoAbilities.Where(theAutoAbility => theAutoAbility.LEVEL > theAbility.LEVEL);
						if (dupulicateAbilities.ToArray().Length == 0 && gameObject.GetComponent(componentName) == null) {
							AutoAbility autoAbility = gameObject.AddComponent(componentName) as AutoAbility;
							autoAbility.InitAutoAbility(theAbility);
						}
					}
					
				} else {
					// This copy is the only one with its ID, so it is attached directly.
					AutoAbility autoAbility = gameObject.AddComponent(componentName) as AutoAbility;
					autoAbility.InitAutoAbility(theAbility);
				}
			}
		}
	}

	//////////////////////////////////////////////
	// 全アビリティを一旦使用可にする
	private void InitializeAbilities() {
		
		// Requires every abilitySlots entry and its slot array to be non-null, which both setup
		// paths ensure. The totals are added with +=, so a second call on the same slot objects
		// would add onto the existing wholePrepareTime and wholeCoolDownTime.
		for (int i = 0; i < abilitySlots.Length; i ++) {
			// Sets theOwner first because SetWholeCoolDownTime reads it.
			abilitySlots[i].theOwner = thisPlayer.attribute;
			abilitySlots[i].SetWholePrepareTime ();
			abilitySlots[i].SetWholeCoolDownTime ();

			if (abilitySlots[i].slot.Length > 0) {
				float rateMin = 1f;
				float rateMax = 1f;
				if (this.thisPlayer.IsPlayer()) {
					rateMin = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_INIT_PLAYER_ABILITY_COOLTIME_RATIO_MIN").FloatValue;
					rateMax = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_INIT_PLAYER_ABILITY_COOLTIME_RATIO_MAX").FloatValue;
				} else {
					rateMin = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_INIT_FRIEND_ABILITY_COOLTIME_RATIO_MIN").FloatValue;
					rateMax = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_INIT_FRIEND_ABILITY_COOLTIME_RATIO_MAX").FloatValue;
				}
				// The ratio is the share of cooldown treated as already elapsed when the battle
				// starts. When both bounds are 1 or more, the slot stays available with no
				// cooldown. When both are 0 or less, a full cooldown starts from zero. Otherwise a
				// random ratio in between is used; for example, 0.5 on a 20 s cooldown starts
				// timeAfterInvoked at 10 s, so the slot becomes usable 10 s in.
				if(rateMin >= 1f && rateMax >= 1f) {
					// クールタイムの消化が1以上の場合は、全くクールタイムの消化が発生していない
				} else if (rateMin <= 0f && rateMax <= 0f) {
					// クールタイムの消化が0以下の場合は、クールタイムが明けた状態
					abilitySlots[i].StartCoolDownTime();
				} else {
					// クールタイムの消化がMinとMaxの範囲ならば、間のどこかのタイミングで消化
					float ratio = UnityEngine.Random.Range(rateMin, rateMax);
					abilitySlots[i].StartCoolDownTimeRatio(ratio);
				}
			} else {
				// An empty chain is marked unavailable, so AllReady never picks it.
				abilitySlots[i].available = false;
			}

			// Only characters other than the player are classified here. AllReady rejects any slot
			// whose type is Undefined.
			if (thisPlayer != controller.thePlayer) {
				abilitySlots[i].SetSlotType();
			}
		}
		
	}

	//////////////////////////////////////////////
	// アサルトビューなアビリティはここで指定しておく
	internal void SetAbilitiesForBreakingSight() {
		// These are extra Ability components on this GameObject rather than prefab clones. Each
		// call adds three more components.
		breakingAbility = gameObject.AddComponent<Ability>();
		killingAbility = gameObject.AddComponent<Ability>();
		adHocEffectAbility = gameObject.AddComponent<Ability>();

		// Picks fixed ability data by model type and, for Chara, by weapon category. For any other
		// model type, the three components receive no data.
		if (thisPlayer.modelType == PlayerCharacterOnMission.ModelType.Chara) {
			switch (thisPlayer.attribute.weaponCategory) {
			case WeaponCategory.MagicalGun:
				breakingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50103), 1);
				killingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50104), 1);
				adHocEffectAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50106), 1);
				break;
			default:
				breakingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50101), 1);
				killingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50102), 1);
				adHocEffectAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50105), 1);
				break;
			}
		} else if (thisPlayer.modelType == PlayerCharacterOnMission.ModelType.Ace) {
			breakingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50201), 1);
			killingAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50202), 1);
			adHocEffectAbility.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(50203), 1);
		}
	}

	//////////////////////////////////////////////
	// 必要なアビリティのスロットを選ぶ
	internal int SelectAbilitySlot(NeededAbility whatNeeded) {
		
		// Returns the slot index from the matching selector, or -1 when nothing is ready. Buff and
		// Debuff use the first-ready rule. A value not listed here returns 0.
		int returnSlotID = 0;
		
		switch (whatNeeded) {
		case NeededAbility.Any:
			returnSlotID = SelectAnyAvailableSlot();
			break;
		case NeededAbility.Attack:
			returnSlotID = SelectAttackAbilitySlot();
			break;
		case NeededAbility.Heal:
			returnSlotID = SelectHealAbilitySlot();
			break;
		case NeededAbility.Buff:
			returnSlotID = SelectAnyAvailableSlot();
			break;
		case NeededAbility.Debuff:
			returnSlotID = SelectAnyAvailableSlot();
			break;
		}
		return returnSlotID;
	}

	//////////////////////////////////////////////
	// 何でもいい
	internal int SelectAnyAvailableSlot() {
		
		// Returns the lowest-index slot that passes AllReady, or -1 if none does.
		for (int i = 0, max = abilitySlots.Length; i < max; i ++) {
			if (AllReady(i)) {
				return i;
			}
		}

		return -1; //いわゆる何も選べませんでした
	}

	//////////////////////////////////////////////
	// 回復できるもの優先
	internal int SelectHealAbilitySlot() {
		
		// Picks the ready slot with the highest healing power and keeps the earlier slot when two
		// are equal. Because the comparison is strict and starts at 0, a slot with power 0 never
		// wins, so the result is -1 when no ready slot heals.
		int i = 0;
		int resultIndex = -1;
		int totalAttackPower = 0;

		for (int end = abilitySlots.Length; i < end; i ++) {
			if (AllReady(i) && totalAttackPower < GetTotalHealingPower(i)) {
				totalAttackPower = GetTotalHealingPower(i);
				resultIndex = i;
			}
		}

		return resultIndex;
	}

	//////////////////////////////////////////////
	// 回復力の算出
	internal int GetTotalHealingPower(int slotID) {

		// The loop assigns rather than adds, so the result is the INTENSITY of the last ability in
		// the chain with categoryID 4, or 0 if there is none. Every chain entry must be non-null.
		int i = 0;
		int totalHealingPower = 0;
		//回復アビリティなら
		for (int end = abilitySlots[slotID].slot.Length; i < end; i ++) {
			Ability abilityData = abilitySlots [slotID].slot [i];
			if (abilityData.categoryID == 4) {
				totalHealingPower = abilityData.INTENSITY;
			}
		}

		return totalHealingPower;
	}

	//////////////////////////////////////////////
	// バフ用スロット
	internal int SelectBuffAbilitySlot() {
		
		//誰かに掛ければいいので、OK。負荷軽減の為
		int i = 0;
		// Returns the first ready slot. When no slot is ready, the loop ends with i equal to
		// abilitySlots.Length and that value is returned instead of -1.
		for (int max = abilitySlots.Length; i < max; i ++) {
			if (AllReady(i)) {
				return i;
			}
		}
		
		return i;
	}

	//////////////////////////////////////////////
	// 攻撃力が高いもの優先
	internal int SelectAttackAbilitySlot() {
	
		// Works like SelectHealAbilitySlot: the ready slot with the largest total wins, ties keep
		// the earlier slot, and the result is -1 when no ready slot has a positive total.
		int i = 0;
		int resultIndex = -1;
		int totalAttackPower = 0;
		
		for (int end = abilitySlots.Length; i < end; i ++) {
			if (AllReady(i) && totalAttackPower < GetTotalAttackPower(i)) {
				totalAttackPower = GetTotalAttackPower(i);
				resultIndex = i;
			}
		}

		return resultIndex;
	}
	
	//////////////////////////////////////////////
	// 攻撃力の算出
	internal int GetTotalAttackPower(int slotID) {

		int i = 0;
		int totalAttackPower = 0;
		// Sums ATTACK_POWER + MAGIC_POWER over the whole chain. For example, abilities with 30+10
		// and 20+0 give 60.
		for (int end = abilitySlots [slotID].slot.Length; i < end; i ++) {
			Ability abilityData = abilitySlots [slotID].slot [i];
			totalAttackPower += abilityData.ATTACK_POWER + abilityData.MAGIC_POWER;
		}

		return totalAttackPower;
	}

	//////////////////////////////////////////////
	// 使用するアビリティ設定
	internal IEnumerator SetAbilityToUse(int slotID) {

		// This coroutine arms a slot for preparation. sequence becomes the slot's own array rather
		// than a copy, so any change to sequence entries also changes the slot.
		slotIndex = slotID;
		chainIndex = 0;
		chainCount = abilitySlots[slotID].slot.Length;
		
		sequence = abilitySlots[slotID].slot;
		flagOnSequence = new bool[chainCount];
		
		// The prepare voice plays only when the chain's total prepare time is at least 1 s.
		prepareTime = abilitySlots[slotID].wholePrepareTime;
		if (prepareTime >= 1.0f) {
			thisPlayer.PlayVoice("PC_RANDOM_BATTLE_PREPARE_ABILITY", true);
		}
		
		// flagOnSequence is allocated first, because SetFlagsOnSequence writes into it.
		SetFlagsOnSequence (chainCount);

		// 召喚
		if (sequence [0].categoryID == 8) {
			// When the first ability of the chain has category 8, the slot is marked one-time,
			// which stops CoolItDown from advancing its timer, and summoning is set.
			abilitySlots[slotID].onetimeAbility = true;
			summoning = true;
		}

		// When no target is found, the coroutine ends before preparation starts. The character
		// falls back to auto attacking and preparing stays false, while slotIndex, sequence and
		// the flags stay set.
		if (thisPlayer.targetEnemy == null) {
			thisPlayer.targetEnemy = MissionEnemyManager.Instance.GetTargetEnemy (thisPlayer);
			//ターゲットが見つからなかったら
			if (thisPlayer.targetEnemy == null) {
				thisPlayer.SetState (PlayerCharacterOnMission.PlayerState.AutoAttacking);
				yield break;
			}
		}
		// Invoke later passes this target to the new effect in MakeEffect.
		abilityTarget = thisPlayer.targetEnemy.attribute;

		// The speed is computed once per preparation, so buffs gained during preparation do not
		// change it.
		preparingSpeed = GetPreparingSpeed ();

		preparing = true;
		thisPlayer.SetState(PlayerCharacterOnMission.PlayerState.PrepareAbility);
		thisPlayer.cannotMove = true;

		yield return true;
	}

	//////////////////////////////////////////////
	// シーケンス各フラグ立て
	internal void SetFlagsOnSequence(int length) {

		// length must not exceed the size of either array. SetAbilityToUse passes chainCount,
		// which equals both sizes.
		for (int i = 0; i < length; i ++) {
			if (sequence [i].available) {
				flagOnSequence [i] = true;
			} else {
				flagOnSequence [i] = false;
			}
		}
	}

	//////////////////////////////////////////////
	// 使用可能か調べる
	internal bool AllReady(int chainIndex) {

		bool isReady = false;
		// The argument indexes abilitySlots and hides the chainIndex field. A slot counts as ready
		// only when it is available and its type is not Undefined.
		if (abilitySlots [chainIndex].available && abilitySlots [chainIndex].slotType != AbilitySlotType.Undefined) {
			// A Friendship slot is ready only when a MissionController exists and no summoned NPC
			// is present.
			if (abilitySlots [chainIndex].slotType == AbilitySlotType.Friendship) {

				// 召喚済みのNPCがすでにいるかどうか
				if (MissionController.Instance != null && ! MissionController.Instance.IsExistSummonedNPC ()) {
					isReady = true;
				}
			} else {
				isReady = true;
			}
		}
		
		return isReady;
	}

	//////////////////////////////////////////////
	// 何かしらのアビリティは使えるか
	internal bool IsAnyAvailable() {

		// Uses the same test as SelectAnyAvailableSlot and returns true as soon as any slot passes
		// it.
		int i = 0;
		for (int j = abilitySlots.Length; i < j; i ++) {
			if (AllReady (i)) {
				return true;
			}
		}

		return false;
	}

	//////////////////////////////////////////////
	// 準備速度
	internal float GetPreparingSpeed() {
		
		// The Haste and both Manafont intensities add up as percentages. For example, Haste 20 and
		// Manafont 30 give 1.0 × 150 / 100 = 1.5. A successful FastCast roll, or any active
		// Ace_FastCast, replaces the result with 10.
		float speed = 1.0f;
		int rate = 0;
		
		//Haste
		if(this.thisPlayer.IsEnableBuff(BattleBuffType.Haste)) {
			Haste theBuff = this.thisPlayer.GetEnableBuff(BattleBuffType.Haste) as Haste;
			rate += theBuff.Intensity;
		}
		
		//RaidJobManafont
		if(this.thisPlayer.IsEnableBuff(BattleBuffType.RaidJobManafont)) {
			Manafont theBuff = this.thisPlayer.GetEnableBuff(BattleBuffType.RaidJobManafont) as Manafont;
			rate += theBuff.Intensity;
		}
		
		//RaidJobManafont
		if(this.thisPlayer.IsEnableBuff(BattleBuffType.RaidJobManafont_FromAnotherPlayer)) {
			Manafont_FromAnotherPlayer theBuff = this.thisPlayer.GetEnableBuff(BattleBuffType.RaidJobManafont_FromAnotherPlayer) as Manafont_FromAnotherPlayer;
			rate += theBuff.Intensity;
		}
		
		speed = speed * (100 + rate)/100f;
		
		//FastCast
		if(this.thisPlayer.IsEnableBuff(BattleBuffType.FastCast)) {
			FastCast theBuff = this.thisPlayer.GetEnableBuff(BattleBuffType.FastCast) as FastCast;
			// Range(0, 100) on integers yields 0 to 99. An intensity of 25 therefore succeeds 25%
			// of the time, and an intensity of 100 or more always succeeds.
			int rand = UnityEngine.Random.Range(0, 100);
			if(rand < theBuff.Intensity) {  //ファストキャスト（SKILL-2-301）の強度を参照して発動判定
				speed = 10f;
			}
		}

		//Ace_FastCast
		if(this.thisPlayer.IsEnableBuff(BattleBuffType.Ace_FastCast)) {
			speed = 10f;
		}

		return speed;
	}

	//////////////////////////////////////////////
	// アサルトビューな攻撃準備
	internal void PrepareBreakingAttack(BreakingSight.SightMode mode) {
		// Replaces sequence with a new one-element array instead of pointing at a slot. hasNoIcon
		// keeps Invoke and Reset away from the slot UI. SetAbilitiesForBreakingSight must have run
		// first, or the chosen entry is null.
		hasNoIcon = true;
		chainIndex = 0;
		chainCount = 1;

		sequence = new Ability[1];
		flagOnSequence = new bool[1];
		
		flagOnSequence[0] = true;
		
		switch (mode) {
		case BreakingSight.SightMode.Break:
			sequence[0] = breakingAbility;
			break;
		case BreakingSight.SightMode.Kill:
			sequence[0] = killingAbility;
			break;
		case BreakingSight.SightMode.AdHoc:
			sequence[0] = adHocEffectAbility;
			break;
		default:
			sequence[0] = breakingAbility;
			break;
		}
	}

	//////////////////////////////////////////////
	//リミットブレイクアビリティの準備
	internal void PrepareLimitBreak() {
		// Sets up a one-element sequence with the same flags as PrepareBreakingAttack, holding the
		// limit-break ability.
		this.hasNoIcon = true;
		this.chainIndex = 0;
		this.chainCount = 1;

		this.sequence = new Ability[1];

		this.flagOnSequence = new bool[1];
		this.flagOnSequence[0] = true;

		this.sequence[0] = this.SelectLimitBreakAbility();
	}
	
	internal Ability SelectLimitBreakAbility() {
		if (limitBreakAbility == null) {
			// Uses abilityID 1 as the fallback, the same ID that MakeEffect uses in place of an ID
			// of 0.
			return new Ability(){abilityID = 1};
		}
		return limitBreakAbility;
	}

	//////////////////////////////////////////////
	// アビリティ発動
	internal virtual void Invoke () {
		
		// 発動失敗フラグ
		bool failed = false;

		// Clears preparing first, so Update stops counting down even when the guard below cancels.
		magic = false;
		preparing = false;
		
		// Keeps the index inside sequence. Running past the end cancels the chain and logs the
		// index instead of throwing.
		if (chainIndex >= sequence.Length) {
			Cancel ();
			string message = "Array index is out of range. : " + chainIndex;
			Debug.Log (message);
			return;
		}
		Ability ability = sequence [chainIndex];

		// Compares categoryID with the numeric value of NeededAbility.Attack, which is 1.
		if (ability.categoryID == (int)NeededAbility.Attack) {
			thisPlayer.PlayVoice("PC_RANDOM_BATTLE_MAGIC_ABILITY", true);
		}
		
		//武器が違うなら
		if (ability.categoryID == 2 &&
		    ability.weaponID != default(WeaponCategory) &&     //武器指定があり
		    ability.weaponID != thisPlayer.attribute.weaponCategory) {
			// A category-2 ability fails when it names a weapon other than the default and that
			// weapon differs from the character's weapon category. A failed invoke still throws
			// its icon but creates no effect.
			failed = true;
		}
		
		//フィニス＆テラス＆ブロックアーデ中のスカウト済みマジン使用禁止措置
		if (ability.categoryID == 8) {	//スカウト済みマジンを
			// The mission record is looked up only outside raids or when IsMissionRaid holds.
			// Otherwise missionData stays null and the category-8 restrictions below do not apply.
			MissionController controller = MissionController.Instance;
			MissionData missionData = (!controller.raidMission || controller.IsMissionRaid()) ? Database<MissionDatabase, MissionData>.Get( controller.missionStartRecieveData.missionId ) : null;
			if (missionData != null) {
                // The blockade check fails the invoke outright. Otherwise, under CheckFinis,
                // Replay areas test the user's reference episode and Episode areas test the
                // mission's episode before allowing the bond NPC.
                if ((missionData.event_raid_enemy > 0) && GameManager.CheckFinisTerraceBlockade(missionData.current_episode_id))
                {
                    //フィニス・テラス・ブロックアーデ中発動しようとしたなら
                    failed = true;
                }
                else if (GameManager.CheckFinis())
                {
					AbilityData abilityData = Database<AbilityDatabase, AbilityData>.Get(ability.GetOffsetAbilityID());	//どのマジンか
					int npcId = abilityData.GetBondNpcId();
					
					//エピソード中か
					MissionAreaData missionAreaData = Database<MissionAreaDatabase, MissionAreaData>.Get( missionData.area_id );
					if (missionAreaData.category_id == MissionAreaCategory.Replay) {
						int epId = GameManager.UserData.ReferenceValue.episode_id;
						//解禁前のエピソードのマジンだったなら
						if (! EpisodeStatusDatabase.IsEnableBondAbility(epId, npcId)) {
							failed = true;
						}
					} else if (missionAreaData.category_id == MissionAreaCategory.Episode) {
						if (! EpisodeStatusDatabase.IsEnableBondAbility(missionData.current_episode_id, npcId)) {
							failed = true;
						}
					}
				}
			}
		}
		
		// 回復以外ならディバインヒーリングを終了させる
		if (ability.categoryID != 4) {
			// Any ability whose category is not 4 asks an active DivineHealing buff to end. A
			// category-4 ability plays the heal voice instead.
			if (thisPlayer.IsEnableBuff(BattleBuffType.DivineHealing)) {
				DivineHealing manafont = thisPlayer.GetEnableBuff(BattleBuffType.DivineHealing) as DivineHealing;
				manafont.ForceEndRequest();
			}
		} else {
			thisPlayer.PlayVoice(PlayerCharacterOnMission.VoiceID.AbilityHeal, 0f);
		}
		
		// Icon-less sequences skip ThrowAbility, so the slot UI of AbilityManager is not touched.
		if (!hasNoIcon) {
			ThrowAbility(slotIndex, chainIndex, failed);
		}

		// On success the effect is created. On failure, InvokeFailed waits 0.5 s and then sets
		// status to Resulted, and no effect is created.
		if (!failed) {
			MakeEffect (ability);
		} else {
			StartCoroutine(InvokeFailed());
		}
	}
	
	/// <summary>
	/// Only the player's controller notifies AbilityManager. The manager receives the chainIndex
	/// field as the chain position.
	/// </summary>
	internal virtual void ThrowAbility(int slotIndex, int abilityIndex, bool failed) {
		if (thisPlayer == controller.thePlayer) {
			manager.ThrowAbility(slotIndex, chainIndex, failed);
		}
	}

	/// <summary>
	/// Stands in for the effect's own completion: after half a second it reports Resulted through
	/// the status property.
	/// </summary>
	private IEnumerator InvokeFailed() {

		yield return new WaitForSeconds(0.5f);

		status = AbilityStatus.Resulted;
		yield return true;
	}

	/// <summary>
	/// Advances without a bounds check. Invoke's guard cancels the chain once chainIndex passes the
	/// end.
	/// </summary>
	internal void GoNext() {
		chainIndex ++;
		chainCount --;
	}
	
	/// <summary>
	/// Returns null when no sequence is set, for example after Cancel or Reset. Otherwise
	/// chainIndex must lie inside sequence.
	/// </summary>
	internal Ability GetPreparedAbility() {
		Ability ability = null;
		//エラーが出たので
		if (sequence != null) {
			ability = sequence [chainIndex];
		}

		return ability;
	}

	/// <summary>
	/// Looks backwards along the chain. An offset of 1 returns the ability just before the current
	/// one.
	/// </summary>
	internal Ability GetPreparedAbility(int offset) {
		Ability ability = sequence [chainIndex - offset];
		
		return ability;
	}

	// アビリティエフェクトの生成
	internal virtual void MakeEffect(Ability ability) {

		// The type of the effect component is found by name. IDs below 1000 are padded to four
		// digits, so 12 becomes AbilityEffect_0012, while 51001 becomes AbilityEffect_51001.
		int abilityID = ability.abilityID;
		if (abilityID == 0) {
			// リミットブレイクなら
			abilityID = 1;
		}

		// 文字列数値化
		string effectID;
		if (abilityID < 1000) {
			effectID = string.Format ("{0:d4}", abilityID);
		} else {
			effectID = abilityID.ToString ();
		}

		// 名前
		effectID = "AbilityEffect_" + effectID;
		// The effect object is created as a child of the player's transform.
		effect = new GameObject (effectID);
		effect.transform.parent = this.thisPlayer.transform;
		
		// 新しいコンポーネントを加える前に
		StopLastAbilityEffect ();

		// The previous effect is stopped before this field is overwritten, so it is not lost while
		// still running. The new effect receives this controller, the ability, the caster's
		// attribute and abilityTarget.
		this.abilityEffectSubstance = effect.AddComponent (effectID) as AbilityEffect;
		this.abilityEffectSubstance.StartEffect (this, ability, this.thisPlayer.attribute, this.abilityTarget);
	}

	internal bool isBlocked () {
		// ここは常にfalseです
		bool result = false;
		
		return result;
	}
	
	/// <summary>
	/// Clears the sequence and its counters but, unlike Reset, leaves status, preparing,
	/// prepareTime and the slot UI as they are.
	/// </summary>
	internal void Cancel () {
		chainIndex = 0;
		chainCount = 0;
		sequence = null;
		blocked = false;
	}

	//////////////////////////////////////////////
	// 再使用可能にする
	internal void Reset() {
		// Fetches the singletons when they are still null, because Reset can run on a controller
		// whose Start has not yet cached them.
		if (this.controller == null) {
			this.controller = MissionController.Instance;
		}
		if (this.manager == null) {
			this.manager = AbilityManager.Instance;
		}

		StopLastAbilityEffect ();

		// Restores the slots and hides the target sight only for the player's controller, and only
		// when the finished sequence came from a slot.
		if (! hasNoIcon && thisPlayer == controller.thePlayer) {
			manager.StartCoroutine(manager.ReturnBackSlots());
			manager.StartCoroutine(manager.ShowAbiltyTargetSight(this.thisPlayer.targetEnemy, false));
		}
		
		// Runs before chainIndex is zeroed below. When chainIndex is 4 or more and the Finisher
		// buff is active, the breaking sight opens on the current target.
		if (chainIndex > 3 && thisPlayer.IsEnableBuff(BattleBuffType.Finisher)) {
			BreakingSightManager.Instance.ShowBreakingSight(this.thisPlayer.targetEnemy);
		}
		
		hasNoIcon = false;
		burstOn = false;
		prepareTime = 0f;
		slotIndex = 0;
		chainIndex = 0;
		chainCount = 0;
		sequence = null;
		blocked = false;
		magic = false;
		preparing = false;
		// Tells AbilityManager the chain has ended, again only for the player's controller.
		if (thisPlayer == controller.thePlayer) {
			manager.EndChain ();
		}
		
		// Setting Idle last marks the controller as ready for the next slot selection.
		status = AbilityStatus.Idle;
	}

	//////////////////////////////////////////////
	// 再使用可能にする
	internal void ResetAllSlotCoolDown() {

		// Makes every slot available at once and also refills the dodge gauge.
		if (this.abilitySlots != null && this.abilitySlots.Length > 0) {
			foreach (abilitySlot theSlot in this.abilitySlots) {
				theSlot.ResetCoolDownTime();
			}
		}

		//回避も初期化する
		this.dodgeIntervalElapsedTime = this.dodgeIntervalTime;
	}


	//////////////////////////////////////////////
	// エフェクトがかかるなら前のエフェクトは破棄する
	internal void StopLastAbilityEffect() {
		if (this.abilityEffectSubstance != null) {
			// An effect whose ability ID lies from 60000 to 61999 is left running and stays
			// referenced. Any other effect is terminated and dropped.
			if(this.abilityEffectSubstance.Ability.abilityID < 60000 || 
			   this.abilityEffectSubstance.Ability.abilityID >= 62000) {

				this.abilityEffectSubstance.Terminated ();
				this.abilityEffectSubstance = null;
			}
		}
	}

	//////////////////////////////////////////////
	//スロットの開閉
	internal IEnumerator ExtendSlot(int index) {

		// Fans chain buttons 1 to n-1 upward from button 0 in steps of 90 local units over 0.2 s.
		// For example, the button at i = 2 moves to button 0's local position plus (0, 180, 0).
		// originalPos records where each button started.
		abilitySlots[index].state = AbilitySlotStatus.Showing;
		int i = 1;
		Ability[] theSlot = abilitySlots[index].slot;
		while (i < theSlot.Length) {
			theSlot[i].originalPos = theSlot[i].transform.position;
			theSlot[i].gameObject.collider.enabled = true;

			iTween.MoveTo(theSlot[i].gameObject, iTween.Hash("position", theSlot[0].gameObject.transform.localPosition + (Vector3.up * 90 * i), "time", 0.2f, "islocal", true));
            i ++;
		}
		
		// 再生完了を待つ
		yield return new WaitForSeconds(0.22f);
		
		// The 0.22 s wait outlasts the 0.2 s tween, so the state becomes Show only after the
		// buttons have arrived.
		abilitySlots[index].state = AbilitySlotStatus.Show;
		yield return true;
	}

	//////////////////////////////////////////////
	// アビリティスロットすべての有効化
	internal void EnableAll() {
		// Stops at the first null slot and leaves the later slots untouched.
		for (int i = 0, max = abilitySlots.Length; i < max; i ++) {
			if (this.abilitySlots[i] == null) {
				return;
			}
			for (int j = 0, maxj = this.abilitySlots[i].slot.Length; j < maxj; j ++) {
				this.abilitySlots [i].slot [j].EnableButton ();
			}
		}
	}
	
	//////////////////////////////////////////////
	// アビリティスロットすべての無効化
	internal void DisableAll() {
		// Has no null check, so every slot and its slot array must exist.
		for (int i = 0, max = abilitySlots.Length; i < max; i ++) {
			
			for (int j = 0, maxj = this.abilitySlots[i].slot.Length; j < maxj; j ++) {
				this.abilitySlots [i].slot [j].DisableButton ();
			}
		}
	}
	
	//////////////////////////////////////////////
	// アビリティスロットすべてを非表示にする
	internal void HideAll() {
		// Hides only the icons. The buttons' enabled state stays as it was.
		for (int i = 0, max = abilitySlots.Length; i < max; i ++) {
			for (int j = 0, maxj = this.abilitySlots[i].slot.Length; j < maxj; j ++) {
				this.abilitySlots [i].slot [j].icon.enabled = false;
			}
		}
	}

	/// <summary>
	/// 回避スキルの設定
	/// </summary>
	private void SetupDodge () {
		// Turns dodge off, then turns it on only when the GetIntoDodgeSkill buff is active at
		// setup time. A buff gained later has no effect until setup runs again.
		this.isEnableDodge = false;
		this.dodgeIntervalTime = 0f;
		if( this.thisPlayer.IsEnableBuff(BattleBuffType.GetIntoDodgeSkill) ) {
			GetIntoDodgeSkill theBuff = this.thisPlayer.GetEnableBuff(BattleBuffType.GetIntoDodgeSkill) as GetIntoDodgeSkill;
			this.isEnableDodge = true;
			this.dodgeIntervalTime = theBuff.DodgeIntervalTime;//クールタイムと回避時間は同一になっていない設計のため、分けて計算しなければならない。
			this.dodgeIntervalElapsedTime = this.dodgeIntervalTime;//始めから使える状態
		}
	}

	/// <summary>
	/// 回避の経過時間をリセットする
	/// </summary>
	internal void ResetDodge () {
		// Empties the gauge. Update refills it while dodge is enabled.
		this.dodgeIntervalElapsedTime = 0f;
	}

	protected bool isEnableDodge; //回避ボタンが使えるかどうか
	/// <summary>
	/// A value of 0 means dodge is not set up, and both gauge properties then report empty or
	/// false.
	/// </summary>
	protected float dodgeIntervalTime; //回避の間隔
	protected float dodgeIntervalElapsedTime; //回避の経過時間
	
	// アビリティスロットの状態
	internal enum AbilitySlotStatus {
		Idle,
		Showing,
		Show,
		Hiding
	}

	// 戦闘中にアビリティスロットの状態を処理する
	[System.Serializable]
	internal class abilitySlot
	{
		/// <summary>
		/// InitializeAbilities sets this. CoolItDown uses it to scale cooldown speed, and
		/// SetWholeCoolDownTime uses it to decide whether the friend ratio applies.
		/// </summary>
		internal CombatAttributes theOwner;
		
		internal AbilitySlotStatus state;

		internal Ability[] slot;
		internal int totalAP;
		
		internal float wholeCoolDownTime;
		internal float wholePrepareTime;
		/// <summary>
		/// Holds the cooldown time elapsed so far. The cooldown ends once it reaches
		/// wholeCoolDownTime.
		/// </summary>
		internal float timeAfterInvoked;

		internal bool available = true;     //アビリティの詠唱可能状態
		
		internal bool coolDownNow;          //クールダウン中？
		internal int chainLength;

		internal bool onetimeAbility;       //ワンタイムなアビリティ

		/// <summary>
		/// SetSlotType fills this for characters other than the player. AllReady treats Undefined
		/// as never ready.
		/// </summary>
		public AbilitySlotType slotType;

		/// <summary>
		/// A slot with an empty chain keeps its current type.
		/// </summary>
		internal void SetSlotType() {
			if (slot.Length > 0) {
				slotType = AbilitySlotClassifier.ClaasifyTheSlot(slot);
			}
		}

		/// <summary>
		/// Adds up the prepare time of every ability in the chain. For example, 1.5 s, 2 s and 0.5
		/// s give 4 s. The sum is added onto the existing value.
		/// </summary>
		internal void SetWholePrepareTime () {
			// チェーン数確定
			chainLength = slot.Length;
			if (chainLength == 0) {
				return;
			}
			for(int i = 0; i < chainLength; i ++) {
				// 準備時間の合計
				wholePrepareTime += slot[i].PREPARING_TIME;
			}
		}

		//クールタイムの合計
		internal void SetWholeCoolDownTime () {
			
			// The longest cooldown counts in full and every other cooldown is multiplied by the
			// chain factor. For example, cooldowns 10, 6 and 4 with a factor of 0.5 give 10 + 3 +
			// 2 = 15. For chains of length 1 or above 5 the factor stays 0, so only the longest
			// cooldown counts. When two cooldowns are equal, the earlier one is treated as the
			// longest.
			float max = 0;
			// チェーン数確定
			chainLength = slot.Length;
			if (chainLength == 0) {
				return;
			}
			
			float factor = 0f;
			int maxCoolDownAbilityIndex = 0;

			//チェーン数による係数を取得する
			switch (chainLength) {
			case 2:
				factor = Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_COOLDOWN_FACTOR_BY_CHAIN_2").FloatValue;
				break;
			case 3:
				factor = Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_COOLDOWN_FACTOR_BY_CHAIN_3").FloatValue;
				break;
			case 4:
				factor = Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_COOLDOWN_FACTOR_BY_CHAIN_4").FloatValue;
				break;
			case 5:
				factor = Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_COOLDOWN_FACTOR_BY_CHAIN_5").FloatValue;
				break;
			}
			for(int i = 0; i < chainLength; i ++) {
				float abilityCoolDownTime = slot[i].COOL_TIME;
				if (max < abilityCoolDownTime) {
					max = abilityCoolDownTime;
					maxCoolDownAbilityIndex = i;
				}
			}
			for(int i = 0; i < chainLength; i ++) {
				if (maxCoolDownAbilityIndex == i) {
					wholeCoolDownTime += max;
				} else {
					wholeCoolDownTime += slot[i].COOL_TIME * factor;
				}
			}

			//援軍PCはクールダウン時間に係数をかける
			if (this.theOwner != MissionController.Instance.thePlayer.attribute) {
				// Any owner other than the main player's attribute has its total multiplied by
				// FRIEND_ABILITY_COOLDOWN_RATIO.
				wholeCoolDownTime = wholeCoolDownTime * Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_ABILITY_COOLDOWN_RATIO").FloatValue;
			}
			
			//オート・アビリティ「ショートクール」(SKILL-3-203）
			Ability shortCoolAbility = null;
			// Requires the owner to have a PlayerCharacterOnMission whose ability controller
			// already has autoAbilitySlot filled. Both setup paths therefore build auto abilities
			// before InitializeAbilities runs.
			PlayerCharacterOnMission character = theOwner.GetComponent<PlayerCharacterOnMission>();
			foreach(Ability autoAbility in character.ability.autoAbilitySlot) {
				if(autoAbility != null && autoAbility.abilityID == 7202) {
					shortCoolAbility = autoAbility;
				}
			}
			if(shortCoolAbility != null) { //ショートクールオート・アビリティがセットされているなら
				// VARIABLE_1 is read as a percentage change. For example, -20 multiplies the
				// cooldown by 0.8. When several entries match, the last one is used.
				wholeCoolDownTime *= (100 + shortCoolAbility.VARIABLE_1)/100F;
			}
		}
		
		/// <summary>
		/// Returns 1 when no cooldown is running. Otherwise it returns elapsed time over total
		/// time; for example, 5 s of 20 s gives 0.25.
		/// </summary>
		internal float GetCoolDownRatio () {
			float ratio = 1;
			if (coolDownNow) {
				ratio = (float)timeAfterInvoked/(float)wholeCoolDownTime;
			}
			
			return ratio;
		}

		/// <summary>
		/// Returns only the longest single cooldown in the chain and ignores the chain factor.
		/// </summary>
		internal float GetMaxCoolDownTime () {
			float result = 0;

			for(int i = 0; i < slot.Length; i ++) {
				float abilityCoolDownTime = slot[i].COOL_TIME;
				if (result < abilityCoolDownTime) {
					result = abilityCoolDownTime;
				}
			}

			return result;
		}

		/// <summary>
		/// Update calls this every frame. Elapsed time is scaled by the owner's cooldown speed.
		/// One-time slots gain no time here, but the completion check below still runs, so the
		/// CoolTimeReduce methods can still finish their cooldown.
		/// </summary>
		internal void CoolItDown() {

			if (! coolDownNow) {
				return;
			}
			
			if (this.onetimeAbility == false && MissionController.Instance.IsBattleTimerEnable()) {
				if (this.theOwner != null) {
					timeAfterInvoked += Time.deltaTime * this.theOwner.GetAbilityCoolDownSpeed ();
				} else {
					timeAfterInvoked += Time.deltaTime;
				}
			}

			// When the cooldown completes, the timer restarts from 0 instead of keeping the
			// overshoot.
			if (timeAfterInvoked >= wholeCoolDownTime) {
				timeAfterInvoked = 0;
				coolDownNow = false;
				available = true;
			}
		}
		
		/// <summary>
		/// Starts a full cooldown and makes the slot unavailable until CoolItDown completes it.
		/// </summary>
		internal void StartCoolDownTime () {
			timeAfterInvoked = 0;
			coolDownNow = true;
			available = false;
		}
		
		/// <summary>
		/// Starts the cooldown with the given share already elapsed. For example, 0.25 on 20 s
		/// leaves 15 s to run.
		/// </summary>
		internal void StartCoolDownTimeRatio (float ratio) {
			timeAfterInvoked = wholeCoolDownTime * ratio;
			coolDownNow = true;
			available = false;
		}
		
		/// <summary>
		/// Ends any cooldown at once and makes the slot available.
		/// </summary>
		internal void ResetCoolDownTime () {
			timeAfterInvoked = 0;
			coolDownNow = false;
			available = true;
		}
		
		/// <summary>
		/// rate is a percentage of the whole cooldown. For example, 25 on a 20 s cooldown adds 5 s.
		/// The gain is checked only while coolDownNow is true.
		/// </summary>
		internal void CoolTimeReduceWithRate (float rate) {
			timeAfterInvoked += wholeCoolDownTime * rate * .01f;
		}
		
		/// <summary>
		/// Adds value directly as seconds of elapsed cooldown.
		/// </summary>
		internal void CoolTimeReduceWithValue (float value) {
			timeAfterInvoked += value;
		}
	}

	// デバッグ用アビリティスロット
	[System.Serializable]
	internal class debugAbilitySlot {

		/// <summary>
		/// The IDs in slot pair index by index with the levels in level.
		/// </summary>
		[SerializeField] internal int[] slot = new int[]{ 51001 };
		[SerializeField] internal int[] level = new int[]{ 1 };
		
		/// <summary>
		/// When the lengths differ, level is rebuilt to the length of slot and filled with 1, which
		/// discards the old levels. When the lengths match, nothing changes.
		/// </summary>
		internal void ResetAbilityLevel() {
			if(slot.Length != level.Length) {
				level = new int[slot.Length];
				for(int i = 0; i < level.Length; i ++) {
					level[i] = 1;
				}
			}
		}
	}

	// 必要なアビリティの種類
	internal enum NeededAbility {
		/// <summary>
		/// Invoke also compares the value of Attack, which is 1, with an ability's categoryID.
		/// </summary>
		Any		= 0,
		Attack	= 1,
		Heal	= 2,
		Buff	= 3,
		Debuff	= 4
	}
}
