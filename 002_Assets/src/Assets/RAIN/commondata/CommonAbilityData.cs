/*
 * Each ability definition record goes through three stages here. After loading, AfterSetup runs
 * the item checks from CommonItemData. It then enforces the rules for friendly and enemy
 * abilities, reinforcement group and cost, and damage elements, and derives the level range from
 * the reinforcement tables. ProcessAfterAllDatabasesCreated looks up every effect key in the
 * prefab database once all tables exist. GetReinforcementData sends a level lookup to
 * ReinforceAbilityDatabase or SummonedNpcDatabase, depending on the category. Serialize and
 * Deserialize write and read this class's fields as one fixed binary sequence after the
 * CommonItemData fields, so the two must list the same fields in the same order.
 */
using System;

using System.IO;

[Serializable]
abstract internal class CommonAbilityData : CommonItemData // コンソールツールから読み書きされる場合があるので非Sealedフィールドを置かない
{
    // ItemData
    internal int					cost;
    internal AbilityElement			element_type;
    internal AbilityCategory		category_id;
    internal WeaponCategory			weapon_category;
    internal int					init_level;
    internal int					max_level;
    internal int					reinforcement_group_id;
    internal int					reinforcement_cost;
    internal AbilityTarget			target;
    internal float					influence_radius;
    internal float					prepare_time;
    internal float					cooltime;
    internal float					attack;
    internal int					shock;				// 衝撃
    internal int					penetration;		// 貫通
    internal int					cut;				// 切断
    internal int					accuracy;			// 攻撃命中率
    internal float					attack_min_distance;	// 攻撃最小射程距離
    internal float					attack_max_distance;	// 攻撃最大射程距離
    internal float					critical_rate;
    internal float					magic_attack;	// 魔法攻撃
    internal int					fire;			// 炎
    internal int					ice;			// 氷結
    internal int					thunder;		// 雷
    internal int					wind;			// 風
    internal int					light;			// 光
    internal int					dark;			// 闇
    internal Bool					is_moving;				// 移動するか？
    internal AbilityMovingTarget	moving_target_id;		// 移動するならターゲットは
    internal float					moving_speed;			// 移動スピード
    internal Bool					next_move;				// NextMoveアビリティを使う
    internal float					next_move_direction;	// NextMoveアビリティの移動向き
    internal float					next_move_distance;		// NextMoveアビリティの移動距離
    internal float					projectile_speed;		// 投射物のスピード
    internal int					intensity;				// 効果の強さ"%"（Fixedなら実数）
    internal int					time;					// 効果時間
    internal int					incidence;				// 付与確率（物理は身体補正、魔法は精神補正を受ける） "%"
    internal int					variable_1;				// 可変パラメータ
    internal int					variable_2;				// 可変パラメータ
    internal int					variable_3;				// 可変パラメータ
    internal string					effect_key1;			// エフェクトキー
    internal string					effect_key2;			// エフェクトキー
    internal string					effect_key3;			// エフェクトキー
    internal string					effect_key4;			// エフェクトキー
    internal string					effect_key5;			// エフェクトキー
    internal string					effect_key6;			// エフェクトキー
    internal string					effect_key7;			// エフェクトキー
    internal string					effect_key8;			// エフェクトキー
    internal string					effect_key9;			// エフェクトキー
    internal string					effect_key10;			// エフェクトキー
    internal int					damage_reaction_power;	// ダメージの反動の強さ
    internal Bool					silence_enable;			// 沈黙状態化でも使えるか

    /// <summary>
    /// Must equal the number of effect_keyN fields and the cases in GetEffectKey.
    /// ProcessAfterAllDatabasesCreated loops over indexes 0 to EFFECT_KEY_NUM - 1 and does not
    /// check that count any other way.
    /// </summary>
    internal static int EFFECT_KEY_NUM = 10;
    /// <summary>
    /// Setting ItemCategory.Ability here means CommonItemData.AfterSetup passes false to
    /// CheckParam, so abilities get the sell-price check that consumables skip.
    /// </summary>
    internal override void ConstructorCommon()
    {
	    base.ConstructorCommon();
        setItemCategory(ItemCategory.Ability);
    }

