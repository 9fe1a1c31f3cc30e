using System;
using System.Collections;
using System.Collections.Generic;
using RAIN.Core;
using RAIN.Minds;
using UnityEngine;

internal class RaidMissionCombatantPlatoon : MonoBehaviour

{

	[SerializeField]

	internal RaidTeamMemberData[] raidTeamMembers;

	[SerializeField]

	internal RaidJobAbilityStatusData[] jobAbilities;

	[SerializeField]

	internal Vector3[] startPos;

	[SerializeField]

	private GameObject LogUIPrefab;

	internal GameObject hitEffectPrefab;

	internal GameObject hitEffect;

	/// <summary>
	/// Filled in Start. It stays empty for the opening raid battle or when no member qualifies, and
	/// Update then never starts an attack because it requires squads.Length &gt; 0.
	/// </summary>
	private RaidMissionCombatantPlatoon.Squad[] squads;

	/// <summary>
	/// Seconds that processTime must exceed before Update starts another attack. It is 0 while the
	/// cover-user check runs, 3 after a single spawn, and 9999 in all-attack mode, which stops
	/// Update from starting further attacks.
	/// </summary>
	[SerializeField]

	internal int attackIntervalTime = 3;

	/// <summary>
	/// Seconds accumulated by Update while in battle, unpaused and with support on; reset to 0 when
	/// an attack starts. Starting at 2.5 with an interval of 3, the first attack begins once a
	/// little over half a second of battle time has passed.
	/// </summary>
	internal float processTime = 2.5f;

	internal int toDamage;

	internal int squadNum;

	/// <summary>
	/// Damage the platoon can still deal: 500 in stand-alone or small debug raids, the server value
	/// otherwise, and left at 0 when support is off. Each spend takes the whole pool, so after one
	/// hit it is 0 and no further attacks start.
	/// </summary>
	internal int totalPlatoonDamage;

	internal MissionController Mission;

	/// <summary>
	/// Spawned characters. Single attacks use only the first slot and all-attack uses all four;
	/// Update mirrors pause onto each non-null slot.
	/// </summary>
	internal PlayerCharacterOnMission nowSupportChar;

	internal PlayerCharacterOnMission nowSupportChar2;

	internal PlayerCharacterOnMission nowSupportChar3;

	internal PlayerCharacterOnMission nowSupportChar4;

	internal ShowPlayerNameInBattle newFriendName;

	internal RaidMissionAbility jobAbility;

	/// <summary>
	/// Once SquadAttack sets this, later calls take the four-character path, and ShowAttackLog uses
	/// the group message without a squad name.
	/// </summary>
	internal bool allAttack;

	internal bool CombatantPlatoonCamera;

	internal bool noSupport;

	/// <summary>
	/// The first instance created; later ones remove their own component in Awake.
	/// </summary>
	private static RaidMissionCombatantPlatoon instance = null;

	/// <summary>
	/// Slot 0 or 1 for single attacks, toggled before each spawn so consecutive single attacks
	/// alternate between startPos[0] and startPos[1].
	/// </summary>
	private int platoontype;

	internal static RaidMissionCombatantPlatoon Instance
	{
		get
		{
			return RaidMissionCombatantPlatoon.instance;
		}
	}

	/// <summary>
	/// The load completes through a callback, so callers must wait for it. The RAIN agent is
	/// disabled and the behavior tree swapped before InitializeCharacter. The character is placed
	/// at player_def_pos + startPos[pos_type], so pos_type must be 0 to 3. It copies the player's
	/// target and is left inactive until the caller activates it.
	/// </summary>
	internal void MakeSupportChar(AvatarInformation info, int pos_type, Action<PlayerCharacterOnMission> callback)
	{
		Mission = MissionController.Instance;
		PlayerCharacterOnMission playerCharacterOnMission = null;
		Mission.LoadDebugPlayerCharacterData(info, CombatCharacterData.CharacterType.RaidOtherNpcComtat, delegate(PlayerCharacterOnMission obj)
		{
			playerCharacterOnMission = obj;
			playerCharacterOnMission.gameObject.GetComponent<RAINAgent>().enabled = false;
			SetMindFile(playerCharacterOnMission, "RaidOtherCombatantChara");
			playerCharacterOnMission.resetBehavior = true;
			playerCharacterOnMission.InitializeCharacter();
			playerCharacterOnMission.platoonType = pos_type;
			playerCharacterOnMission.transform.position = RaidMissionController.Instance.player_def_pos + startPos[pos_type];
			playerCharacterOnMission.targetEnemy = Mission.thePlayer.targetEnemy;
			playerCharacterOnMission.gameObject.SetActive(false);
			callback(playerCharacterOnMission);
		});
	}

