/*
 * Builds battle-formula parameter sets for an ability from master data. BattleParameterAbility
 * starts from the AbilityData values. If GetReinforcementData returns ReinforceAbilityData for the
 * level, it scales them by its factors; if it returns SummonedNpcData, it only adds that data's
 * style cost. It then clamps every field into fixed ranges. BattleParameterAbilityBond handles
 * abilities whose reinforcement data is SummonedNpcData: it copies the summoned NPC's stats,
 * clamps them and gathers the abilities listed in the NPC's ability chains. Callers go through the
 * static Create overloads, which return null when the inputs do not fit; CreateCost computes only
 * the clamped cost without building an object.
 */
using System.Collections.Generic;

/// <summary>
/// バトル用計算式パラメタ(アビリティ強化素材相当)
/// </summary>
class BattleParameterAbility
{
	//スタイル強化
	internal int cost;								//消費力

	//アビリティ範囲・発動条件
	internal float influence_radius;				//アビリティ効果範囲
	internal float prepare_time;						//詠唱時間
	internal float cooltime;						//再使用必要時間
	//攻撃力
	internal int attack;							//物理攻撃
	internal int shock;								//衝撃攻撃
	internal int penetration;						//貫通攻撃
	internal int cut;								//斬撃攻撃
	//攻撃精度
	internal int accuracy;							//命中
	internal float attack_min_distance;				//攻撃最小射程
	internal float attack_max_distance;				//攻撃最大射程
	internal float critical_rate;					//クリティカル率
	//魔法力
	internal int magic_attack;						//魔法攻撃
	internal int fire;								//炎魔攻撃
	internal int ice;								//氷魔攻撃
	internal int thunder;							//雷魔攻撃
	internal int wind;								//風魔攻撃
	internal int light;								//光魔攻撃
	internal int dark;								//闇魔攻撃
	//アビリティ効果
	internal float projectile_speed;					//移動速度(投射物発射速度)
	internal int intensity;							//ステータス増減
	internal float time;								//増減時間
	internal int incidence;							//お宝発生確率
	internal int variable_1;	//可変予備１
	internal int variable_2;	//可変予備２
	internal int variable_3;	//可変予備３

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal BattleParameterAbility(AbilityData abilityData, ReinforceAbilityData reinforceAbilityData, SummonedNpcData summonedNpcData)
	{
		// Every field is first copied from abilityData, so the reinforcement step below always
		// works on base values; abilityData must not be null, which the Create overloads check
		// before calling.
		cost = abilityData.cost;

		influence_radius = abilityData.influence_radius;
		prepare_time = abilityData.prepare_time;
		cooltime = abilityData.cooltime;

		attack = (int)abilityData.attack;
		shock = abilityData.shock;
		penetration = abilityData.penetration;
		cut = abilityData.cut;

		accuracy = abilityData.accuracy;
		attack_min_distance = abilityData.attack_min_distance;
		attack_max_distance = abilityData.attack_max_distance;
		critical_rate = abilityData.critical_rate;

		magic_attack = (int)abilityData.magic_attack;
		fire = abilityData.fire;
		ice = abilityData.ice;
		thunder = abilityData.thunder;
		wind = abilityData.wind;
		light = abilityData.light;
		dark = abilityData.dark;

		projectile_speed = abilityData.projectile_speed;
		intensity = abilityData.intensity;
		time = abilityData.time;
		incidence = abilityData.incidence;
		variable_1 = abilityData.variable_1;
		variable_2 = abilityData.variable_2;
		variable_3 = abilityData.variable_3;
		//アビリティ強化を反映
		if (reinforceAbilityData != null)
		{	//アビリティ強化データなら
			// Reinforcement adds to cost and multiplies everything else. Int fields are multiplied
			// as float and converted back through MenuUtility.CeilToInt, while float fields keep
			// the raw product. Only attack_max_distance takes attack_distance_factor;
			// attack_min_distance and projectile_speed keep their base values.
			cost += reinforceAbilityData.style_cost;

			influence_radius *= reinforceAbilityData.influence_radius_factor;
			prepare_time *= reinforceAbilityData.prepare_time_factor;
			cooltime *= reinforceAbilityData.cooltime_factor;

			// For example, an attack of 800 with an attack_factor of 1.5 gives 1200 here, which
			// the Clamp below cuts to 999.
			attack = MenuUtility.CeilToInt(attack * reinforceAbilityData.attack_factor);
			shock = MenuUtility.CeilToInt(shock * reinforceAbilityData.shock_factor);
			penetration = MenuUtility.CeilToInt(penetration * reinforceAbilityData.penetration_factor);
			cut = MenuUtility.CeilToInt(cut * reinforceAbilityData.cut_factor);

			accuracy = MenuUtility.CeilToInt(accuracy * reinforceAbilityData.accuracy_factor);
			attack_max_distance *= reinforceAbilityData.attack_distance_factor;
			critical_rate *= reinforceAbilityData.critical_rate_factor;

			magic_attack = MenuUtility.CeilToInt(magic_attack * reinforceAbilityData.magic_attack_factor);
			fire = MenuUtility.CeilToInt(fire * reinforceAbilityData.fire_factor);
			ice = MenuUtility.CeilToInt(ice * reinforceAbilityData.ice_factor);
			thunder = MenuUtility.CeilToInt(thunder * reinforceAbilityData.thunder_factor);
			wind = MenuUtility.CeilToInt(wind * reinforceAbilityData.wind_factor);
			light = MenuUtility.CeilToInt(light * reinforceAbilityData.light_factor);
			dark = MenuUtility.CeilToInt(dark * reinforceAbilityData.dark_factor);

			intensity = MenuUtility.CeilToInt(intensity * reinforceAbilityData.intensity_factor);
			time *= reinforceAbilityData.time_factor;
			incidence = MenuUtility.CeilToInt(incidence * reinforceAbilityData.incidence_factor);
			variable_1 = MenuUtility.CeilToInt(variable_1 * reinforceAbilityData.variable_1_factor);
			variable_2 = MenuUtility.CeilToInt(variable_2 * reinforceAbilityData.variable_2_factor);
			variable_3 = MenuUtility.CeilToInt(variable_3 * reinforceAbilityData.variable_3_factor);

		}
		else if (summonedNpcData != null)
		{	//アビリティ召喚獣データなら
			// Summoned-NPC data changes only the cost, and every other field stays at its
			// AbilityData value. When reinforceAbilityData is set, this branch is skipped even if
			// summonedNpcData is also passed.
			cost += summonedNpcData.style_cost;
		}
		//--------------------------------------
		//過度に高いステータスを制御
		//--------------------------------------
		//コストは-999～999に収める
		Clamp(ref cost);

		// Clamping runs after reinforcement, so scaled values are bounded too: floats to
		// -999.9..999.9 and ints to -999..999.
		Clamp(ref influence_radius);
		Clamp(ref prepare_time);
		Clamp(ref cooltime);
		
		Clamp(ref attack);
		Clamp(ref shock);
		Clamp(ref penetration);
		Clamp(ref cut);

		Clamp(ref accuracy);
		Clamp(ref attack_min_distance);
		Clamp(ref attack_max_distance);
		Clamp(ref critical_rate);

		Clamp(ref magic_attack);
		Clamp(ref fire);
		Clamp(ref ice);
		Clamp(ref thunder);
		Clamp(ref wind);
		Clamp(ref light);
		Clamp(ref dark);

		Clamp(ref projectile_speed);
		// Only intensity uses the wider -9999..9999 range, so an intensity of 5000 survives while
		// an attack of 5000 would become 999.
		ClampIntensity(ref intensity);
		Clamp(ref time);
		Clamp(ref incidence);
	
		Clamp(ref variable_1);
		Clamp(ref variable_2);
		Clamp(ref variable_3);
	}
	