    /// <summary>
    /// Runs the base item checks first, then throws on any rule break, and only then overwrites
    /// init_level and max_level. A record that fails validation is therefore never given derived
    /// levels.
    /// </summary>
    public override void AfterSetup()
    {
        base.AfterSetup();
        // アビリティだけ追加の強化パラメータ計算処理を行う

        if (GetType() == typeof(AbilityData) &&
            reinforcement_group_id == GlobalDefinition.INVALID_VALUE)
        {
            throw new Exception("味方アビリティには強化グループの指定は必須です. id=" + id + " name=[" + name + "]");
        }

        if (GetType() == typeof(EnemyAbilityData) &&
            reinforcement_group_id != GlobalDefinition.INVALID_VALUE)
        {
            throw new Exception("敵アビリティには強化グループの指定はできません. reinforcement_group_id=" + reinforcement_group_id + " id=" + id + " name=[" + name + "]");
        }

        // Group and cost go together: with no group the cost must be exactly 0, and with a group
        // it must be at least 1. A cost of 0 with a valid group throws, and so does any negative
        // cost.
        if (reinforcement_group_id == GlobalDefinition.INVALID_VALUE)
        {
            if (reinforcement_cost != 0)
            {
                throw new Exception("アビリティ強化グループの指定がないなら強化コストの指定はできません. reinforcement_cost=" + reinforcement_cost + " id=" + id + " name=[" + name + "]");
            }
        }
        else
        {
            if (reinforcement_cost <= 0)
            {
                throw new Exception("アビリティ強化グループの指定があるなら強化コストの指定は必須です. reinforcement_group_id=" + reinforcement_group_id + " reinforcement_cost=" + reinforcement_cost + " id=" + id + " name=[" + name + "]");
            }
        }

        // Cut, Penetration and Shock elements are accepted only on Debuff abilities. For example,
        // a PhysicalAttack with element Cut throws.
        if (element_type == AbilityElement.Cut ||
            element_type == AbilityElement.Penetration ||
            element_type == AbilityElement.Shock)
        {
            if (category_id != AbilityCategory.Debuff)
            {
                throw new Exception("切断、貫通、衝撃の属性定義はデバフしか使用できません. element_type=" + element_type + " category_id=" + category_id + " id=" + id + " name=[" + name + "]"); 
            }
        }

        // The loaded init_level and max_level are always replaced. With no group both become 0.
        // With a group, init_level becomes 1 and max_level comes from the summon table for
        // SummonNpc, or from the reinforcement table for any other category. SummonMars also takes
        // the reinforcement-table branch here, although GetReinforcementData sends it to
        // SummonedNpcDatabase.
        if (reinforcement_group_id == GlobalDefinition.INVALID_VALUE)
        {
            this.init_level = 0;
            this.max_level = 0;
        }
        else
        {
            this.init_level = 1;
            if (category_id == AbilityCategory.SummonNpc)
            {
                this.max_level = SummonedNpcDatabase.GetMaxLevel(reinforcement_group_id, 0);
            }
            else
            {
                this.max_level = ReinforceAbilityDatabase.GetMaxLevel(reinforcement_group_id, 0);
            }
        }
	}

    /// <summary>
    /// Runs after every database exists, because it queries AbilityEffectPrefabDatabase, which may
    /// not be loaded yet during AfterSetup.
    /// </summary>
    internal override void ProcessAfterAllDatabasesCreated()
    {
        base.ProcessAfterAllDatabasesCreated();
        // Null keys are skipped. The Get result is discarded, so the loop serves only as an
        // existence check for each referenced prefab.
        for (int i = 0; i < EFFECT_KEY_NUM; i++)
        {
            string effect_key = GetEffectKey(i);
            if (effect_key != null)
            {
                // プレハブの生存確認
                Database<AbilityEffectPrefabDatabase, AbilityEffectPrefabData>.Get(effect_key);
            }
        }
    }

