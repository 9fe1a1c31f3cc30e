/*
 * Runs raid support, in which squads' job abilities summon a temporary helper character and apply
 * buffs to the local player. Start picks a squad list (none, a fixed stand-alone roster, or one
 * built from mission start data) and tallies used squads per ability slot into job_ability_count.
 * Update calls OtherJobAbilityStart while attackIntervalTime is zero; that picks a squad, spawns
 * the helper through MakeRandamAvaterInfo and MakeSupportChar, and sets attackIntervalTime to 23
 * so Update stops triggering. ShowJobAbilityLog applies the tallied abilities through that helper,
 * and SetTargetPC and SetTargetAngle let enemies pick and face a target.
 */
using System;
using RAIN.Core;
using RAIN.Minds;
using UnityEngine;

internal class RaidMissionAbility : MonoBehaviour
{
	/// <summary>
	/// One support entry: used marks a squad that can be picked and counted, ability is a slot
	/// index 0 to 4 into JOB_ABILITY_ID and job_ability_count, and id stays null unless filled from
	/// mission data.
	/// </summary>
	internal class Squad
	{
		internal int ability;

		internal string charName = string.Empty;

		internal string sex = string.Empty;

		internal bool used;

		internal string id;

		internal int user_id;
	}

	internal class PartyAbility
	{
		internal int abilityID;

		internal string abilityName = string.Empty;
	}

	[SerializeField]
	internal int attackIntervalTime;

	internal MissionController Mission;

	internal AbilityManager abilityManager;

	internal RaidMissionCombatantPlatoon combatantPlatoon;

	internal int squadNum;

	/// <summary>
	/// User id of the last picked squad in slot 0 (cover); left unchanged when a squad from another
	/// slot is chosen.
	/// </summary>
	internal int now_cover_user_id;

	[SerializeField]
	internal GameObject LogUIPrefab;

	private RaidMissionAbility.Squad[] squads;

	internal PlayerCharacterOnMission supportChar;

	internal ShowPlayerNameInBattle newFriendName;

	internal Vector3 startPos;

	/// <summary>
	/// Seconds of unpaused battle time while support is on; reset when a support call starts or the
	/// player's HP drops below 1.
	/// </summary>
	internal float processTime;

	internal bool noSupport;

	/// <summary>
	/// Per-slot count of used squads, indexed like JOB_ABILITY_ID; ShowJobAbilityLog turns each
	/// count into an ability level.
	/// </summary>
	private int[] job_ability_count = new int[5];

	private static RaidMissionAbility instance = null;

	/// <summary>
	/// Slot order puts 61003 in slot 1 and 61002 in slot 2; SetSquadsFromDB maps 60003 to slot 1
	/// and 60002 to slot 2 so each 6000N lands on the slot of 6100N.
	/// </summary>
	internal static readonly int[] JOB_ABILITY_ID = new int[]
	{
		61001,
		61003,
		61002,
		61004,
		61005
	};

	private RaidMissionAbility.PartyAbility[] partyabilitys = new RaidMissionAbility.PartyAbility[5];

	internal static RaidMissionAbility Instance
	{
		get
		{
			return RaidMissionAbility.instance;
		}
	}