	//パラメーターの最小値、最大値。
	internal static readonly int IntParamMin = -999;
	internal static readonly int IntParamMax = 999;
	internal static readonly int IntParamHpMin = -9999;
	internal static readonly int IntParamHpMax = 9999;
	/// <summary>
	/// These bounds are read only by ClampIntensity.
	/// </summary>
	internal static readonly int IntParamIntensityMin = -9999;
	internal static readonly int IntParamIntensityMax = 9999;
	internal static readonly float FloatParamMin = -999.9f;
	internal static readonly float FloatParamMax = 999.9f;
	
	//--------------------------------------
	//アビリティのパラメータを取得
	//--------------------------------------
	internal static BattleParameterAbility Create(OwnedAbilityData ownedAbility)
	{
		// A null owned ability yields null; otherwise the ability's master data and its current
		// level go to the overload below, which decides whether an object can be built.
		if( ownedAbility != null )
		{
			AbilityData abilityData = ownedAbility.itemData.abilityData;
			int abilityLevel = ownedAbility.level;

			return Create(abilityData, abilityLevel);
		}
		return null;
	}
	
	internal static BattleParameterAbility Create(AbilityData abilityData, int level)
	{
		if (abilityData == null)
		{	//引数チェック
			return null;
		}
		//アビリティ強化情報を取得
		DatabaseData reinforceData = abilityData.GetReinforcementData(level);
		//アビリティ強化情報
		ReinforceAbilityData reinforceAbilityData = reinforceData as ReinforceAbilityData;
		//召喚獣情報
		SummonedNpcData summonedNpcData = reinforceData as SummonedNpcData;
		// The level's reinforcement data is tested against both types with 'as'. Anything else,
		// including null, is logged with the reinforcement group id and level and produces no
		// object.
		if (reinforceAbilityData == null && summonedNpcData == null)
		{	//強化情報はアビリティ強化データか召喚獣データでなければならない。
			NGUIDebug.LogError("BattleParameterAbility.Create() reinforceAbilityData = null and summonedNpcData = null. reinforcement_group_id =" + abilityData.reinforcement_group_id + "abilitylevel = " + level);
			return null;
		}
		return new BattleParameterAbility(abilityData, reinforceAbilityData, summonedNpcData);
	}

