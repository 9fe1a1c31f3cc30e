/*
 * A Unity component for one ability: it holds the stats loaded from player or enemy data, runs its
 * cooldown each frame during a mission, manages its icon sprites, and turns screen taps into chain
 * indices. SetAbilityData fills the fields, either from level-scaled player parameters or from
 * enemy data scaled by the enemy's own attack powers. Update then moves the available flag using
 * CoolItDown and the owner's readiness check. StartCoolDownTime starts each cooldown.
 * GetAnotherAbilityIndex and GetAvailableAbility read the owner's slot array, so abilityOwner and
 * slotIndex must be set before they run.
 */
using UnityEngine;
using System.Linq;

internal class Ability : MonoBehaviour
{
    //Ability
    [SerializeField]internal int abilityID;                    //アビリティーの固有番号
    internal int reinforcement_id;          //強化前のアビリティID
    internal int LEVEL = 1;                //アビリティ・レベル
    internal string abilityName;            //アビリティーの名前
    internal string description;            //アビリティーの解説
    internal string imageID;                //アビリティーのアイコン識別名
    internal RarityCategory rarity;           //レア度
    /// <summary>
    /// Starts at 1, so Start marks the ability as magic unless a value of 2 was already assigned.
    /// </summary>
    internal int categoryID = 1;           //アビリティーが何系かを判別するための番号
    internal int elementID;                 //属性種別
    internal WeaponCategory weaponID;             //武器種別
	internal bool standAlone;				//単独アビリティ？
    internal bool isMagic;					//殲滅系アビリティ？ 
	internal bool isMoving;					//動くアビリティ？
	internal int damage_reaction_power;		//被ダメ静止力
	/// <summary>
	/// Stays at -1 for player abilities, because only the enemy overload of SetAbilityData writes
	/// it.
	/// </summary>
	internal int damage_reaction_resistance = -1;	//被ダメ静止耐性
	internal bool silence_enable;			//被ダメ静止できない？
	internal int movingTargetID;
	internal float movingSpeed;				// //移動速度
	internal float attackMinDistance;		// //攻撃可能な最小距離
	internal float attackMaxDistance;		// //攻撃可能な最大距離
	internal float selectionMinDistance;	// //攻撃有効範囲内号令時の移動開始距離
	internal float selectionMaxDistance;	// //攻撃有効範囲内号令時の移動開始距離
	internal bool nextMove;					// //連続で動く？
	internal float nextMoveDirection;		// //進行方向
	internal float nextMoveDistance;		// //移動距離
	
	//Fixed Info
	internal int NEEDED_COST;								//消費コスト
	/// <summary>
	/// Cleared by StartCoolDownTime. Update sets it again once coolDownNow has gone false.
	/// </summary>
	internal bool available = true;							//発動可能な状態にあるか
	//Cooltime
	private bool coolDownEnable = true;						//クールタイムが経過するか
	internal float PREPARING_TIME;						//準備時間
	internal float COOL_TIME;							//冷却時間
	internal float ABILITY_INTERVAL;					//一度の入口で何回も発動するのを防ぐインターバル（敵の発動がプレイヤーの移動入口を踏むのを防ぐことができます。）
	
	//Attack Info
	internal int ATTACK_POWER;						//威力
	internal int SHOCK;
	internal int PENETRATION;
	internal int CUT;
	internal int MAGIC_POWER;
	internal int FIRE;
	internal int ICE;
	internal int THUNDER;
	internal int WIND;
	internal int LIGHT;
	internal int DARK;
	//Hit Rate
	internal int ACCURACY;						//命中率（＞９９９−＞遠隔攻撃）
	internal float CRITICAL_RATE;
	//Attack Area (Attack Occurranrce Rate)
	internal int TARGET_TYPE;					//影響を及ぼす対象（0:プレイヤーと敵じゃない奴　1:プレイヤーのみ　2:敵のみ　3:無差別)
	internal float INFLUENCE_RADIUS;	//影響を及ぼす距離
	internal int INCIDENCE_RATIO;				//成功率
	//Intensity	(Status Recovery Rate)
	internal int INTENSITY;						//状態回復性能
	internal float DURATION;					//効果時間

	//Ability Local Status
	internal float PROJECTILE_SPEED;					//魔法の速度
	internal int	FLY_HIT;					//1:あたればだめージョーント発生  0:ダメージすぐ発生
	
