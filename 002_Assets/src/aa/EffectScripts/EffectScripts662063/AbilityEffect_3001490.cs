/*
 * Runs a scripted boss move as a coroutine. It parks the enemy's attack timer and spawns a chant
 * effect and a card model. Once the party has settled, it locks the scene into a cutscene with
 * fixed camera shots. Random card types are dealt to the model's slots, and timed tap sights on
 * slots 4 and 5 decide which slot is used. That slot's card type indexes the parallel tables abt,
 * card_level, damage_text and the effect prefab arrays, and it drives the announcement and the
 * LocalBomb damage pass. Afterwards input, AI, camera and the attack timer are restored before End
 * is called.
 */
using System;
using System.Collections;
using UnityEngine;

internal class AbilityEffect_3001490 : AbilityEffectEx
{
	/// <summary>
	/// Lower bound for the charge wait in MakeEffect, and the gap kept between the restored
	/// ATTACK_DELAY and timeAfterLastAttack at the end.
	/// </summary>
	private const float MINIMUM_WAIT_TIME = 2.5f;

	/// <summary>
	/// Index of the card slot currently offered to the player. MakeEffect moves it from 4 to 5 to
	/// 6, and card_destroy and LocalBomb read it.
	/// </summary>
	private int card_no = 4;

	/// <summary>
	/// Maps a card type (0..5, as returned by Card_Random) to the slot type shown by
	/// AbilityInvokedCharacter.Setup.
	/// </summary>
	private AbilitySlotType[] abt = new AbilitySlotType[]
	{
		AbilitySlotType.TheEnd,
		AbilitySlotType.Fire,
		AbilitySlotType.Shock,
		AbilitySlotType.Wind,
		AbilitySlotType.Thunder,
		AbilitySlotType.Ice
	};

	/// <summary>
	/// Maps a card type to a level from 0 to 2. The level picks the announcement scale (0 gives
	/// 0.8, 2 gives 1.2, otherwise 1) and the index into effectMessagePrefab, whose three entries
	/// cover every value here.
	/// </summary>
	private int[] card_level = new int[]
	{
		2,
		1,
		0,
		1,
		1,
		1
	};

	private GameObject interruptWindow;

	private GameObject chantEffect;

	private GameObject miyuuEffectPrefab2;

	private GameObject miyuuEffectPrefab3;

	private GameObject cardObjectPrefab;

	private GameObject laserObjectPrefab;

	private GameObject[] cardEffectStPrefab;

	private GameObject[] cardEffectLpPrefab;

	private GameObject[] cardEffectDestPrefab;

	private GameObject[] cardEffectHitPrefab;

	private GameObject[] effectMessagePrefab;

	private GameObject miyuuEffect2;

	private GameObject cardObject;

	private GameObject laserObject;

	private GameObject effectMessageObj;

	/// <summary>
	/// One live effect object per card slot. Entries are replaced as the card moves through its
	/// start, loop and destroy prefabs.
	/// </summary>
	private GameObject[] cardEffect;

	private EnemyCommonData thisEnemy;

	private Transform effect_transform;

	/// <summary>
	/// Holds the enemy's ATTACK_DELAY while it is overridden with 999, so the value can be put back
	/// at the end of MakeEffect.
	/// </summary>
	private float ATTACK_DELAY_BAK;

	/// <summary>
	/// Card type (0..5) dealt to each slot. The array length equals the number of slots on the card
	/// model.
	/// </summary>
	private int[] card_state;

	private string[] damage_text;

	/// <summary>
	/// Number of card types. It sizes the four per-type prefab arrays and is the exclusive upper
	/// bound for Card_Random.
	/// </summary>
	private static readonly int card_max = 6;