	/// <summary>
	/// アビリティ用力計算
	/// </summary>
	/// <param name="abilityData">アビリティデータ</param>
	/// <param name="level">強化レベル</param>
	/// <returns>消費力</returns>
	internal static int CreateCost(AbilityData abilityData, int level)
	{
		// Repeats the constructor's cost rule without building the object: base cost plus the
		// style cost of whichever reinforcement type is found, clamped to -999..999. Unlike
		// Create, missing or other reinforcement data is not an error here, and the base cost is
		// used alone; a null abilityData returns 0. For example, a cost of 990 with a style_cost
		// of 20 gives 1010, returned as 999.
		if (abilityData != null)
		{
			DatabaseData reinforceData = abilityData.GetReinforcementData(level);
			ReinforceAbilityData reinforceAbilityData = reinforceData as ReinforceAbilityData;
			SummonedNpcData summonedNpcData = reinforceData as SummonedNpcData;

			int pow = abilityData.cost;
			if (reinforceAbilityData != null)
			{	//強化情報がアビリティ強化情報ならば
				pow += reinforceAbilityData.style_cost;
			}
			else if (summonedNpcData != null)
			{	//強化情報が召喚獣情報ならば
				pow += summonedNpcData.style_cost;
			}
			//値を丸める
			if (pow < IntParamMin)
			{
				pow = IntParamMin;
			}
			if (pow > IntParamMax)
			{
				pow = IntParamMax;
			}
			return pow;
		}
		return 0;
	}

	/// <summary>
	/// float型を規定範囲内に丸める
	/// </summary>
	/// <param name="value">丸めるfloat型変数</param>
	private void Clamp(ref float value)
	{
		//パラメーターを丸める
		if (value < FloatParamMin)
		{
			// A value of -1200.5 becomes -999.9 and 1500.0 becomes 999.9; values already in range,
			// including the bounds themselves, are left untouched.
			value = FloatParamMin;
		}
		if (value > FloatParamMax)
		{
			value = FloatParamMax;
		}
	}