	//Missile & Bullet
	internal int VARIABLE_1;					//シュート系の弾数とか
	internal int VARIABLE_2;					//シュート系の発射間隔とか
	internal int VARIABLE_3;					//シュート系の終了条件とか

	//Ability Preparing
	internal float timeAfterInvoked;					//アビリティ発動後の経過時間
	internal bool coolDownNow ;						//アビリティ使用後、クールダウン中か否か
	internal bool iconColorGreyOut;					//アイコンの色をグレーアウトするか
	internal bool onMission;							//戦闘中か？
	//オーナーの情報が必要な時はこっちを使ってくれ！
	internal PlayerCharacterOnMission abilityOwner;	//所持者

	//Tap Behavior
	internal bool chained;								//指を離すと連鎖的に作動するか
	internal bool tapped;								//指を置いているか
	internal float touchDuration;						//指を離しそうかどうか？
	internal int chainIndex;							//連鎖回数
	internal int slotIndex;								//アビリティスロット
    /// <summary>
    /// Loaded in Start and spawned by GetAnotherAbilityIndex at the position of a tapped ability.
    /// </summary>
    GameObject touchEffectPrefab;

	//Prefab Setting
	[SerializeField]internal UISprite icon;			//UIを構成するスプライト部品
	[SerializeField]internal UIFilledSprite mask;		//UIを構成するスプライト部品
	internal UISprite frameCircle;					//アビリティーのIconを囲んでいるレアリティによって色が違う円
	internal Vector3 originalPos;

	private string[] RarityCircleSpriteName = {"uiAbilityRarityCommon", "uiAbilityRarityUnCommon", "uiAbilityRarityRare", "uiAbilityRaritySuperRare", "uiAbilityRaritySuperRare"};

	/// <summary>
	/// Uses the same 999 threshold as the ACCURACY comment: 999 or more counts as ranged, 998 does
	/// not.
	/// </summary>
	internal bool IsRangeDamage { get { return ACCURACY >= 999; } }

	/// <summary>
	/// Indexed by the integer value of abilityType. GetAbilityType only produces values from 0 to
	/// 12, so the 13 entries cover every type it returns.
	/// </summary>
	private Color[] AbilityColor 
		= {	new Color(0.196078431372549f, 0.941176470588235f, 0.588235294117647f, 1),
			new Color(0f, 0.392156862745098f, 0.392156862745098f, 1),
			new Color(0f, 0.392156862745098f, 0f, 1),
			new Color(0.392156862745098f, 0f, 0f, 1),
			new Color(0f, 0.392156862745098f, 0.392156862745098f, 1),
			new Color(0.392156862745098f, 0.1960784313725490f, 0f, 1),
			Color.white,
			Color.red,
			Color.cyan,
			Color.yellow,
			new Color(0.196078431372549f, 1f, 0f, 1f),
			new Color(1f, 1f, 0.784313725490196f, 1),
			new Color(0.392156862745098f, 0.000000000000000f, 1, 1)
		  };
	/// <summary>
	/// Indexed by the integer element_type of magic attacks. Positions 0 and 7 to 9 map to Non.
	/// </summary>
	private AbilityType[] MagicAttackAbilityType
		= {	AbilityType.Non,
			AbilityType.Fire,
			AbilityType.Ice,
			AbilityType.Thunder,
			AbilityType.Wind,
			AbilityType.Light,
			AbilityType.Dark,
			AbilityType.Non,
			AbilityType.Non,
			AbilityType.Non,
			};
	/// <summary>
	/// Follows the order of PysicalAttackFactor.Factor, so a Factor value cast to int picks the
	/// matching type.
	/// </summary>
	private AbilityType[] PhysicalAttackAbilityType
		= {	AbilityType.Cut,
			AbilityType.Penetration,
			AbilityType.Shock,
			};

	internal AbilityType abilityType;
	internal class PysicalAttackFactor
	{
		internal enum Factor
		{
			Cut = 0,
			Penetration = 1,
			Shock = 2,
		   	Max = 3
		}
		internal Factor id;
		internal int power;
	}
	internal enum AbilityType
	{
		Heal = 0,		//回復
		Tactics = 1,	//能力値上昇/低下
		Shoot = 2,		//射殺
		Cut = 3,		//斬滅
		Penetration = 4,//粉砕
		Shock = 5,		//深奥 
		Non = 6,
		Fire = 7,
		Ice = 8,
		Thunder = 9,
		Wind = 10,
		Light = 11,
		Dark = 12,
		Max = 13,	
		// カテゴリ番号 categoryID と比べる: 魔法 = MagicAttack, 武器 = PhysicalAttack; 今のカテゴリにないものは当たらない番号
		Magic = (int)AbilityCategory.MagicAttack,
		Weapon = (int)AbilityCategory.PhysicalAttack,
		Burst = 1001,
		Skill = 1002,
		LimitBreak = 1003,
	}