    /// <summary>
    /// レベルに合った強化データを返します.
    /// </summary>
    internal DatabaseData GetReinforcementData(int level)
    {
		DatabaseData data = null;
		// Picks the lookup table by category. The eight attack, support and material categories
		// use ReinforceAbilityDatabase, and the two summon categories use SummonedNpcDatabase,
		// both keyed by the group and the requested level.
		switch (category_id) {
		case AbilityCategory.MagicAttack:
		case AbilityCategory.PhysicalAttack:
		case AbilityCategory.Debuff:
		case AbilityCategory.Heal:
		case AbilityCategory.Buff:
		case AbilityCategory.Auto:
		case AbilityCategory.Collaboration:
		case AbilityCategory.AbilityMaterial:
			data = ReinforceAbilityDatabase.Get( reinforcement_group_id, level );
			// A missing row is reported through FatalError.push. If that call returns, data is
			// still null and null is returned. EquipAttachAutoAbilityData relies on that null to
			// reject bad levels.
			if( data == null ) {
				FatalError.push( ErrorCode.Database_Search, null, "nothing ReinforceAbilityData  " + GetType().Name + "-id=" + this.id + " category_id=[" + this.category_id + "] reinforcement_group_id=[" + this.reinforcement_group_id + "] level=[" + level + "]" );
			}
			break;
			
        case AbilityCategory.SummonMars:
        case AbilityCategory.SummonNpc:
            data = SummonedNpcDatabase.Get(reinforcement_group_id, level);
            if (data == null) {
				FatalError.push( ErrorCode.Database_Search, null, "nothing SummonedNpcData  " + GetType().Name + "-id=" + this.id + " category_id=[" + this.category_id + "] reinforcement_group_id=[" + this.reinforcement_group_id + "] level=[" + level + "]" );
            }
            break;
		// Any category not listed above throws at once instead of returning null.
		default:
			throw new Exception( "wrong category=" + category_id );
		}
		return data;
	}

    /// <summary>
    /// Maps a zero-based index to the numbered field: index 0 gives effect_key1 and index 9 gives
    /// effect_key10.
    /// </summary>
    internal string GetEffectKey(int index)
    {
        switch (index)
        {
            case 0: return effect_key1;
            case 1: return effect_key2;
            case 2: return effect_key3;
            case 3: return effect_key4;
            case 4: return effect_key5;
            case 5: return effect_key6;
            case 6: return effect_key7;
            case 7: return effect_key8;
            case 8: return effect_key9;
            case 9: return effect_key10;
        }
        // Indexes outside 0 to 9 return string.Empty, not null, so a caller that checks only for
        // null treats them as present.
        return string.Empty;
    }

    /// <summary>
    /// Walks the inheritance chain through base.Serialize. When baseClassType names an ancestor,
    /// fields are written only up to and including that class, and each subclass below it returns
    /// early. When isDeclaredOnly is true the base call is skipped, and only the fields declared
    /// here are written.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
    {
        // If the caller asked for this class as the stopping point, the local copy is cleared so
        // this level writes its own fields. The ancestors received the original non-null value and
        // skipped theirs.
        checkBaseClassType(ref baseClassType);
        if(!isDeclaredOnly) {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }
        if (baseClassType != null) {
            return;
        }
        // This write order is the file format. Deserialize must read the same types in the same
        // sequence, or every later field is misread.
        writer.Write((int)cost);
        // Enum and Bool values are stored as Int32 through Convert.ChangeType and cast back from
        // ReadInt32 on load.
        writer.Write((int)Convert.ChangeType( element_type, typeof(int) ));
        writer.Write((int)Convert.ChangeType( category_id, typeof(int) ));
        writer.Write((int)Convert.ChangeType( weapon_category, typeof(int) ));
        writer.Write((int)init_level);
        writer.Write((int)max_level);
        writer.Write((int)reinforcement_group_id);
        writer.Write((int)reinforcement_cost);
        writer.Write((int)Convert.ChangeType( target, typeof(int) ));
        writer.Write((float)influence_radius);
        writer.Write((float)prepare_time);
        writer.Write((float)cooltime);
        writer.Write((float)attack);
        writer.Write((int)shock);
        writer.Write((int)penetration);
        writer.Write((int)cut);
        writer.Write((int)accuracy);
        writer.Write((float)attack_min_distance);
        writer.Write((float)attack_max_distance);
        writer.Write((float)critical_rate);
        writer.Write((float)magic_attack);
        writer.Write((int)fire);
        writer.Write((int)ice);
        writer.Write((int)thunder);
        writer.Write((int)wind);
        writer.Write((int)light);
        writer.Write((int)dark);
        writer.Write((int)Convert.ChangeType( is_moving, typeof(int) ));
        writer.Write((int)Convert.ChangeType( moving_target_id, typeof(int) ));
        writer.Write((float)moving_speed);
        writer.Write((int)Convert.ChangeType( next_move, typeof(int) ));
        writer.Write((float)next_move_direction);
        writer.Write((float)next_move_distance);
        writer.Write((float)projectile_speed);
        writer.Write((int)intensity);
        writer.Write((int)time);
        writer.Write((int)incidence);
        writer.Write((int)variable_1);
        writer.Write((int)variable_2);
        writer.Write((int)variable_3);
        // Uses the base-class helper that also handles null, so an effect key that is null before
        // saving can be told apart after loading.
        writeStringWithNull(writer, effect_key1);
        writeStringWithNull(writer, effect_key2);
        writeStringWithNull(writer, effect_key3);
        writeStringWithNull(writer, effect_key4);
        writeStringWithNull(writer, effect_key5);
        writeStringWithNull(writer, effect_key6);
        writeStringWithNull(writer, effect_key7);
        writeStringWithNull(writer, effect_key8);
        writeStringWithNull(writer, effect_key9);
        writeStringWithNull(writer, effect_key10);
        writer.Write((int)damage_reaction_power);
        writer.Write((int)Convert.ChangeType( silence_enable, typeof(int) ));
    }