	/// <summary>
	/// int型を規定範囲内に丸める
	/// </summary>
	/// <param name="value">丸めるint型変数</param>
	private void Clamp(ref int value)
	{
		//パラメーターを丸める
		if (value < IntParamMin)
		{
			// An int of -1200 becomes -999; because the checks are strict, 999 and -999 pass
			// unchanged.
			value = IntParamMin;
		}
		if (value > IntParamMax)
		{
			value = IntParamMax;
		}
	}

	/// <summary>
	/// 増減値を規定範囲内に丸める
	/// </summary>
	/// <param name="value">丸めるint型変数</param>
	private void ClampIntensity(ref int value)
	{
		//パラメーターを丸める
		if (value < IntParamIntensityMin)
		{
			// Same as Clamp(ref int) but with the ±9999 intensity bounds, so -12000 becomes -9999
			// while -5000 is kept.
			value = IntParamIntensityMin;
		}
		if (value > IntParamIntensityMax)
		{
			value = IntParamIntensityMax;
		}
	}
}

/// <summary>
/// バトル用計算式パラメタ(アビリティ絆版)
/// </summary>
class BattleParameterAbilityBond
{
	//スタイル強化
	internal int cost;								//消費力
	/// <summary>
	/// Taken from the ability's own data, not from the summoned NPC.
	/// </summary>
	internal float cooltime;						//再使用必要時間

	//パラメータ
    internal int hp;								//体力
    internal int attack;							//物理攻撃
    internal int shock;								//衝撃攻撃
    internal int penetration;						//貫通攻撃
    internal int cut;								//斬撃攻撃
    internal int accuracy;							//命中
    internal float attack_delay;						//攻撃ディレイ
    internal float critical_rate;					//クリティカル
 	internal float crit_bonus_rate;					//クリティカルボーナス
   	internal int magic_attack;						//魔法攻撃
    internal int fire;								//炎魔攻撃
    internal int ice;								//氷魔攻撃
    internal int thunder;							//雷魔攻撃
    internal int wind;								//風魔攻撃
    internal int light;								//光魔攻撃
    internal int dark;								//闇魔攻撃
    internal int defense;							//物理防御
    internal int dodge;								//回避
    internal int shock_resistance;					//衝撃防御
    internal int penetration_resistance;				//貫通防御
    internal int cut_resistance;					//斬撃防御
    internal int magic_defense;						//魔法防御
    internal int fire_resistance;					//炎魔防御
    internal int ice_resistance;					//氷魔防御
    internal int thunder_resistance;				//雷魔防御
    internal int wind_resistance;					//風魔防御
    internal int light_resistance;					//光魔防御
    internal int dark_resistance;					//闇魔防御
    internal int strength;							//筋力
    internal int dexterity;							//器用
    internal int agility;							//素早さ
    internal int vitality;							//生命
    internal int intelligence;						//知力
    internal int mind;								//精神(見切り)

    internal List<AbilityData> listOwnAbility = new List<AbilityData>();	//保有アビリティのリスト