	/// <summary>
	/// categoryID may already have been set by SetAbilityData. Any value other than 2 sets isMagic,
	/// and this code never sets it back to false.
	/// </summary>
	void Start()
	{
        touchEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_ability00") as GameObject;
        if (categoryID != 2)
        {
            isMagic = true;
        }
	}

	/// <summary>
	/// The Idle default is always overwritten by the owner's slot state, so this needs a non-null
	/// abilityOwner.
	/// </summary>
	private AbilityController.AbilitySlotStatus GetSlotStatus()
	{
		AbilityController.AbilitySlotStatus state = AbilityController.AbilitySlotStatus.Idle;
		state = abilityOwner.ability.abilitySlots[slotIndex].state;
		return state;
	}

	/// <summary>
	/// When unavailable, the ability first waits for CoolItDown to clear coolDownNow and becomes
	/// available on the next frame. When available, it drops back to unavailable whenever the owner
	/// reports that the slot is not ready. Outside a mission nothing changes.
	/// </summary>
	void Update()
	{ 
		if (onMission)
		{
			if (available == false)
			{
				if (coolDownNow == false)
				{
					available = true;
				}
				else
				{
					CoolItDown();
				}
			}
			else
			{
				if(abilityOwner != null && ! AllReady())
				{
					available = false;
				}
			}
		}
	}
	/// <summary>
	/// Releases references to the prefab and the rarity circle sprite when the component is
	/// destroyed.
	/// </summary>
	void OnDestroy()
	{
		touchEffectPrefab = null;
		frameCircle = null;
	}
	
	/// <summary>
	/// Passes slotIndex to the owner's ability controller, which decides readiness for the whole
	/// slot.
	/// </summary>
	bool AllReady()
	{
		bool result = abilityOwner.ability.AllReady( slotIndex );
		return result;
	}
	
	/// <summary>
	/// Without a mask the call returns before touching any state. For a one-time ability that was
	/// actually invoked (category 8), coolDownEnable is set false, so CoolItDown stops advancing
	/// the timer. The cooldown then ends only if timeAfterInvoked already meets COOL_TIME.
	/// </summary>
	internal void StartCoolDownTime(bool invoked)
	{
		if( null == mask )
		{
			return;
		}
		coolDownNow = true;
		available = false;
		if( invoked && isInvokeOneTimeOnly )
		{
			coolDownEnable = false;
		}
		else
		{
			coolDownEnable = true;
		}
	}

	/// <summary>
	/// Example: 3 seconds elapsed of a 12 second cooldown gives 0.25. With COOL_TIME at 0, the
	/// float division yields infinity or NaN.
	/// </summary>
	internal float GetCoolDownRatio()
	{
		float ratio = timeAfterInvoked / COOL_TIME;
		return ratio;
	}

	/// <summary>
	/// Set only by SetAbilityData for category 8 and read by StartCoolDownTime.
	/// </summary>
	bool isInvokeOneTimeOnly;
	/// <summary>
	/// The timer grows only while cooling is enabled and the battle timer runs, scaled by the
	/// owner's cooldown speed. At speed 1.5 a 0.02 second frame adds 0.03. When the timer reaches
	/// COOL_TIME it resets to 0 rather than carrying over any excess, and coolDownNow is cleared.
	/// </summary>
	void CoolItDown()
	{
		if(coolDownEnable && MissionController.Instance.IsBattleTimerEnable()) 
		{
			if(abilityOwner != null)
			{
				timeAfterInvoked += Time.deltaTime * abilityOwner.attribute.GetAbilityCoolDownSpeed();
			}
			else
			{
				timeAfterInvoked += Time.deltaTime;	
			}
		}
		if(timeAfterInvoked >= COOL_TIME)
	    {
		    timeAfterInvoked = 0;
		    coolDownNow = false;
	    }
	}