    /// <summary>
    /// Matches the exact type only. A request naming CommonAbilityData stops the chain here, while
    /// a request naming a subclass leaves the value set and makes this level skip its fields.
    /// </summary>
    private static void checkBaseClassType(ref System.Type baseClassType)
    {
        if(baseClassType != null && typeof(CommonAbilityData) == baseClassType) {
            baseClassType = null;
        }
    }

    /// <summary>
    /// Mirrors Serialize step by step. It uses the same chain rule for baseClassType and
    /// isDeclaredOnly, and reads from the stream in the same order.
    /// </summary>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);
        if(!isDeclaredOnly) {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }
        if (baseClassType != null) {
            return;
        }
        // DatabaseData StartDeserialize
        cost = reader.ReadInt32();
        // Casts the stored Int32 straight to the enum without a range check, so any unknown number
        // is kept as an undefined enum value.
        element_type = (AbilityElement)reader.ReadInt32();
        category_id = (AbilityCategory)reader.ReadInt32();
        weapon_category = (WeaponCategory)reader.ReadInt32();
        init_level = reader.ReadInt32();
        max_level = reader.ReadInt32();
        reinforcement_group_id = reader.ReadInt32();
        reinforcement_cost = reader.ReadInt32();
        target = (AbilityTarget)reader.ReadInt32();
        influence_radius = reader.ReadSingle();
        prepare_time = reader.ReadSingle();
        cooltime = reader.ReadSingle();
        attack = reader.ReadSingle();
        shock = reader.ReadInt32();
        penetration = reader.ReadInt32();
        cut = reader.ReadInt32();
        accuracy = reader.ReadInt32();
        attack_min_distance = reader.ReadSingle();
        attack_max_distance = reader.ReadSingle();
        critical_rate = reader.ReadSingle();
        magic_attack = reader.ReadSingle();
        fire = reader.ReadInt32();
        ice = reader.ReadInt32();
        thunder = reader.ReadInt32();
        wind = reader.ReadInt32();
        light = reader.ReadInt32();
        dark = reader.ReadInt32();
        is_moving = (Bool)reader.ReadInt32();
        moving_target_id = (AbilityMovingTarget)reader.ReadInt32();
        moving_speed = reader.ReadSingle();
        next_move = (Bool)reader.ReadInt32();
        next_move_direction = reader.ReadSingle();
        next_move_distance = reader.ReadSingle();
        projectile_speed = reader.ReadSingle();
        intensity = reader.ReadInt32();
        time = reader.ReadInt32();
        incidence = reader.ReadInt32();
        variable_1 = reader.ReadInt32();
        variable_2 = reader.ReadInt32();
        variable_3 = reader.ReadInt32();
        effect_key1 = readStringWithNull(reader);
        effect_key2 = readStringWithNull(reader);
        effect_key3 = readStringWithNull(reader);
        effect_key4 = readStringWithNull(reader);
        effect_key5 = readStringWithNull(reader);
        effect_key6 = readStringWithNull(reader);
        effect_key7 = readStringWithNull(reader);
        effect_key8 = readStringWithNull(reader);
        effect_key9 = readStringWithNull(reader);
        effect_key10 = readStringWithNull(reader);
        damage_reaction_power = reader.ReadInt32();
        silence_enable = (Bool)reader.ReadInt32();
        // DatabaseData EndDeserialize
    }
}