    /// <summary>
	/// コンストラクタ
	/// </summary>
	internal BattleParameterAbilityBond(AbilityData abilityData, SummonedNpcData summonedNpcData)
	{
		// Cost is the ability's base cost plus the summoned NPC's style cost, and cooltime comes
		// from the ability. All combat stats below are copied from the NPC data without scaling.
		// Both arguments must be non-null; Create ensures this before calling.
		cost = abilityData.cost + summonedNpcData.style_cost;
		cooltime = abilityData.cooltime;

		hp = summonedNpcData.hp;
		attack = summonedNpcData.attack;
		shock = summonedNpcData.shock;
		penetration = summonedNpcData.penetration;
		cut = summonedNpcData.cut;
		accuracy = summonedNpcData.accuracy;
		attack_delay = summonedNpcData.attack_delay;
		critical_rate = summonedNpcData.critical_rate;
		crit_bonus_rate = summonedNpcData.crit_bonus_rate;
		magic_attack = summonedNpcData.magic_attack;
		fire = summonedNpcData.fire;
		ice = summonedNpcData.ice;
		thunder = summonedNpcData.thunder;
		wind = summonedNpcData.wind;
		light = summonedNpcData.light;
		dark = summonedNpcData.dark;
		defense = summonedNpcData.defense;
		dodge = summonedNpcData.dodge;
		shock_resistance = summonedNpcData.shock_resistance;
		penetration_resistance = summonedNpcData.penetration_resistance;
		cut_resistance = summonedNpcData.cut_resistance;
		magic_defense = summonedNpcData.magic_defense;
		fire_resistance = summonedNpcData.fire_resistance;
		ice_resistance = summonedNpcData.ice_resistance;
		thunder_resistance = summonedNpcData.thunder_resistance;
		wind_resistance = summonedNpcData.wind_resistance;
		light_resistance = summonedNpcData.light_resistance;
		dark_resistance = summonedNpcData.dark_resistance;
		strength = summonedNpcData.strength;
		dexterity = summonedNpcData.dexterity;
		agility = summonedNpcData.agility;
		vitality = summonedNpcData.vitality;
		intelligence = summonedNpcData.intelligence;
		mind = summonedNpcData.mind;

		//--------------------------------------
		//過度に高いステータスを制御
		//--------------------------------------
		Clamp(ref cost);
		// Only hp gets the ±9999 range; every other int uses ±999 and floats use ±999.9. So an hp
		// of 12000 ends at 9999, and an attack of 1500 ends at 999.
		ClampHp(ref hp);
		Clamp(ref attack);
		Clamp(ref shock);
		Clamp(ref penetration);
		Clamp(ref cut);
		Clamp(ref accuracy);
		Clamp(ref attack_delay);
		Clamp(ref critical_rate);
		Clamp(ref crit_bonus_rate);
		Clamp(ref magic_attack);
		Clamp(ref fire);
		Clamp(ref ice);
		Clamp(ref thunder);
		Clamp(ref wind);
		Clamp(ref light);
		Clamp(ref dark);
		Clamp(ref defense);
		Clamp(ref dodge);
		Clamp(ref shock_resistance);
		Clamp(ref penetration_resistance);
		Clamp(ref cut_resistance);
		Clamp(ref magic_defense);
		Clamp(ref fire_resistance);
		Clamp(ref ice_resistance);
		Clamp(ref thunder_resistance);
		Clamp(ref wind_resistance);
		Clamp(ref light_resistance);
		Clamp(ref dark_resistance);
		Clamp(ref strength);
		Clamp(ref dexterity);
		Clamp(ref agility);
		Clamp(ref vitality);
		Clamp(ref intelligence);
		Clamp(ref mind);

		//召喚獣の保持アビリティを取得
		listOwnAbility = new List<AbilityData>();

        // Any of the four chain slots may be empty (GlobalDefinition.INVALID_ID) and is skipped.
        // Every other id is looked up in NpcAbilityChainDatabase and is expected to resolve, since
        // the result is dereferenced without a check.
        int[] listChainId = new int[] {
            summonedNpcData.ability_chain_1_id,
            summonedNpcData.ability_chain_2_id,
            summonedNpcData.ability_chain_3_id,
            summonedNpcData.ability_chain_4_id,
        };
        foreach (int chainId in listChainId)
        {
			//空のIDは飛ばす
            if (chainId == GlobalDefinition.INVALID_ID)
            {
                continue;
            }
            NpcAbilityChainData npcAbilityChainData = Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get(chainId);

			//アビリティ情報から、自分自身が重複して保持しているアビリティは取り除く
            int[,] abilityLevelDatas = new int[5, 2] {
                { npcAbilityChainData.ability_1_id, npcAbilityChainData.ability_1_level },
                { npcAbilityChainData.ability_2_id, npcAbilityChainData.ability_2_level },
                { npcAbilityChainData.ability_3_id, npcAbilityChainData.ability_3_level },
                { npcAbilityChainData.ability_4_id, npcAbilityChainData.ability_4_level },
                { npcAbilityChainData.ability_5_id, npcAbilityChainData.ability_5_level },
            };
            // Walks the five id/level rows of the chain by index; GetLength(0) is the row count,
            // 5, and empty ability ids are skipped like empty chain ids.
            for (int destAbilityLevelData = 0; destAbilityLevelData < abilityLevelDatas.GetLength(0); destAbilityLevelData++)
            {
                int abilityId = abilityLevelDatas[destAbilityLevelData, 0];
                if (abilityId == GlobalDefinition.INVALID_ID)
                {
                    continue;
                }
                AbilityData abilityData2 = Database<AbilityDatabase, AbilityData>.Get(abilityId);
                // The same ability can appear in several chains or slots. The Contains check keeps
                // the first occurrence only, so the list holds each AbilityData once, in the order
                // first met from chain 1 to chain 4.
                if (!listOwnAbility.Contains(abilityData2))
                {
                    listOwnAbility.Add(abilityData2);
                }
            }
        }
	}