	/// <summary>
	/// Casts a ray from the screen point through the GUI camera. If it hits another Ability, the
	/// touch effect is spawned there. The result is that ability's chainIndex if it is available,
	/// otherwise the chainIndex of the fallback from GetAvailableAbility. A miss, or a hit on
	/// anything else, returns 0.
	/// </summary>
	internal int GetAnotherAbilityIndex(Vector2 origin)
	{
		Vector3 pos = new Vector3(origin.x, origin.y, 0);
		RaycastHit hit;	
		Ray ray = MissionController.Instance.guiCamera.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider != null)
			{
				Ability collider = hit.collider.gameObject.GetComponent<Ability>();
				if(collider != null)
				{
					Object.Instantiate(touchEffectPrefab, hit.collider.transform.position, Quaternion.identity);

					if(collider.available)
					{
						return collider.chainIndex;
					}
					else
					{
						Ability secondBatterAbility = GetAvailableAbility(collider);
						return secondBatterAbility.chainIndex;
					}
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Searches this ability's own slot, not lastOne's, from slot[chainIndex - 1] down to slot[0]
	/// and returns the first available entry. With chainIndex 3 it checks slot[2], then slot[1],
	/// then slot[0]. If chainIndex is 1 or less, or nothing is available, it returns slot[0]
	/// whether or not that entry is available.
	/// </summary>
	internal Ability GetAvailableAbility(Ability lastOne)
	{
		if(lastOne.chainIndex > 1)
		{
			for(int seekIndex = lastOne.chainIndex; seekIndex > 0; seekIndex--)
			{
				Ability nextGuy = abilityOwner.ability.abilitySlots[slotIndex].slot[(seekIndex - 1)];
				if(nextGuy.available)
				{
					return nextGuy;
				}
			}
		}
		return abilityOwner.ability.abilitySlots[slotIndex].slot[0];
	}

	internal void EnableButton()
	{
	}

	internal void DisableButton()
	{
	}

	/// <summary>
	/// Multiplies the current scale, so calls compound. Two calls with i = 1 give the same 0.7225
	/// factor as one call with i = 2, and a negative i enlarges.
	/// </summary>
	internal void ChangeScale(int i)
	{
		Vector3 scale = transform.localScale;
		transform.localScale = scale * Mathf.Pow(0.85f, i);
    }

	/// <summary>
	/// The mask is kept one depth above the icon so the cooldown fill draws over it.
	/// </summary>
	internal void ChangeDrawPriority(int i)
	{
		icon.depth = i;
		mask.depth = i + 1;
	}

	internal void ChangeAlpha(float newValue)
	{
		icon.alpha = newValue;
	}

	/// <summary>
	/// Adds 50000 when the sum stays below 60000. Example: 1234 becomes 51234, while 10000 is
	/// returned unchanged because 60000 is not below 60000.
	/// </summary>
	internal int GetOffsetAbilityID()
	{
		int result = 0;

		int offset = 50000;

		if (abilityID + offset < 60000)
			result = abilityID + offset;
		else
			result = abilityID;

		return result;
	}

	//////////////////////////////////////////////////////////
	internal void SetAbilityData(AbilityData data, int level)
	{
		int ICON_ID_OFFSET = 50000;
		
		LEVEL = level;
		reinforcement_id = data.reinforcement_group_id;	
		if (data.id < 60000)
			abilityID = data.id - ICON_ID_OFFSET;
		else
			abilityID = data.id;

		abilityName = data.name;
		description = data.description;
		imageID = data.image_id;
		// Loads the icon sprite from imageID before rarity is known. AddRarityCircle has to be
		// called separately afterwards.
		SetIcon(imageID);
		SetRarity(data.rarity);
		categoryID = (int)data.category_id;
		if(categoryID != 2)
		{
			isMagic = true;
		}
		if(categoryID == 8)
		{
			isInvokeOneTimeOnly = true;
		}
		elementID = (int)data.element_type;
		weaponID = data.weapon_category;
		TARGET_TYPE = (int)data.target;
		FLY_HIT = data.fly_hit;
		isMoving = data.is_moving.GetSystemBool();
		movingTargetID = (int)data.moving_target_id;
		movingSpeed = data.moving_speed;
		nextMove = data.next_move.GetSystemBool();
		nextMoveDirection = data.next_move_direction;
		nextMoveDistance = data.next_move_distance;
		abilityType = GetAbilityType(data);
		damage_reaction_power = data.damage_reaction_power;
		silence_enable = data.silence_enable.GetSystemBool();
		
		//　基本特性
		var theParameter = BattleParameterAbility.Create(data, level);
		NEEDED_COST = theParameter.cost;
		INFLUENCE_RADIUS = theParameter.influence_radius;
		PREPARING_TIME = theParameter.prepare_time;
		COOL_TIME = theParameter.cooltime;
		
		// 物理攻撃特性
		ATTACK_POWER = theParameter.attack;
		SHOCK = theParameter.shock;
		PENETRATION = theParameter.penetration;
		CUT = theParameter.cut;
		ACCURACY = theParameter.accuracy;
		attackMinDistance = theParameter.attack_min_distance;
		attackMaxDistance = theParameter.attack_max_distance;
		CRITICAL_RATE = theParameter.critical_rate;
		
		// 魔法特性
		MAGIC_POWER = theParameter.magic_attack;
		FIRE = theParameter.fire;
		ICE = theParameter.ice;
		THUNDER = theParameter.thunder;
		WIND = theParameter.wind;
		LIGHT = theParameter.light;
		DARK = theParameter.dark;
		
		// 武器特性
		PROJECTILE_SPEED = theParameter.projectile_speed;
		INTENSITY = theParameter.intensity;
		DURATION = theParameter.time;
		INCIDENCE_RATIO = theParameter.incidence;
		VARIABLE_1 = theParameter.variable_1;
		VARIABLE_2 = theParameter.variable_2;
		VARIABLE_3 = theParameter.variable_3;
	}

	/// <summary>
	/// Uses the enemy data as stored, except that attack and magic are multipliers of the enemy's
	/// own powers, truncated to int. Example: 101 × 0.5 = 50.5 gives 50. No icon or rarity is set,
	/// and FLY_HIT is always 0.
	/// </summary>
	internal void SetAbilityData(EnemyAbilityData data, CombatAttributes theEnemy)
	{

		abilityID = data.id;
		abilityName = data.name;
		description = data.description;
		
		//　基本特性
		NEEDED_COST = data.cost;
		categoryID = (int)data.category_id;
		if(categoryID != 2)
		{
			isMagic = true;
		}
		if(categoryID == 8)
		{
			isInvokeOneTimeOnly = true;
		}
		elementID = (int)data.element_type;
		weaponID = data.weapon_category;
		standAlone = data.stand_alone.GetSystemBool();
		TARGET_TYPE = (int)data.target;
		FLY_HIT = 0;
		INFLUENCE_RADIUS = data.influence_radius;
		PREPARING_TIME = data.prepare_time;
		COOL_TIME = data.cooltime;
		ABILITY_INTERVAL = data.ability_interval;
		ATTACK_POWER = (int)(theEnemy.ATTACK_POWER * data.attack);
		SHOCK = data.shock;
		PENETRATION = data.penetration;
		CUT = data.cut;
		MAGIC_POWER = (int)(theEnemy.MAGIC_ATTACK_POWER * data.magic_attack);
		FIRE = data.fire;
		ICE = data.ice;
		THUNDER = data.thunder;
		WIND = data.wind;
		LIGHT = data.light;
		DARK = data.dark;
		ACCURACY = data.accuracy;
		CRITICAL_RATE = data.critical_rate;
		isMoving = data.is_moving.GetSystemBool();
		movingTargetID = (int)data.moving_target_id;
		attackMinDistance = data.attack_min_distance;
		attackMaxDistance = data.attack_max_distance;
		damage_reaction_power = data.damage_reaction_power;
		damage_reaction_resistance = data.damage_reaction_resistance;
		silence_enable = data.silence_enable.GetSystemBool();
		selectionMaxDistance = data.selection_max_distance;
		selectionMinDistance = data.selection_min_distance;
		movingSpeed = data.moving_speed;
		nextMove = data.next_move.GetSystemBool();
		nextMoveDirection = data.next_move_direction;
		nextMoveDistance = data.next_move_distance;
		//デバフ特性
		INTENSITY = data.intensity;
		DURATION = data.time;
		INCIDENCE_RATIO = data.incidence;
		
		//武器特性
		PROJECTILE_SPEED = data.projectile_speed;		
		VARIABLE_1 = data.variable_1;
		VARIABLE_2 = data.variable_2;
		VARIABLE_3 = data.variable_3;
		abilityType = GetAbilityType(data);
	}

	/// <summary>
	/// Does nothing when there is no icon sprite. An empty name falls back to "Special" before the
	/// "uiAbility" prefix is added.
	/// </summary>
	private void SetIcon(string iconName) 
	{
		if (null == icon)
		{
			return;
		}
		if(iconName == string.Empty)
		{
			iconName = "Special";
		}
		MenuUtility.ChangeSpriteTexture( icon, "uiAbility" + iconName );
	}

	/// <summary>
	/// Destroys the whole GameObject, not just this component.
	/// </summary>
	internal void Disappear()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Creates the sprite as a child of this object one depth above the icon, so the icon must
	/// already exist.
	/// </summary>
	internal UISprite AddSprite(string objName, UIAtlas atlas, string spriteName, Vector3 pos)
	{
		UISprite childSprite = MenuUtility.SpriteCreate(gameObject, atlas, spriteName);
		childSprite.gameObject.name = objName;
		childSprite.transform.localPosition = pos;
		childSprite.transform.localScale = Vector3.one;
		childSprite.depth = icon.depth + 1;

		return childSprite;
	}
	internal UISprite AddSprite(string objName, AtlasId atlasId, string spriteName, Vector3 pos)
	{
		UISprite childSprite = MenuUtility.SpriteCreate(gameObject, atlasId, spriteName);
		childSprite.gameObject.name = objName;
		childSprite.transform.localPosition = pos;
		childSprite.transform.localScale = Vector3.one;
		childSprite.depth = icon.depth + 1;

		return childSprite;
	}

	internal void SetRarity(int setRarity)
	{
		rarity = setRarity.GetRarityCategory();
	}
	/// <summary>
	/// Maps rarity values 1 to 5 to the five circle sprite names, and any other value adds nothing.
	/// It uses the atlas named by a UISpriteSetter on the icon when there is one, otherwise the
	/// icon's current atlas.
	/// </summary>
	internal void AddRarityCircle()
	{
		int rarityNum = (int)rarity - 1; 
		if(rarityNum >= 0 && rarityNum <= 4)
		{
			UISpriteSetter setter = icon.GetComponent<UISpriteSetter>();
			if (setter != null)
			{
				string atlasName = setter.AtlasName;
				AtlasId id = PopupAttribute.GetEnumValue<AtlasId>(atlasName);
				frameCircle = AddSprite("RarityCircle", id, RarityCircleSpriteName[rarityNum], Vector3.zero);
			}
			else
			{
				frameCircle = AddSprite("RarityCircle", icon.atlas, RarityCircleSpriteName[rarityNum], Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Categories not listed in the switch keep the Heal default. For physical attacks other than
	/// MagicalGun, the three factors are sorted by power and the last one wins. OrderBy is stable,
	/// so ties go to the later of Cut, Penetration and Shock. Example: cut 50, penetration 50,
	/// shock 10 sorts to shock, cut, penetration, which gives Penetration.
	/// </summary>
	private AbilityType GetAbilityType(CommonAbilityData data)
	{
		AbilityType type = AbilityType.Heal;

		switch (data.category_id)
		{
			case AbilityCategory.Heal:
				type = AbilityType.Heal;
				break;
			case AbilityCategory.Buff :
			case AbilityCategory.Debuff:
				type = AbilityType.Tactics;
				break;
			case AbilityCategory.MagicAttack :
				type = MagicAttackAbilityType[(int)data.element_type];				
				break;
			case AbilityCategory.PhysicalAttack:				
				if(data.weapon_category == WeaponCategory.MagicalGun)
				{
					type = AbilityType.Shoot;
				}
				else
				{
					PysicalAttackFactor[] tmp = new PysicalAttackFactor[3]; 
					for(int i = 0; i < 3; i++)
					{
						tmp[i] = new PysicalAttackFactor();
						tmp[i].id = (PysicalAttackFactor.Factor)i;
					}
					tmp[0].power = data.cut;
					tmp[1].power = data.penetration;
					tmp[2].power = data.shock;
					var orderedFactor = tmp.OrderBy(factor => factor.power);
					tmp = orderedFactor.ToArray<Ability.PysicalAttackFactor>();
					PysicalAttackFactor.Factor max = tmp[2].id;
					type = PhysicalAttackAbilityType[(int)max];	
				}			
				break;
		}
		return type;
	}

	/// <summary>
	/// The index always fits for types assigned by GetAbilityType, because they all fall between 0
	/// and 12.
	/// </summary>
	internal Color GetAbilityColor()
	{
		return AbilityColor[(int)abilityType];
	}

	// アビリティの状態 (発動していない = nowDead) とカテゴリ
	internal static class Status
	{
		internal const AbilityController.AbilityStatus nowDead = AbilityController.AbilityStatus.Idle;
	}
	/// <summary>
	/// Mirrors the Buff value of AbilityCategory so it can be compared with the same numbers.
	/// </summary>
	internal enum Category
	{
		Buff = (int)AbilityCategory.Buff,
	}
}