	/// <summary>
	/// Releases the prefab references loaded by MakeEffect. The loop bounds match the sizes those
	/// arrays were allocated with (card_max and 3).
	/// </summary>
	internal override void OnDestroy()
	{
		this.miyuuEffectPrefab2 = null;
		this.miyuuEffectPrefab3 = null;
		this.cardObjectPrefab = null;
		this.laserObjectPrefab = null;
		for (int i = 0; i < AbilityEffect_3001490.card_max; i++)
		{
			this.cardEffectStPrefab[i] = null;
			this.cardEffectLpPrefab[i] = null;
			this.cardEffectDestPrefab[i] = null;
			this.cardEffectHitPrefab[i] = null;
		}
		for (int j = 0; j < 3; j++)
		{
			this.effectMessagePrefab[j] = null;
		}
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		// The surrender button is hidden for the whole effect and shown again near the end if it
		// was found.
		this.interruptWindow = GameObject.Find("Surrender Button");
		if (this.interruptWindow != null)
		{
			this.interruptWindow.SetActive(false);
		}
		this.thisEnemy = this.enemyController.thisEnemy;
		// The 999 second delay stops the enemy's normal attack cycle while the cutscene runs. The
		// original value is restored before End.
		this.ATTACK_DELAY_BAK = this.thisEnemy.attribute.ATTACK_DELAY;
		this.thisEnemy.attribute.ATTACK_DELAY = 999f;
		MissionController.Instance.compulsionIdling = true;
		SaveData saveData = SaveDataManager.SaveData;
		// Any non-zero quality setting uses the ace_aura00 clone as the anchor and zero uses
		// ace_aura01. The card model is spawned at the anchor's position.
		if ((int)saveData.graphicsQuality != 0)
		{
			this.effect_transform = GameObject.Find("ace_aura00(Clone)").transform;
		}
		else
		{
			this.effect_transform = GameObject.Find("ace_aura01(Clone)").transform;
		}
		this.rootEffectPrefab = null;
		this.chantEffect = null;
		this.cardObjectPrefab = null;
		// The chant prefab is loaded asynchronously. The callback stores it in rootEffectPrefab
		// before it is instantiated under rootTransform.
		if (this.thisEnemy.GetChantPrefabKey() != null)
		{
			yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(this.thisEnemy.GetChantPrefabKey(), delegate(GameObject res)
			{
				this.rootEffectPrefab = res;
			}));
			this.chantEffect = Utility.Instantiate(this.rootTransform.gameObject, this.rootEffectPrefab, Vector3.zero, Quaternion.identity);
			this.chantEffect.transform.localPosition = new Vector3(0f, 68.6f, 0f);
			this.chantEffect.transform.localScale = new Vector3(4f, 4f, 4f);
		}
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");
		this.thisEnemy.timeAfterLastAttack = 0f;
		// All four per-type arrays share one index: 0..5 correspond to the same card type in abt,
		// card_level and damage_text.
		this.cardEffectStPrefab = new GameObject[AbilityEffect_3001490.card_max];
		this.cardEffectLpPrefab = new GameObject[AbilityEffect_3001490.card_max];
		this.cardEffectDestPrefab = new GameObject[AbilityEffect_3001490.card_max];
		this.cardEffectHitPrefab = new GameObject[AbilityEffect_3001490.card_max];
		this.effectMessagePrefab = new GameObject[3];
		for (int i = 0; i < AbilityEffect_3001490.card_max; i++)
		{
			this.cardEffectStPrefab[i] = null;
			this.cardEffectLpPrefab[i] = null;
			this.cardEffectDestPrefab[i] = null;
			this.cardEffectHitPrefab[i] = null;
		}
		this.cardEffectStPrefab[0] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_BAHA_ST");
		this.cardEffectStPrefab[1] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_IFRIT_ST");
		this.cardEffectStPrefab[2] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_NORMAL_ST");
		this.cardEffectStPrefab[3] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_PANDEMO_ST");
		this.cardEffectStPrefab[4] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_RAMU_ST");
		this.cardEffectStPrefab[5] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_SIVA_ST");
		this.cardEffectLpPrefab[0] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_BAHA_LP");
		this.cardEffectLpPrefab[1] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_IFRIT_LP");
		this.cardEffectLpPrefab[2] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_NORMAL_LP");
		this.cardEffectLpPrefab[3] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_PANDEMO_LP");
		this.cardEffectLpPrefab[4] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_RAMU_LP");
		this.cardEffectLpPrefab[5] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_SIVA_LP");
		this.cardEffectDestPrefab[0] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_BAHA_DEST");
		this.cardEffectDestPrefab[1] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_IFRIT_DEST");
		this.cardEffectDestPrefab[2] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_NORMAL_DEST");
		this.cardEffectDestPrefab[3] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_PANDEMO_DEST");
		this.cardEffectDestPrefab[4] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_RAMU_DEST");
		this.cardEffectDestPrefab[5] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_SIVA_DEST");
		this.cardEffectHitPrefab[0] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_BAHA_HIT");
		this.cardEffectHitPrefab[1] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_IFRIT_HIT");
		this.cardEffectHitPrefab[2] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_NORMAL_HIT");
		this.cardEffectHitPrefab[3] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_PANDEMO_HIT");
		this.cardEffectHitPrefab[4] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_RAMU_HIT");
		this.cardEffectHitPrefab[5] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_SIVA_HIT");
		this.laserObjectPrefab = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_LASER");
		this.effectMessagePrefab[0] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_TEXT_0");
		this.effectMessagePrefab[1] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_TEXT_1");
		this.effectMessagePrefab[2] = AbilityEffectDefinition.GetEffectPrefab("FINIS2_CARD_TEXT_2");
		// The card model is loaded asynchronously and kept hidden. Its m_card component supplies
		// card_pos (effect anchors) and card_disp (visible faces) per slot.
		yield return base.StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject("System/CharacterModels/Enemies/m_card/m_card", delegate(GameObject _prefab)
		{
			this.cardObjectPrefab = _prefab;
		}, false));
		this.cardObject = UnityEngine.Object.Instantiate(this.cardObjectPrefab, this.effect_transform.position, Quaternion.Euler(0f, 190f, 0f)) as GameObject;
		this.cardObject.transform.parent = MissionController.Instance.gameObject.transform.parent;
		this.cardObject.SetActive(false);
		this.damage_text = new string[6];
		this.damage_text[0] = TextDatabase.Change("BOSS_ACE_CARD_TEXT1");
		this.damage_text[1] = TextDatabase.Change("BOSS_ACE_CARD_TEXT2");
		this.damage_text[2] = TextDatabase.Change("BOSS_ACE_CARD_TEXT3");
		this.damage_text[3] = TextDatabase.Change("BOSS_ACE_CARD_TEXT4");
		this.damage_text[4] = TextDatabase.Change("BOSS_ACE_CARD_TEXT5");
		this.damage_text[5] = TextDatabase.Change("BOSS_ACE_CARD_TEXT6");
		// Waits max(DURATION, 2.5) seconds. For example, a DURATION of 1.0 still waits 2.5 seconds
		// and a DURATION of 4.0 waits 4.0.
		if (this.ability.DURATION > MINIMUM_WAIT_TIME)
		{
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPauseAndAbility(this.ability.DURATION));
		}
		else
		{
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPauseAndAbility(MINIMUM_WAIT_TIME));
		}
		// The cutscene state is entered only after the friends and player reach an idle or
		// auto-attack state, so they are not frozen mid-action.
		yield return base.StartCoroutine(this.playerAbilityEndWait());
		this.mission.nowState = MissionController.playState.nimbusAbility;
		AbilityManager.Instance.isAbilityButtonEnable = false;
		this.mission.thePlayer.SetAIEnabled(false);
		if (this.mission.friendA != null)
		{
			this.mission.friendA.SetAIEnabled(false);
		}
		if (this.mission.friendB != null)
		{
			this.mission.friendB.SetAIEnabled(false);
		}
		if (this.chantEffect != null)
		{
			this.chantEffect.SetActive(false);
		}
		this.thisEnemy.timeAfterLastAttack = 0f;
		// Movement is switched off for player and friends. These flags are not set back inside
		// this method.
		RaidMissionController.Instance.player_move_flag = false;
		RaidMissionController.Instance.friend_a_move_flag = false;
		RaidMissionController.Instance.friend_b_move_flag = false;
		// The camera is placed directly and given matching raidExtra offsets, so the extra-camera
		// mode starts from the shot already shown.
		MissionCamera mCamera = MissionCamera.Instance;
		mCamera.transform.position = new Vector3(25f, 25f, 19f);
		mCamera.transform.eulerAngles = new Vector3(-10f, 10f, 0f);
		mCamera.raidExtraCameraPosOffset.x = 25f;
		mCamera.raidExtraCameraPosOffset.y = 24.2f;
		mCamera.raidExtraCameraPosOffset.z = 16.5f;
		mCamera.raidExtraCameraRotOffset.x = -10f;
		mCamera.raidExtraCameraRotOffset.y = 10f;
		mCamera.raidExtraCameraSpeed = 4f;
		mCamera.raidExtraCameraType = 1;
		mCamera.raidExtraCamera = true;
		base.StartCoroutine(this.mission.DispNpcDialog("３つの試練から運命を選べ！", 188, true, 2f));
		if (this.miyuuEffectPrefab2 != null)
		{
			this.miyuuEffect2 = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, this.miyuuEffectPrefab2, this.miyuuEffectPrefab2.transform.position, Quaternion.identity);
		}
		GameObject ace_object = GameObject.Find("m_ace(Clone)");
		AceOnMission ace = null;
		if (ace_object != null)
		{
			ace = ace_object.GetComponent<AceOnMission>();
			if (ace != null)
			{
				ace.SetCharacterType(CombatCharacterData.CharacterType.None);
				ace.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Ace_CardSpecial);
				ace.transform.eulerAngles = new Vector3(0f, 190f, 0f);
			}
		}
		this.cardObject.SetActive(true);
		SoundUtility.PlaySE("RAIDBOSS_FINIS_BLACK_STORM1");
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.6f));
		m_card cards = this.cardObject.GetComponent<m_card>();
		this.cardEffect = new GameObject[cards.card_pos.Length];
		this.card_state = new int[cards.card_pos.Length];
		int last_card = -1;
		// The do-while only stops a card type from repeating in two neighbouring slots.
		// Non-adjacent slots can still match, so a sequence such as 2, 3, 2 is possible.
		for (int i = 0; i < cards.card_pos.Length; i++)
		{
			do
			{
				this.card_state[i] = this.Card_Random();
			}
			while (this.card_state[i] == last_card);
			last_card = this.card_state[i];
			this.cardEffect[i] = Utility.Instantiate(cards.card_pos[i].gameObject, this.cardEffectStPrefab[this.card_state[i]], Vector3.zero, Quaternion.identity);
		}
		Animator animator = this.cardObject.GetComponentInChildren<Animator>();
		if (this.miyuuEffectPrefab3 != null)
		{
			UnityEngine.Object.Destroy(this.miyuuEffect2);
			this.miyuuEffect2 = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, this.miyuuEffectPrefab3, this.miyuuEffectPrefab3.transform.position, Quaternion.identity);
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(2.1f));
		if (ace != null)
		{
			ace.transform.eulerAngles = new Vector3(15f, 210f, 0f);
		}
		this.cardObject.transform.position = new Vector3(6.85f, 10.5f, 27f);
		this.cardObject.transform.eulerAngles = new Vector3(-20f, 60.5f, -20f);
		mCamera.transform.position = new Vector3(0.5f, 0.3f, 4.2f);
		mCamera.transform.eulerAngles = new Vector3(-25f, 11f, 0f);
		mCamera.raidExtraCameraPosOffset.x = 0.5f;
		mCamera.raidExtraCameraPosOffset.y = 0.3f;
		mCamera.raidExtraCameraPosOffset.z = 4f;
		mCamera.raidExtraCameraRotOffset.x = -25f;
		mCamera.raidExtraCameraRotOffset.y = 11f;
		mCamera.raidExtraCameraSpeed = 7f;
		// After 2.1 seconds each slot switches from its start effect to its looping effect, and
		// the static card face is hidden.
		for (int i = 0; i < cards.card_pos.Length; i++)
		{
			UnityEngine.Object.Destroy(this.cardEffect[i]);
			this.cardEffect[i] = Utility.Instantiate(cards.card_pos[i].gameObject, this.cardEffectLpPrefab[this.card_state[i]], Vector3.zero, Quaternion.identity);
			cards.card_disp[i].SetActive(false);
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.5f));
		// The first offer is slot 4. A tap sight is attached to that slot's effect for 1.15
		// seconds.
		this.card_no = 4;
		BreakingSight bs = BreakingSightManager.Instance.ShowMissileBreakSight(this.cardEffect[this.card_no]);
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.15f));
		// break_tap is true when a sight still exists after the window. Only when no sight
		// remains, and one was created, does the card advance to the next slot.
		bool break_tap = BreakingSightManager.Instance.IsBreakingSightExist();
		if (bs != null)
		{
			// The sight's link to the card effect is cleared before all sights are destroyed.
			bs.breakObject = null;
		}
		BreakingSightManager.Instance.DestroyAllBreakingSight();
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.6f));
		if (!break_tap && bs != null)
		{
			// Second offer: the animator plays card2 and the sight moves to slot 5. The same test
			// decides whether to continue to the third card.
			animator.SetBool("card2", true);
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.4f));
			this.card_no = 5;
			bs = BreakingSightManager.Instance.ShowMissileBreakSight(this.cardEffect[this.card_no]);
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.15f));
			break_tap = BreakingSightManager.Instance.IsBreakingSightExist();
			if (bs != null)
			{
				bs.breakObject = null;
			}
			BreakingSightManager.Instance.DestroyAllBreakingSight();
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.6f));
			if (!break_tap && bs != null)
			{
				animator.SetBool("card3", true);
				yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.4f));
				// The third card gets no sight. card_no becomes 6 and its card is used without a
				// further choice.
				this.card_no = 6;
				yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.15f));
			}
		}
		SoundUtility.PlaySE("COMBAT_ABILITY_SLOT_SELECT");
		AbilityInvokedCharacter abilityInvokedCharacter = UnityEngine.Object.Instantiate(this.mission.abilityManager.abilityInvokedCharacterSource, Vector3.zero, Quaternion.identity) as AbilityInvokedCharacter;
		abilityInvokedCharacter.transform.parent = this.mission.uiParent;
		// card_level of the chosen card sets the announcement size. For example, card type 0 has
		// level 2, so its AbilityInvokedCharacter is shown at 1.2.
		if (this.card_level[this.card_state[this.card_no]] == 0)
		{
			abilityInvokedCharacter.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else if (this.card_level[this.card_state[this.card_no]] == 2)
		{
			abilityInvokedCharacter.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}
		else
		{
			abilityInvokedCharacter.transform.localScale = Vector3.one;
		}
		abilityInvokedCharacter.transform.localPosition = Vector3.zero;
		abilityInvokedCharacter.Setup(this.abt[this.card_state[this.card_no]]);
		if (this.effectMessagePrefab != null)
		{
			GameObject raid_ui = GameObject.Find("RaidUI");
			this.effectMessageObj = Utility.Instantiate(raid_ui.gameObject, this.effectMessagePrefab[this.card_level[this.card_state[this.card_no]]], Vector3.zero, Quaternion.identity);
			if (this.effectMessageObj != null)
			{
				this.effectMessageObj.transform.localScale = Vector3.one;
				this.effectMessageObj.transform.localPosition = Vector3.zero;
			}
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.2f));
		// The state is reset to normal only if it is still nimbusAbility, so a state set elsewhere
		// meanwhile is not overwritten.
		if (this.mission.nowState == MissionController.playState.nimbusAbility)
		{
			this.mission.nowState = MissionController.playState.normal;
		}
		AbilityManager.Instance.isAbilityButtonEnable = true;
		MissionController.Instance.compulsionIdling = false;
		MissionController.Instance.finalAbilityNow = false;
		this.mission.thePlayer.SetAIEnabled(true);
		this.mission.thePlayer.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
		if (this.mission.friendA != null)
		{
			this.mission.friendA.SetAIEnabled(true);
		}
		if (this.mission.friendB != null)
		{
			this.mission.friendB.SetAIEnabled(true);
		}
		// All card effects and faces are cleared before the hit is shown. The card model itself is
		// destroyed later.
		for (int i = 0; i < cards.card_pos.Length; i++)
		{
			UnityEngine.Object.Destroy(this.cardEffect[i]);
			cards.card_disp[i].SetActive(false);
		}
		// Only card type 0 spawns the laser. It tilts from 90 to 50 degrees on X over one second,
		// ignoring time scale, and is destroyed after LocalBomb.
		if (this.card_state[this.card_no] == 0)
		{
			this.laserObject = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, this.laserObjectPrefab, new Vector3(0f, 30f, 20f), Quaternion.Euler(90f, 180f, 0f));
			iTween.RotateTo(this.laserObject.gameObject, iTween.Hash("rotation", new Vector3(50f, 180f, 0f), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "ignoretimescale", true));
		}
		mCamera.raidExtraCameraSpeed = 2f;
		mCamera.raidExtraCamera = false;
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.3f));
		// The hit effect for the chosen card type is placed at the player's position. The log
		// label shows the text matching that type.
		Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, this.cardEffectHitPrefab[this.card_state[this.card_no]], this.mission.thePlayer.transform.position, Quaternion.identity);
		GameObject Log = UnityEngine.Object.Instantiate(RaidMissionAbility.Instance.LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		Log.transform.parent = this.mission.uiParent;
		Log.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		Log.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = this.damage_text[this.card_state[this.card_no]];
		// Per-type pause between the hit effect and damage. Types 0, 1 and 4 wait 0.4 seconds, 2
		// waits 0.6, 3 waits 0.5, and 5 (or any other value) waits 0.25.
		switch (this.card_state[this.card_no])
		{
		case 0:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.4f));
			break;
		case 1:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.4f));
			break;
		case 2:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.6f));
			break;
		case 3:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.5f));
			break;
		case 4:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.4f));
			break;
		case 5:
		default:
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.25f));
			break;
		}
		yield return base.StartCoroutine(this.LocalBomb());
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.2f));
		if (this.laserObject != null)
		{
			UnityEngine.Object.Destroy(this.laserObject);
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1.1f));
		BreakingSightManager.Instance.DestroyAllBreakingSight();
		if (ace != null)
		{
			ace.PlayAnimationForce(PlayerCharacterOnMission.Animation.Idle);
			iTween.RotateTo(ace.gameObject, iTween.Hash("rotation", new Vector3(15f, 190f, 0f), "time", 2, "delay", 0));
		}
		if (this.cardObject != null)
		{
			UnityEngine.Object.Destroy(this.cardObject);
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.5f));
		if (this.miyuuEffect2 != null)
		{
			UnityEngine.Object.Destroy(this.miyuuEffect2);
			this.miyuuEffect2 = null;
		}
		if (this.thisEnemy.miyuuEffect != null)
		{
			this.thisEnemy.miyuuEffect.SetActive(true);
		}
		mCamera.raidExtraCamera = false;
		mCamera.raidExtraCameraSpeed = 2f;
		mCamera.raidExtraCameraType = 0;
		if (this.interruptWindow != null)
		{
			this.interruptWindow.SetActive(true);
		}
		// With a backup delay of 8, timeAfterLastAttack becomes 5.5. A backup of 2.5 or less
		// resets it to 0.
		this.thisEnemy.attribute.ATTACK_DELAY = this.ATTACK_DELAY_BAK;
		if (this.ATTACK_DELAY_BAK > MINIMUM_WAIT_TIME)
		{
			this.thisEnemy.timeAfterLastAttack = this.ATTACK_DELAY_BAK - MINIMUM_WAIT_TIME;
		}
		else
		{
			this.thisEnemy.timeAfterLastAttack = 0f;
		}
		yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(1f));
		this.End();
		yield return true;
	}

	/// <summary>
	/// Polls once per frame until friend A and friend B (when present and alive) each show an idle
	/// or concentration animation and are in AutoAttacking or Idle. A friend's loop ends early if
	/// its HP drops to 0.
	/// </summary>
	private IEnumerator playerAbilityEndWait()
	{
		if (this.mission.friendA != null && this.mission.friendA.attribute.HP > 0f)
		{
			while (this.mission.friendA.attribute.HP > 0f && ((!this.mission.friendA.isPlayingIdleAnimation() && !this.mission.friendA.isPlayingConcentrationAnimation()) || (this.mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && this.mission.friendA.state != PlayerCharacterOnMission.PlayerState.Idle)))
			{
				yield return false;
			}
		}
		if (this.mission.friendB != null && this.mission.friendB.attribute.HP > 0f)
		{
			while (this.mission.friendB.attribute.HP > 0f && ((!this.mission.friendB.isPlayingIdleAnimation() && !this.mission.friendB.isPlayingConcentrationAnimation()) || (this.mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && this.mission.friendB.state != PlayerCharacterOnMission.PlayerState.Idle)))
			{
				yield return false;
			}
		}
		// finalAbilityNow is raised before waiting on the player. MakeEffect clears it again once
		// the card is resolved.
		MissionController.Instance.finalAbilityNow = true;
		// The player may also be in ChangingTarget or PrepareAbility, but not while the mission is
		// in the ability state.
		while (MissionController.Instance.nowState == MissionController.playState.ability || (!this.mission.thePlayer.isPlayingIdleAnimation() && !this.mission.thePlayer.isPlayingConcentrationAnimation()) || (this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Idle && this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget && this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
		{
			yield return false;
		}
		while (RaidMissionController.Instance.kizunaSummonAttackFlag)
		{
			yield return false;
		}
		yield break;
	}

	/// <summary>
	/// Replaces the current slot's effect with the destroy prefab of its card type and hides the
	/// card face. card_no is copied first so the whole routine uses one slot.
	/// </summary>
	internal IEnumerator card_destroy()
	{
		int tmp_card_no = this.card_no;
		UnityEngine.Object.Destroy(this.cardEffect[tmp_card_no]);
		m_card cards = this.cardObject.GetComponent<m_card>();
		this.cardEffect[tmp_card_no] = Utility.Instantiate(cards.card_pos[tmp_card_no].gameObject, this.cardEffectDestPrefab[this.card_state[tmp_card_no]], Vector3.zero, Quaternion.identity);
		cards.card_disp[tmp_card_no].SetActive(false);
		yield return true;
		yield break;
	}

	internal IEnumerator LocalBomb()
	{
		// Targets are collected once for all hits. Objects destroyed meanwhile compare equal to
		// null and are skipped by the loop's check.
		CombatAttributes[] targets = (UnityEngine.Object.FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[]);
		Ability ab = this.thisEnemy.gameObject.GetComponentInChildren<Ability>();
		if (ab == null)
		{
			ab = this.thisEnemy.gameObject.AddComponent<Ability>();
		}
		// The ability record is chosen by offset: other_ability_no_1 plus the card type. For
		// example, type 3 reads the record three past the base.
		EnemyAbilityData data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(RaidMissionController.Instance.raid_enemy_paramerter_data.other_ability_no_1 + this.card_state[this.card_no]);
		ab.SetAbilityData(data, this.thisEnemy.attribute);
		// Type 3 hits 3 times 0.45 seconds apart, type 5 hits 6 times 0.32 seconds apart, and
		// every other type hits once and then waits 0.3 seconds.
		int hit = 1;
		float hit_flame = 0.3f;
		if (this.card_state[this.card_no] == 3)
		{
			hit = 3;
			hit_flame = 0.45f;
		}
		if (this.card_state[this.card_no] == 5)
		{
			hit = 6;
			hit_flame = 0.32f;
		}
		for (int i = 0; i < hit; i++)
		{
			// On type 5's last hit, the record one past its own (base + 6) is loaded instead, and
			// an extra 0.3 second pause comes before it.
			if (i == hit - 1 && this.card_state[this.card_no] == 5)
			{
				data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(RaidMissionController.Instance.raid_enemy_paramerter_data.other_ability_no_1 + this.card_state[this.card_no] + 1);
				ab.SetAbilityData(data, this.thisEnemy.attribute);
				yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(0.3f));
			}
			foreach (CombatAttributes theTarget in targets)
			{
				if (theTarget != null)
				{
					if (theTarget.thisCharacter.IsPlayer() || theTarget.thisCharacter.IsFriend() || theTarget.thisCharacter.IsRaidOtherNpcJobAbility())
					{
						if (theTarget.HP > 0f)
						{
							// Non-player allies are hit only when the ability's TARGET_TYPE is 5.
							// The player is always eligible.
							if (ab.TARGET_TYPE == 5 || theTarget.thisCharacter.IsPlayer())
							{
								if (this.card_state[this.card_no] == 0)
								{
									if (theTarget.thisCharacter.IsRaidOtherNpcJobAbility())
									{
										// Type 0 deals fixed damage from VARIABLE_3. It is set to
										// the target's HP_MAX for NPC job targets and to HP_MAX −
										// 1 for others; with HP_MAX 5000 that is 5000 or 4999.
										ab.VARIABLE_3 = theTarget.thisCharacter.attribute.HP_MAX;
									}
									else
									{
										ab.VARIABLE_3 = theTarget.thisCharacter.attribute.HP_MAX - 1;
									}
									Damage.MeleeAbilityFixDamage(ab, this.user, theTarget, 0f);
								}
								else if (this.card_state[this.card_no] == 3 || !theTarget.thisCharacter.IsPlayer() || this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Dodge)
								{
									// Type 4 also applies Paralyze, except to NPC job targets.
									// Type 2 deals physical damage and the rest deal elemental
									// damage.
									if (this.card_state[this.card_no] == 4 && !theTarget.thisCharacter.IsRaidOtherNpcJobAbility())
									{
										theTarget.thisCharacter.AttachDebuff(BattleDebuffType.Paralyze, ab);
									}
									if (this.card_state[this.card_no] != 2)
									{
										Damage.MeleeAbilityDamage(Damage.AttackType.Element, ab, this.user, theTarget, 0f, false, false);
									}
									else
									{
										Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ab, this.user, theTarget, 0f, false, false);
									}
								}
							}
						}
					}
				}
			}
			yield return base.StartCoroutine(base.WaitForSecondsAndBoundByPause(hit_flame));
		}
		yield return true;
		yield break;
	}

	/// <summary>
	/// Unity's integer Range excludes its maximum, so this returns a card type from 0 to 5.
	/// </summary>
	internal int Card_Random()
	{
		return UnityEngine.Random.Range(0, AbilityEffect_3001490.card_max);
	}

	internal override void End()
	{
		base.End();
	}
}