	//パラメーターの最小値、最大値。
	internal static readonly int IntParamMin = -999;
	internal static readonly int IntParamMax = 999;
	internal static readonly int IntParamHpMin = -9999;
	internal static readonly int IntParamHpMax = 9999;
	internal static readonly float FloatParamMin = -999.9f;
	internal static readonly float FloatParamMax = 999.9f;
	
	//--------------------------------------
	//アビリティのパラメータを取得
	//--------------------------------------
	internal static BattleParameterAbilityBond Create(OwnedAbilityData ownedAbility)
	{
		// Same entry point as BattleParameterAbility.Create(OwnedAbilityData): null gives null;
		// otherwise it delegates with the master data and the owned level.
		if( ownedAbility != null )
		{
			AbilityData abilityData = ownedAbility.itemData.abilityData;
			int abilityLevel = ownedAbility.level;

			return Create(abilityData, abilityLevel);
		}
		return null;
	}
	
	internal static BattleParameterAbilityBond Create(AbilityData abilityData, int level)
	{
		if (abilityData == null)
		{	//引数チェック
			return null;
		}
		//アビリティ強化情報を取得
		DatabaseData reinforceData = abilityData.GetReinforcementData(level);
		//召喚獣情報
		SummonedNpcData summonedNpcData = reinforceData as SummonedNpcData;
		// Unlike BattleParameterAbility.Create, this case is not logged: a ReinforceAbilityData or
		// null result simply yields null.
		if (summonedNpcData == null)
		{	//召喚獣情報が「絆」アビリティじゃなかったら、計算できない
			return null;
		}
		return new BattleParameterAbilityBond(abilityData, summonedNpcData);
	}

	/// <summary>
	/// float型を規定範囲内に丸める
	/// </summary>
	/// <param name="value">丸めるfloat型変数</param>
	private void Clamp(ref float value)
	{
		//パラメーターを丸める
		if (value < FloatParamMin)
		{
			// -1200.5 becomes -999.9 and 1500.0 becomes 999.9; in-range values pass unchanged.
			value = FloatParamMin;
		}
		if (value > FloatParamMax)
		{
			value = FloatParamMax;
		}
	}

	/// <summary>
	/// int型を規定範囲内に丸める
	/// </summary>
	/// <param name="value">丸めるint型変数</param>
    private void Clamp(ref int value)
	{
		//パラメーターを丸める
		if (value < IntParamMin)
		{
			// -1200 becomes -999 and 1200 becomes 999; the bounds themselves pass because the
			// checks are strict.
			value = IntParamMin;
		}
		if (value > IntParamMax)
		{
			value = IntParamMax;
		}
	}

	//Hp専用。
	//フラットなステータスは-9999～9999
	//超えていたら、指定値に丸める
	private void ClampHp(ref int value)
	{
		//パラメーターを丸める
		if (value < IntParamHpMin)
		{
			// An hp of -10000 becomes -9999 and 12000 becomes 9999, while 9999 itself is kept.
			value = IntParamHpMin;
		}
		if (value > IntParamHpMax)
		{
			value = IntParamHpMax;
		}
	}

}