	/// <summary>
	/// Builds one squad per job ability entry in the raid start data, so squad indices match
	/// job_abilities; entries owned by the local player or either company user become empty unused
	/// squads and are never picked or counted. If either list is missing or empty, the squad array
	/// is empty.
	/// </summary>
	internal void SetSquadsFromDB()
	{
		int num = 0;
		if (this.Mission.missionStartRecieveData.raidExtraData.job_abilities != null)
		{
			num = this.Mission.missionStartRecieveData.raidExtraData.job_abilities.Count;
		}
		int num2 = 0;
		if (this.Mission.missionStartRecieveData.raidExtraData.team_members != null)
		{
			num2 = this.Mission.missionStartRecieveData.raidExtraData.team_members.Count;
		}
		if (num2 > 0 && num > 0)
		{
			this.squads = new RaidMissionAbility.Squad[num];
			// Stays -1 when that company is absent, so only present companies are filtered out
			// below.
			int num3 = -1;
			int num4 = -1;
			if (this.Mission.missionStartRecieveData.companyData1 != null)
			{
				num3 = this.Mission.missionStartRecieveData.companyData1.user.id;
			}
			if (this.Mission.missionStartRecieveData.companyData2 != null)
			{
				num4 = this.Mission.missionStartRecieveData.companyData2.user.id;
			}
			for (int i = 0; i < num; i++)
			{
				if (this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].user_id != this.Mission.missionStartRecieveData.playerData.id && this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].user_id != num3 && this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].user_id != num4)
				{
					// Falls back to team member 0 when no member matches the ability's user id, so
					// name and sex then come from the first member.
					int num5 = 0;
					for (int j = 0; j < num2; j++)
					{
						if (this.Mission.missionStartRecieveData.raidExtraData.team_members[j].user_id == this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].user_id)
						{
							num5 = j;
							break;
						}
					}
					string sex;
					if (this.Mission.missionStartRecieveData.raidExtraData.team_members[num5].sex == Sex.Man)
					{
						sex = "boy";
					}
					else
					{
						sex = "girl";
					}
					// Example: 60002 goes to slot 2 (61002) and 60003 to slot 1 (61003); any id
					// outside 60001 to 60005 stays in slot 0.
					int ability = 0;
					int ability_id = this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].ability_id;
					switch (ability_id)
					{
					case 60001:
						ability = 0;
						break;
					case 60002:
						ability = 2;
						break;
					case 60003:
						ability = 1;
						break;
					case 60004:
						ability = 3;
						break;
					case 60005:
						ability = 4;
						break;
					}
					this.squads[i] = this.SetSquadData(this.Mission.missionStartRecieveData.raidExtraData.team_members[num5].char_name, ability, sex, this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].user_id);
					this.squads[i].id = this.Mission.missionStartRecieveData.raidExtraData.job_abilities[i].id;
				}
				else
				{
					this.squads[i] = new RaidMissionAbility.Squad();
					this.squads[i].used = false;
				}
			}
		}
		else
		{
			this.squads = new RaidMissionAbility.Squad[0];
		}
	}

	/// <summary>
	/// Fixed ten-squad roster using each slot 0 to 4 twice with user ids 1 to 10, so Start counts 2
	/// in every slot.
	/// </summary>
	internal void SetSquadsStandAlone()
	{
		this.squads = new RaidMissionAbility.Squad[10];
		this.squads[0] = this.SetSquadData("アキ・ミナハラ", 0, "girl", 1);
		this.squads[1] = this.SetSquadData("フユ", 1, "girl", 2);
		this.squads[2] = this.SetSquadData("コハル", 2, "girl", 3);
		this.squads[3] = this.SetSquadData("エンラ", 3, "boy", 4);
		this.squads[4] = this.SetSquadData("アズマ", 4, "boy", 5);
		this.squads[5] = this.SetSquadData("アサト", 0, "girl", 6);
		this.squads[6] = this.SetSquadData("ヒルハタ", 1, "boy", 7);
		this.squads[7] = this.SetSquadData("ヤノ", 2, "boy", 8);
		this.squads[8] = this.SetSquadData("アカギ", 3, "girl", 9);
		this.squads[9] = this.SetSquadData("ナデシコ", 4, "girl", 10);
	}

	/// <summary>
	/// Creates a squad marked used and with no id; SetSquadsFromDB sets id afterwards.
	/// </summary>
	internal RaidMissionAbility.Squad SetSquadData(string name, int ability, string sex, int user_id)
	{
		return new RaidMissionAbility.Squad
		{
			charName = name,
			ability = ability,
			sex = sex,
			used = true,
			id = null,
			user_id = user_id
		};
	}

	/// <summary>
	/// Counts squads that are present and used; a zero result blocks both the trigger in Update and
	/// the pick in OtherJobAbilityStart.
	/// </summary>
	internal int UseSquadAbility()
	{
		int num = 0;
		for (int i = 0; i < this.squads.Length; i++)
		{
			if (this.squads[i] != null && this.squads[i].used)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Same count limited to slot 0 (cover), which OtherJobAbilityStart prefers whenever any exist.
	/// </summary>
	internal int UseSquadCoverAbility()
	{
		int num = 0;
		for (int i = 0; i < this.squads.Length; i++)
		{
			if (this.squads[i] != null && this.squads[i].used && this.squads[i].ability == 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Applies each slot with a positive count as an Ability component whose level is the count
	/// capped at the database max_level; e.g. count 3 with max_level 2 gives level 2 and stores 2
	/// back into job_ability_count. It reads supportChar first, so the helper from
	/// OtherJobAbilityStart's callback must already exist.
	/// </summary>
	internal void ShowJobAbilityLog()
	{
		this.supportChar.ability.abilityTarget = this.Mission.thePlayer.attribute;
		for (int i = 0; i < 5; i++)
		{
			if (this.job_ability_count[i] > 0)
			{
				AbilityData abilityData = Database<AbilityDatabase, AbilityData>.Get(RaidMissionAbility.JOB_ABILITY_ID[i]);
				if (this.job_ability_count[i] > abilityData.max_level)
				{
					this.job_ability_count[i] = abilityData.max_level;
				}
				// A new Ability component is added to this object on every call, one for each
				// positive slot.
				Ability ability = base.gameObject.AddComponent<Ability>();
				ability.SetAbilityData(abilityData, this.job_ability_count[i]);
				this.supportChar.ability.MakeEffect(ability);
				switch (ability.abilityID)
				{
				case 61001:
					SoundUtility.PlaySE(this.Mission.thePlayer.gameObject, "COMBAT_COVER");
					break;
				case 61002:
					SoundUtility.PlaySE(this.Mission.thePlayer.gameObject, "COMBAT_MANAFONT");
					break;
				case 61003:
					SoundUtility.PlaySE(this.Mission.thePlayer.gameObject, "COMBAT_PRAY");
					break;
				case 61004:
					SoundUtility.PlaySE(this.Mission.thePlayer.gameObject, "COMBAT_RAMPAGE");
					break;
				case 61005:
					SoundUtility.PlaySE(this.Mission.thePlayer.gameObject, "COMBAT_MAGICSWORD");
					break;
				}
			}
		}
		// Passes the possibly capped counts to the ability button.
		this.Mission.abilityManager.abilityButton.JobAbilityCountSet(this.job_ability_count);
		GameObject gameObject = UnityEngine.Object.Instantiate(this.LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		gameObject.transform.parent = this.Mission.uiParent;
		gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		string text = TextDatabase.Change("C_RAID_MISSION_ABILITY_MESSAGE_06");
		gameObject.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = text;
		// With any cover squads, a cover effect is attached to the helper on Highspec or Normal
		// graphics only; with none, the helper turns to look at the player instead.
		if (this.job_ability_count[0] > 0)
		{
			SaveData saveData = SaveDataManager.SaveData;
			if (saveData.graphicsQuality == GraphicsQualityDefinition.Highspec || saveData.graphicsQuality == GraphicsQualityDefinition.Normal)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate(AbilityEffectDefinition.LoadEffect("COVER_L"), this.supportChar.magicEffectBody.position, Quaternion.identity) as GameObject;
				gameObject2.transform.parent = this.supportChar.transform;
			}
		}
		else
		{
			this.supportChar.SetLookAt(new Vector3(this.Mission.thePlayer.Position.x, this.Mission.thePlayer.Position.y, this.Mission.thePlayer.Position.z));
		}
	}

	/// <summary>
	/// Returns at once if no squad is used. Otherwise picks a random used squad, limited to cover
	/// squads when any exist, then spawns a helper of that squad's sex, names it after the squad
	/// and attaches a head name label. The retry loops end because the counts checked first
	/// guarantee at least one matching entry.
	/// </summary>
	internal void OtherJobAbilityStart()
	{
		this.processTime = 0f;
		// A non-zero value keeps Update from starting another support call.
		this.attackIntervalTime = 23;
		if (this.UseSquadAbility() > 0)
		{
			if (this.UseSquadCoverAbility() > 0)
			{
				do
				{
					this.squadNum = UnityEngine.Random.Range(0, this.squads.Length);
				}
				while (!this.squads[this.squadNum].used || this.squads[this.squadNum].ability != 0);
			}
			else
			{
				do
				{
					this.squadNum = UnityEngine.Random.Range(0, this.squads.Length);
				}
				while (!this.squads[this.squadNum].used);
			}
		}
		else
		{
			return;
		}
		this.supportChar = null;
		// supportChar stays null until the load callback runs, so Update treats the helper as
		// absent until then.
		this.MakeSupportChar(this.MakeRandamAvaterInfo(this.squads[this.squadNum].sex), delegate(PlayerCharacterOnMission obj)
		{
			this.supportChar = obj;
			this.supportChar.name = this.squads[this.squadNum].charName;
			GameObject gameObject = UnityEngine.Object.Instantiate(this.Mission.playerInfoOnHeadSource, Vector3.zero, Quaternion.identity) as GameObject;
			this.newFriendName = gameObject.GetComponent<ShowPlayerNameInBattle>();
			this.newFriendName.transform.parent = this.Mission.uiParent;
			this.newFriendName.transform.localScale = Vector3.one;
			this.newFriendName.SetupPlayer(this.supportChar, false);
		});
		// Runs straight after the request; the callback also reads squadNum, so it must not change
		// before the callback fires.
		if (this.squads[this.squadNum].ability == 0)
		{
			this.now_cover_user_id = this.squads[this.squadNum].user_id;
		}
	}

	/// <summary>
	/// Loads a helper and configures it while its RAIN agent is off: 9999 HP, 999 defenses, not an
	/// enemy, placed at the player's position plus (-11, 0, -9), sharing the player's target enemy
	/// and running the RaidJobAbilityOtherChara behavior tree. The agent is turned back on before
	/// the callback receives the character.
	/// </summary>
	internal void MakeSupportChar(AvatarInformation info, Action<PlayerCharacterOnMission> callback)
	{
		// Local captured by the lambda, distinct from the supportChar field, which only the
		// caller's callback sets.
		PlayerCharacterOnMission supportChar;
		this.Mission = MissionController.Instance;
		this.Mission.LoadDebugPlayerCharacterData(info, CombatCharacterData.CharacterType.RaidOtherNpcJobAbility, delegate(PlayerCharacterOnMission obj)
		{
			supportChar = obj;
			supportChar.gameObject.GetComponent<RAINAgent>().enabled = false;
			supportChar.resetBehavior = true;
			supportChar.InitializeCharacter();
			supportChar.attribute.HP = 9999f;
			supportChar.attribute.HP_MAX = 9999;
			supportChar.attribute.DEFENSE_POWER = 999;
			supportChar.attribute.MAGIC_DEFENSE = 999;
			supportChar.attribute.enemyFlag = false;
			supportChar.transform.parent = base.transform.parent;
			this.startPos = new Vector3(-11f, 0f, -9f);
			supportChar.transform.position = this.Mission.thePlayer.gameObject.transform.position + this.startPos;
			supportChar.targetEnemy = this.Mission.thePlayer.targetEnemy;
			SetMindFile(supportChar, "RaidJobAbilityOtherChara");
			supportChar.gameObject.GetComponent<RAINAgent>().enabled = true;
			callback(supportChar);
		});
	}

	/// <summary>
	/// Weapon index 0 is Sword, 1 Spear, 2 MagicalGun: a random 0 or 1 switches to the other value
	/// if its animation flag is off, and falls back to 2 without a check if both are off. Boys
	/// check flags 0 and 1, girls flags 3 and 4; e.g. a girl rolling 0 with flag 3 off and flag 4
	/// on gets 1, a Spear.
	/// </summary>
	internal AvatarInformation MakeRandamAvaterInfo(string sex)
	{
		AvatarInformation avatarInformation = new AvatarInformation();
		int num = UnityEngine.Random.Range(0, 2);
		Sex sex2;
		// Any string other than boy or Boy yields a girl.
		if (sex == "boy" || sex == "Boy")
		{
			avatarInformation.modelType = AvatarModelType.Boy;
			sex2 = Sex.Man;
			if (!this.Mission.animationReadFlag[num])
			{
				num = 1 - num;
				if (!this.Mission.animationReadFlag[num])
				{
					num = 2;
				}
			}
		}
		else
		{
			avatarInformation.modelType = AvatarModelType.Girl;
			sex2 = Sex.Woman;
			if (!this.Mission.animationReadFlag[3 + num])
			{
				num = 1 - num;
				if (!this.Mission.animationReadFlag[3 + num])
				{
					num = 2;
				}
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
		// Random.Range with int bounds excludes the upper bound, so hair, hair color, face and
		// skin pick from index 1 to count-1 and entry 0 is never chosen.
		int index = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex2).Count);
		avatarInformation.bodyMeshId[3] = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex2)[index].model_id;
		avatarInformation.bodyTextureId[5] = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, sex2).Count);
		int index2 = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex2).Count);
		avatarInformation.bodyMeshId[2] = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex2)[index2].model_id;
		int skinColor = UnityEngine.Random.Range(1, InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, sex2).Count);
		// One skin color value feeds both body texture slots 1 and 4.
		avatarInformation.bodyTextureId[1] = skinColor;
		avatarInformation.bodyTextureId[4] = skinColor;
		// Stand-alone mode uses Class12; otherwise the player's class sets the mantle color.
		SchoolClass schoolClass = SchoolClass.Class12;
		if (!this.Mission.standAloneMode)
		{
			schoolClass = this.Mission.missionStartRecieveData.playerData.class_id;
		}
		avatarInformation.bodyTextureId[3] = (int)schoolClass.GetMantleColor();
		return avatarInformation;
	}

	/// <summary>
	/// Delegates to the stand-alone setup, so both paths give the same party abilities.
	/// </summary>
	internal void SetPartyAbilityFromDB()
	{
		this.SetPartyAbilityStandAlone();
	}

	/// <summary>
	/// Pairs each 6100N id with the name of database entry 6000N, in JOB_ABILITY_ID slot order.
	/// </summary>
	internal void SetPartyAbilityStandAlone()
	{
		this.partyabilitys[0] = this.SetPartyAbilityData(61001, Database<AbilityDatabase, AbilityData>.Get(60001).name);
		this.partyabilitys[1] = this.SetPartyAbilityData(61003, Database<AbilityDatabase, AbilityData>.Get(60003).name);
		this.partyabilitys[2] = this.SetPartyAbilityData(61002, Database<AbilityDatabase, AbilityData>.Get(60002).name);
		this.partyabilitys[3] = this.SetPartyAbilityData(61004, Database<AbilityDatabase, AbilityData>.Get(60004).name);
		this.partyabilitys[4] = this.SetPartyAbilityData(61005, Database<AbilityDatabase, AbilityData>.Get(60005).name);
	}

	internal RaidMissionAbility.PartyAbility SetPartyAbilityData(int id, string name)
	{
		return new RaidMissionAbility.PartyAbility
		{
			abilityID = id,
			abilityName = name
		};
	}

	/// <summary>
	/// Keeps the first instance as the singleton; a later one destroys only this component, leaving
	/// its game object.
	/// </summary>
	private void Awake()
	{
		if (RaidMissionAbility.instance == null)
		{
			RaidMissionAbility.instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
	}

	private void OnDestroy()
	{
		this.LogUIPrefab = null;
	}

	/// <summary>
	/// No squads during the opening raid battle or without raid support; the fixed roster in
	/// stand-alone mode or for a debug raid with fewer than 3 team members; mission data otherwise.
	/// The tally below gives 2 per slot for the fixed roster.
	/// </summary>
	private void Start()
	{
		this.Mission = MissionController.Instance;
		if (this.Mission.openingRaidBattle || !this.Mission.raidMissionSupport)
		{
			this.squads = new RaidMissionAbility.Squad[0];
		}
		else if (this.Mission.standAloneMode || (GameManager.DebugRaidId.HasValue && this.Mission.missionStartRecieveData.raidExtraData.team_members.Count < 3))
		{
			this.SetSquadsStandAlone();
			this.SetPartyAbilityStandAlone();
		}
		else
		{
			this.SetSquadsFromDB();
			this.SetPartyAbilityFromDB();
		}
		this.abilityManager = AbilityManager.Instance;
		this.combatantPlatoon = RaidMissionCombatantPlatoon.Instance;
		this.attackIntervalTime = 0;
		this.job_ability_count[0] = 0;
		this.job_ability_count[1] = 0;
		this.job_ability_count[2] = 0;
		this.job_ability_count[3] = 0;
		this.job_ability_count[4] = 0;
		for (int i = 0; i < this.squads.Length; i++)
		{
			if (this.squads[i] != null && this.squads[i].used)
			{
				this.job_ability_count[this.squads[i].ability]++;
			}
		}
	}

	/// <summary>
	/// Points the behavior tree mind at the given file and re-initializes it with the character's
	/// RAIN agent.
	/// </summary>
	internal void SetMindFile(PlayerCharacterOnMission targetMind, string mindFilename)
	{
		RAINAgent component = targetMind.GetComponentInChildren<RAINAgent>();
		targetMind.gameObject.GetComponentInChildren<BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
		targetMind.gameObject.GetComponentInChildren<BehaviorTreeMind>().Init(component.Agent);
	}

	/// <summary>
	/// While paused, the helper's animation speed is 0 and its AI is off. Nothing further runs
	/// during compulsionIdling. Outside battle the helper idles with AI off and its name label is
	/// destroyed.
	/// </summary>
	private void Update()
	{
		if (this.Mission != null)
		{
			if (this.supportChar != null)
			{
				this.supportChar.SetAnimationSpeed((!this.Mission.isPause) ? 1f : 0f);
				this.supportChar.SetAIEnabled(!this.Mission.isPause);
			}
			if (!this.Mission.compulsionIdling)
			{
				if (this.Mission.inBattle)
				{
					if (!this.Mission.isPause && !this.noSupport)
					{
						this.processTime += Time.deltaTime;
					}
					// Hides the label while no helper exists, for example between the load request
					// and its callback.
					if (this.supportChar == null && this.newFriendName != null)
					{
						this.newFriendName.gameObject.SetActive(false);
					}
					if (this.Mission.thePlayer != null)
					{
						// A player under 1 HP holds processTime at 0.
						if (this.Mission.thePlayer.attribute.HP < 1f)
						{
							this.processTime = 0f;
						}
						// Truncation makes any remainder under 1 second count as 0, which blocks a
						// new call.
						int num = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
						// A call needs attackIntervalTime at 0, the platoon running over 2.5
						// seconds, a usable squad and time left.
						if (this.attackIntervalTime == 0 && this.combatantPlatoon.processTime > 2.5f && this.UseSquadAbility() > 0 && num > 0)
						{
							this.OtherJobAbilityStart();
						}
					}
				}
				else
				{
					if (this.supportChar != null)
					{
						this.supportChar.SetAIEnabled(false);
						this.supportChar.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
					}
					if (this.newFriendName != null)
					{
						UnityEngine.Object.Destroy(this.newFriendName.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks enemy.targetPC. With the player's cover buff on, the helper is chosen at the percent
	/// given by the RAID_COVER_OTHER_MEMBER_TARGET_PARCENT constant; otherwise a roll weighs party
	/// members by HP ratio and who is alive. Any null result falls back to the local player.
	/// </summary>
	internal void SetTargetPC(EnemyCommonData enemy)
	{
		PlayerCharacterOnMission thePlayer = this.Mission.thePlayer;
		enemy.targetPC = null;
		int intValue = Database<GameConstantDatabase, GameConstantData>.Get("RAID_COVER_OTHER_MEMBER_TARGET_PARCENT").IntValue;
		if (thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer) && UnityEngine.Random.Range(0, 100) < intValue)
		{
			enemy.targetPC = RaidMissionAbility.Instance.supportChar;
		}
		else
		{
			int num = 0;
			int num2 = 0;
			float num3 = 0f;
			float num4 = 0f;
			float num5 = 0f;
			PlayerCharacterOnMission friendA = this.Mission.friendA;
			PlayerCharacterOnMission friendB = this.Mission.friendB;
			PlayerCharacterOnMission thePlayer2 = this.Mission.thePlayer;
			// HP ratios, with an absent friend at 0. The highest ratio wins; a tie with the player
			// goes to the player and a tie between friends goes to friendB, e.g. player 0.5, both
			// friends 0.8 gives friendB.
			num3 = thePlayer2.attribute.HP / thePlayer2.attribute.HP_MAX;
			if (friendA != null)
			{
				num4 = friendA.attribute.HP / friendA.attribute.HP_MAX;
			}
			if (friendB != null)
			{
				num5 = friendB.attribute.HP / friendB.attribute.HP_MAX;
			}
			if (num4 > num5)
			{
				if (num4 > num3)
				{
					num2 = 1;
				}
				else
				{
					num2 = 0;
				}
			}
			else if (num5 > num3)
			{
				num2 = 2;
			}
			else
			{
				num2 = 0;
			}
			if (thePlayer2.attribute.HP > 0f || (friendA != null && friendA.attribute.HP > 0f) || (friendB != null && friendB.attribute.HP > 0f))
			{
				// Rolls under 25 target the highest-ratio member if alive; rolls 25 to 99 use
				// weights over living members.
				num = UnityEngine.Random.Range(0, 100);
				if (num < 25)
				{
					switch (num2)
					{
					case 1:
						if (friendA != null && friendA.attribute.HP > 0f)
						{
							enemy.targetPC = this.Mission.friendA;
						}
						break;
					case 2:
						if (friendB != null && friendB.attribute.HP > 0f)
						{
							enemy.targetPC = this.Mission.friendB;
						}
						break;
					default:
						if (thePlayer2 != null && thePlayer2.attribute.HP > 0f)
						{
							enemy.targetPC = thePlayer;
						}
						break;
					}
				}
				else
				{
					bool flag = false;
					bool flag2 = false;
					bool flag3 = false;
					if (thePlayer2 != null && thePlayer2.attribute.HP > 0f)
					{
						flag = true;
					}
					if (friendA != null && friendA.attribute.HP > 0f)
					{
						flag2 = true;
					}
					if (friendB != null && friendB.attribute.HP > 0f)
					{
						flag3 = true;
					}
					// All three alive: rolls 25-54 friendA, 55-84 friendB, 85-99 player, a
					// 30/30/15 split of the remaining 75.
					if (flag && flag2 && flag3)
					{
						if (num < 55)
						{
							enemy.targetPC = this.Mission.friendA;
						}
						else if (num < 85)
						{
							enemy.targetPC = this.Mission.friendB;
						}
						else
						{
							enemy.targetPC = thePlayer;
						}
					}
					else if (flag && flag2 && !flag3)
					{
						// Player and one friend alive: rolls 25-74 pick the friend and 75-99 the
						// player.
						if (num < 75)
						{
							enemy.targetPC = this.Mission.friendA;
						}
						else
						{
							enemy.targetPC = thePlayer;
						}
					}
					else if (flag && !flag2 && flag3)
					{
						if (num < 75)
						{
							enemy.targetPC = this.Mission.friendB;
						}
						else
						{
							enemy.targetPC = thePlayer;
						}
					}
					else if (!flag && flag2 && flag3)
					{
						// Only both friends alive: rolls 25-62 friendA and 63-99 friendB.
						if (num < 63)
						{
							enemy.targetPC = this.Mission.friendA;
						}
						else
						{
							enemy.targetPC = this.Mission.friendB;
						}
					}
					else if (!flag && flag2 && !flag3)
					{
						enemy.targetPC = this.Mission.friendA;
					}
					else if (!flag && !flag2 && flag3)
					{
						enemy.targetPC = this.Mission.friendB;
					}
					else
					{
						// Reached only when the player is the sole living member, since the outer
						// check needs someone alive.
						enemy.targetPC = thePlayer;
					}
				}
				// Clears a pick with no HP left, so the fallback below targets the player.
				if (enemy.targetPC != null && enemy.targetPC.attribute.HP <= 0f)
				{
					enemy.targetPC = null;
				}
			}
		}
		// Also catches a null helper returned by the cover branch.
		if (enemy.targetPC == null)
		{
			enemy.targetPC = thePlayer;
		}
	}

	/// <summary>
	/// Turns the enemy toward its target on the horizontal plane only: the target is moved to the
	/// enemy's height, a temporary object looks at it, then the target moves back; e.g. target y 3
	/// and enemy y 1 shifts it down 2 and up 2. iTween rotates over time seconds after delay
	/// seconds. Needs enemy.targetPC set, as SetTargetPC leaves it.
	/// </summary>
	internal void SetTargetAngle(EnemyCommonData enemy, float time, float delay)
	{
		float num = enemy.targetPC.transform.position.y - enemy.transform.position.y;
		GameObject gameObject = new GameObject();
		gameObject.transform.position = enemy.transform.position;
		enemy.targetPC.transform.position -= Vector3.up * num;
		gameObject.transform.LookAt(enemy.targetPC.transform);
		enemy.targetPC.transform.position += Vector3.up * num;
		iTween.RotateTo(enemy.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			gameObject.transform.eulerAngles,
			"time",
			time,
			"delay",
			delay
		}));
		UnityEngine.Object.Destroy(gameObject);
	}
}