	/// <summary>
	/// Any sex string other than "boy" or "Boy" produces a girl.
	/// </summary>
	internal AvatarInformation MakeRandamAvaterInfo(string sex)
	{
		AvatarInformation avatarInformation = new AvatarInformation();
		Sex sex2;
		// Random.Range with int bounds excludes the maximum, so num is 0 or 1. If that weapon's
		// animation is not loaded, the other is used. For example, a girl drawing 1 checks
		// animationReadFlag[4], and if it is false num becomes 0, giving a Sword.
		int num = UnityEngine.Random.Range(0, 2);
		if (sex == "boy" || sex == "Boy")
		{
			avatarInformation.modelType = AvatarModelType.Boy;
			sex2 = Sex.Man;
			if (!Mission.animationReadFlag[num])
			{
				num = 1 - num;
			}
		}
		else
		{
			avatarInformation.modelType = AvatarModelType.Girl;
			sex2 = Sex.Woman;
			if (!Mission.animationReadFlag[3 + num])
			{
				num = 1 - num;
			}
		}
		switch (num)
		{
		case 0:
			avatarInformation.weaponCategory = WeaponCategory.Sword;
			avatarInformation.objectMeshId[2] = 1;
			break;
		case 1:
			avatarInformation.weaponCategory = WeaponCategory.Spear;
			avatarInformation.objectMeshId[2] = 1;
			break;
		case 2:
			avatarInformation.weaponCategory = WeaponCategory.MagicalGun;
			avatarInformation.objectMeshId[2] = 1;
			break;
		}
		// The lower bound of 1 skips index 0 of every figure-item list; for a list of 5 the index
		// is 1 to 4. Hair and face store the entry's model_id, while hair color and skin color
		// store the index itself.
		int index = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex2).Count);
		avatarInformation.bodyMeshId[3] = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex2)[index].model_id;
		avatarInformation.bodyTextureId[5] = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, sex2).Count);
		int index2 = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex2).Count);
		avatarInformation.bodyMeshId[2] = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex2)[index2].model_id;
		// Skin color is written to texture slots 1 and 4 with the same value.
		avatarInformation.bodyTextureId[1] = (avatarInformation.bodyTextureId[4] = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, sex2).Count));
		// The mantle colour follows the player's class, and stand-alone mode falls back to
		// Class12.
		SchoolClass schoolClass = SchoolClass.Class12;
		if (!Mission.standAloneMode)
		{
			schoolClass = Mission.missionStartRecieveData.playerData.class_id;
		}
		avatarInformation.bodyTextureId[3] = (int)schoolClass.GetMantleColor();
		return avatarInformation;
	}

	/// <summary>
	/// Replaces the behavior tree file by name and re-initializes the mind with the agent, so the
	/// new tree takes effect without rebuilding the character.
	/// </summary>
	internal void SetMindFile(PlayerCharacterOnMission targetMind, string mindFilename)
	{
		RAINAgent component = targetMind.GetComponentInChildren<RAINAgent>();
		targetMind.gameObject.GetComponentInChildren<BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
		targetMind.gameObject.GetComponentInChildren<BehaviorTreeMind>().Init(component.Agent);
	}

	/// <summary>
	/// Order: choose the squad source, then set the damage pool, then the fixed spawn offsets and a
	/// random first platoontype. The hit effect is loaded only when graphicsQuality is not 0, which
	/// matches the check in ShowAttackLog.
	/// </summary>
	private void Start()
	{
		Mission = MissionController.Instance;
		if (Mission.openingRaidBattle)
		{
			squads = new RaidMissionCombatantPlatoon.Squad[0];
			RaidMissionController.Instance.raidTeamOnehourCount = 0;
			RaidMissionController.Instance.raidTeamOnehourFlag = new bool[0];
		}
		else if (Mission.standAloneMode || !Mission.raidMissionSupport || (GameManager.DebugRaidId.HasValue && Mission.missionStartRecieveData.raidExtraData.team_members.Count < 3))
		{
			// Reached in stand-alone mode, when support is off, or in a debug raid with fewer than
			// three team members.
			SetSquadsStandAlone();
		}
		else
		{
			SetSquadsFromDB();
		}
		Mission = MissionController.Instance;
		jobAbility = RaidMissionAbility.Instance;
		if (!Mission.openingRaidBattle)
		{
			if (Mission.raidMissionSupport)
			{
				if (Mission.standAloneMode || (GameManager.DebugRaidId.HasValue && Mission.missionStartRecieveData.raidExtraData.team_members.Count < 3))
				{
					totalPlatoonDamage = 500;
				}
				else
				{
					totalPlatoonDamage = RaidMissionController.Instance.raid_boss_platoon_total_damage;
				}
			}
		}
		// Offsets are added to player_def_pos and indexed by pos_type. Slots 0 and 1 mirror each
		// other across x, and slots 2 and 3 are used only by all-attack.
		startPos = new Vector3[4];
		startPos[0].Set(-9.5f, 0f, -10f);
		startPos[1].Set(9.5f, 0f, -10f);
		startPos[2].Set(-12f, 0f, -3f);
		startPos[3].Set(15f, 0f, -9f);
		platoontype = UnityEngine.Random.Range(0, 2);
		SaveData instance2 = SaveDataManager.Instance;
		if (instance2.graphicsQuality != 0)
		{
			hitEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_hit05") as GameObject;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
	}

	private void OnDestroy()
	{
		hitEffectPrefab = null;
		LogUIPrefab = null;
	}

	/// <summary>
	/// Uses two passes: it counts eligible members, sizes the array, then fills it. A member
	/// qualifies if it is not the player, is neither company user, has a char_name, and has
	/// raidTeamOnehourFlag set at the same index. That flag array therefore needs at least as many
	/// entries as team_members. For example, 5 members where one is the player and one has no name
	/// gives 3 squads.
	/// </summary>
	internal void SetSquadsFromDB()
	{
		int num = 0;
		if (Mission.missionStartRecieveData.raidExtraData.team_members != null)
		{
			num = Mission.missionStartRecieveData.raidExtraData.team_members.Count;
		}
		if (!Mission.raidMissionSupport)
		{
			num = 0;
		}
		if (num > 0)
		{
			int num2 = 0;
			// -1 is used when company data is absent, in place of a user id.
			int num3 = -1;
			int num4 = -1;
			if (Mission.missionStartRecieveData.companyData1 != null)
			{
				num3 = Mission.missionStartRecieveData.companyData1.user.id;
			}
			if (Mission.missionStartRecieveData.companyData2 != null)
			{
				num4 = Mission.missionStartRecieveData.companyData2.user.id;
			}
			for (int i = 0; i < num; i++)
			{
				if (Mission.missionStartRecieveData.raidExtraData.team_members[i].user_id != Mission.missionStartRecieveData.playerData.id && Mission.missionStartRecieveData.raidExtraData.team_members[i].user_id != num3 && Mission.missionStartRecieveData.raidExtraData.team_members[i].user_id != num4 && Mission.missionStartRecieveData.raidExtraData.team_members[i].char_name != null && RaidMissionController.Instance.raidTeamOnehourFlag[i])
				{
					num2++;
				}
			}
			squads = new RaidMissionCombatantPlatoon.Squad[num2];
			if (num2 > 0)
			{
				num2 = 0;
				for (int j = 0; j < num; j++)
				{
					if (Mission.missionStartRecieveData.raidExtraData.team_members[j].user_id != Mission.missionStartRecieveData.playerData.id && Mission.missionStartRecieveData.raidExtraData.team_members[j].user_id != num3 && Mission.missionStartRecieveData.raidExtraData.team_members[j].user_id != num4 && Mission.missionStartRecieveData.raidExtraData.team_members[j].char_name != null && RaidMissionController.Instance.raidTeamOnehourFlag[j])
					{
						string sex;
						if (Mission.missionStartRecieveData.raidExtraData.team_members[j].sex == Sex.Man)
						{
							sex = "boy";
						}
						else
						{
							sex = "girl";
						}
						squads[num2] = SetSquadData(Mission.missionStartRecieveData.raidExtraData.team_members[j].char_name, sex, Mission.missionStartRecieveData.raidExtraData.team_members[j].user_id);
						num2++;
					}
				}
			}
		}
		else
		{
			squads = new RaidMissionCombatantPlatoon.Squad[0];
			RaidMissionController.Instance.raidTeamOnehourCount = 0;
			RaidMissionController.Instance.raidTeamOnehourFlag = new bool[0];
		}
	}

	/// <summary>
	/// Ten fixed squads with user ids 1 to 10; the controller's count and flags are rebuilt to
	/// match, with every flag set true.
	/// </summary>
	internal void SetSquadsStandAlone()
	{
		squads = new RaidMissionCombatantPlatoon.Squad[10];
		RaidMissionController.Instance.raidTeamOnehourCount = 10;
		RaidMissionController.Instance.raidTeamOnehourFlag = new bool[10];
		squads[0] = SetSquadData("アキ・ミナハラ", "girl", 1);
		squads[1] = SetSquadData("フユ", "girl", 2);
		squads[2] = SetSquadData("コハル", "girl", 3);
		squads[3] = SetSquadData("エンラ", "boy", 4);
		squads[4] = SetSquadData("アズマ", "boy", 5);
		squads[5] = SetSquadData("アサト", "girl", 6);
		squads[6] = SetSquadData("ヒルハタ", "boy", 7);
		squads[7] = SetSquadData("ヤノ", "boy", 8);
		squads[8] = SetSquadData("アカギ", "girl", 9);
		squads[9] = SetSquadData("ナデシコ", "girl", 10);
		RaidMissionController.Instance.raidTeamOnehourFlag[0] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[1] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[2] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[3] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[4] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[5] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[6] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[7] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[8] = true;
		RaidMissionController.Instance.raidTeamOnehourFlag[9] = true;
	}

	internal RaidMissionCombatantPlatoon.Squad SetSquadData(string name, string sex, int user_id)
	{
		return new RaidMissionCombatantPlatoon.Squad
		{
			charName = name,
			sex = sex,
			user_id = user_id
		};
	}

	/// <summary>
	/// Coroutine. In single mode a random squad is chosen and the call returns if it is the current
	/// cover user. Otherwise the character is spawned, the coroutine waits frame by frame until the
	/// callback fills nowSupportChar, and then activates it with a name label above its head.
	/// </summary>
	internal IEnumerator SquadAttack()
	{
		if (totalPlatoonDamage <= 0)
		{
			yield break;
		}
		squadNum = UnityEngine.Random.Range(0, squads.Length);
		nowSupportChar = null;
		nowSupportChar2 = null;
		nowSupportChar3 = null;
		nowSupportChar4 = null;
		SaveData saveData = SaveDataManager.Instance;
		// All-attack needs at least four one-hour members, High graphics and at least four squads.
		// It uses squads 0 to 3 in slots 0 to 3.
		if (RaidMissionController.Instance.raidTeamOnehourCount >= 4 && saveData.graphicsQuality == GraphicsQuality.High && squads.Length >= 4)
		{
			allAttack = true;
		}
		if (!allAttack)
		{
			// With the interval at 0, drawing the cover user makes Update retry on the next frame,
			// as soon as processTime is above 0.
			attackIntervalTime = 0;
			if (squads[squadNum].user_id == RaidMissionAbility.Instance.now_cover_user_id)
			{
				yield break;
			}
			attackIntervalTime = 3;
			platoontype = (platoontype + 1) % 2;
			MakeSupportChar(MakeRandamAvaterInfo(squads[squadNum].sex), platoontype, delegate(PlayerCharacterOnMission obj)
			{
				nowSupportChar = obj;
				nowSupportChar.name = squads[squadNum].charName;
				GameObject gameObject = UnityEngine.Object.Instantiate(Mission.playerInfoOnHeadSource, Vector3.zero, Quaternion.identity) as GameObject;
				newFriendName = gameObject.GetComponent<ShowPlayerNameInBattle>();
				newFriendName.transform.parent = Mission.uiParent;
				newFriendName.transform.localScale = Vector3.one;
				newFriendName.SetupPlayer(nowSupportChar, false);
			});
			while (nowSupportChar == null)
			{
				yield return 0;
			}
		}
		else
		{
			// After a one-second real-time wait, the four characters are loaded one at a time,
			// each awaited before the next.
			attackIntervalTime = 9999;
			yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(1f));
			MakeSupportChar(MakeRandamAvaterInfo(squads[0].sex), 0, delegate(PlayerCharacterOnMission obj)
			{
				nowSupportChar = obj;
				nowSupportChar.name = squads[0].charName;
			});
			while (nowSupportChar == null)
			{
				yield return 0;
			}
			MakeSupportChar(MakeRandamAvaterInfo(squads[1].sex), 1, delegate(PlayerCharacterOnMission obj2)
			{
				nowSupportChar2 = obj2;
				nowSupportChar2.name = squads[1].charName;
			});
			while (nowSupportChar2 == null)
			{
				yield return 0;
			}
			MakeSupportChar(MakeRandamAvaterInfo(squads[2].sex), 2, delegate(PlayerCharacterOnMission obj3)
			{
				nowSupportChar3 = obj3;
				nowSupportChar3.name = squads[2].charName;
			});
			while (nowSupportChar3 == null)
			{
				yield return 0;
			}
			MakeSupportChar(MakeRandamAvaterInfo(squads[3].sex), 3, delegate(PlayerCharacterOnMission obj4)
			{
				nowSupportChar4 = obj4;
				nowSupportChar4.name = squads[3].charName;
			});
			while (nowSupportChar4 == null)
			{
				yield return 0;
			}
			// Slots 2 to 4 are activated together only after all four have loaded; slot 1 is
			// activated below.
			if (null != nowSupportChar2)
			{
				nowSupportChar2.SetAIEnabled(true);
				nowSupportChar2.gameObject.SetActive(true);
			}
			if (null != nowSupportChar3)
			{
				nowSupportChar3.SetAIEnabled(true);
				nowSupportChar3.gameObject.SetActive(true);
			}
			if (null != nowSupportChar4)
			{
				nowSupportChar4.SetAIEnabled(true);
				nowSupportChar4.gameObject.SetActive(true);
			}
			processTime = 0f;
		}
		if (null != nowSupportChar)
		{
			nowSupportChar.SetAIEnabled(true);
			nowSupportChar.gameObject.SetActive(true);
		}
		yield return true;
	}

	/// <summary>
	/// Spawns nobody. After 2.2 s of real time it applies the whole pool to the player's target and
	/// posts the log. It does nothing if the cover user is drawn or the target is gone after the
	/// wait.
	/// </summary>
	internal IEnumerator SquadLowAttack()
	{
		if (totalPlatoonDamage <= 0)
		{
			yield break;
		}
		squadNum = UnityEngine.Random.Range(0, squads.Length);
		attackIntervalTime = 0;
		if (squads[squadNum].user_id == RaidMissionAbility.Instance.now_cover_user_id)
		{
			yield break;
		}
		attackIntervalTime = 3;
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(2.2f));
		if (null == Mission.thePlayer.targetEnemy)
		{
			yield break;
		}
		// For example, a pool of 500 lowers the enemy HP by 500 and leaves the pool at 0, so
		// Update starts no more attacks.
		toDamage = totalPlatoonDamage;
		totalPlatoonDamage -= toDamage;
		Mission.thePlayer.targetEnemy.attribute.HP -= toDamage;
		if (toDamage > 0)
		{
			GameObject LogUI = UnityEngine.Object.Instantiate(LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			LogUI.transform.parent = Mission.uiParent;
			LogUI.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			// The message template's <npc> and {0} placeholders are replaced with the squad name
			// and the damage.
			string text = TextDatabase.Change("C_RAID_MISSION_PLATOON_MESSAGE_01");
			text = text.Replace("<npc>", squads[squadNum].charName);
			text = text.Replace("{0}", toDamage.ToString());
			LogUI.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = text;
		}
	}

	/// <summary>
	/// The null check is on the player's target, while damage goes to obj.targetEnemy, which
	/// MakeSupportChar copied from the player's target at spawn time. The hit effect is placed even
	/// when no damage remains.
	/// </summary>
	internal void ShowAttackLog(PlayerCharacterOnMission obj)
	{
		if (totalPlatoonDamage <= 0)
		{
			return;
		}
		if (null == Mission.thePlayer.targetEnemy)
		{
			return;
		}
		toDamage = totalPlatoonDamage;
		totalPlatoonDamage -= toDamage;
		obj.targetEnemy.attribute.HP -= toDamage;
		if (toDamage > 0)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			gameObject.transform.parent = Mission.uiParent;
			gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			if (!allAttack)
			{
				string text = TextDatabase.Change("C_RAID_MISSION_PLATOON_MESSAGE_01");
				text = text.Replace("<npc>", squads[squadNum].charName);
				text = text.Replace("{0}", toDamage.ToString());
				gameObject.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = text;
			}
			else
			{
				string text2 = TextDatabase.Change("C_RAID_MISSION_PLATOON_MESSAGE_02");
				text2 = text2.Replace("{0}", toDamage.ToString());
				gameObject.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = text2;
				toDamage = 0;
			}
		}
		SaveData saveData = SaveDataManager.Instance;
		// The effect goes 1.5 units along z from abilityHitEffectRoot and is parented under the
		// mission's parent object.
		if (saveData.graphicsQuality != 0)
		{
			Vector3 position = obj.abilityHitEffectRoot.transform.position;
			position.z += 1.5f;
			hitEffect = Utility.Instantiate(Mission.transform.parent.gameObject, hitEffectPrefab, position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Every frame it mirrors pause onto the spawned characters by setting animation speed 0 and
	/// turning AI off. Nothing else runs while compulsionIdling is set. Out of battle, the
	/// characters are forced idle and the label is removed.
	/// </summary>
	private void Update()
	{
		if (Mission == null)
		{
			return;
		}
		if (null != nowSupportChar)
		{
			nowSupportChar.SetAnimationSpeed((!Mission.isPause) ? 1 : 0);
			nowSupportChar.SetAIEnabled(!Mission.isPause);
		}
		if (null != nowSupportChar2)
		{
			nowSupportChar2.SetAnimationSpeed((!Mission.isPause) ? 1 : 0);
			nowSupportChar2.SetAIEnabled(!Mission.isPause);
		}
		if (null != nowSupportChar3)
		{
			nowSupportChar3.SetAnimationSpeed((!Mission.isPause) ? 1 : 0);
			nowSupportChar3.SetAIEnabled(!Mission.isPause);
		}
		if (null != nowSupportChar4)
		{
			nowSupportChar4.SetAnimationSpeed((!Mission.isPause) ? 1 : 0);
			nowSupportChar4.SetAIEnabled(!Mission.isPause);
		}
		if (!Mission.compulsionIdling)
		{
			if (Mission.inBattle)
			{
				if (!Mission.isPause && !noSupport)
				{
					processTime += Time.deltaTime;
				}
				// The label is also removed in battle once the single character no longer exists.
				if (null == nowSupportChar && null != newFriendName)
				{
					UnityEngine.Object.Destroy(newFriendName.gameObject);
				}
			}
			else
			{
				if (null != nowSupportChar)
				{
					nowSupportChar.SetAIEnabled(false);
					nowSupportChar.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				if (null != nowSupportChar2)
				{
					nowSupportChar2.SetAIEnabled(false);
					nowSupportChar2.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				if (null != nowSupportChar3)
				{
					nowSupportChar3.SetAIEnabled(false);
					nowSupportChar3.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				if (null != nowSupportChar4)
				{
					nowSupportChar4.SetAIEnabled(false);
					nowSupportChar4.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				if (null != newFriendName)
				{
					UnityEngine.Object.Destroy(newFriendName.gameObject);
				}
			}
			// Casting to int truncates, so under one second left counts as 0 and blocks new
			// attacks.
			int num = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
			// An attack starts only when the interval has passed, jobAbility.processTime exceeds
			// 2, squads exist, pool and time remain, and the battle is on. A graphicsQuality of 0
			// selects the no-spawn attack.
			if (attackIntervalTime < processTime && jobAbility.processTime > 2f && squads.Length > 0 && totalPlatoonDamage > 0 && num > 0 && Mission.inBattle)
			{
				processTime = 0f;
				SaveData instance = SaveDataManager.Instance;
				if (instance.graphicsQuality != 0)
				{
					StartCoroutine(SquadAttack());
				}
				else
				{
					StartCoroutine(SquadLowAttack());
				}
			}
		}
	}

	/// <summary>
	/// Destroys the spawned characters and the name label. The fields keep their references, and
	/// Unity's null comparison treats them as null once destruction completes.
	/// </summary>
	internal void DestroyPlatoon()
	{
		if (null != nowSupportChar)
		{
			UnityEngine.Object.Destroy(nowSupportChar.gameObject);
		}
		if (null != nowSupportChar2)
		{
			UnityEngine.Object.Destroy(nowSupportChar2.gameObject);
		}
		if (null != nowSupportChar3)
		{
			UnityEngine.Object.Destroy(nowSupportChar3.gameObject);
		}
		if (null != nowSupportChar4)
		{
			UnityEngine.Object.Destroy(nowSupportChar4.gameObject);
		}
		if (null != newFriendName)
		{
			UnityEngine.Object.Destroy(newFriendName.gameObject);
		}
	}

	/// <summary>
	/// Per-member record. sex holds "boy" or "girl" for MakeRandamAvaterInfo, and user_id is
	/// compared with the cover user.
	/// </summary>
	internal class Squad
	{
		internal string charName = string.Empty;

		internal string sex = string.Empty;

		internal int user_id;
	}
}
