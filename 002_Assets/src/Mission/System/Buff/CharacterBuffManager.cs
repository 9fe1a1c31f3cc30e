using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターに掛かっているバフ・デバフの管理。種類ごとに一つ、キャラクターのGameObjectにコンポーネントとして付ける。
/// CombatCharacterData.AddBuffManagerComponent で付き、CombatCharacterData の Attach/Detach/GetEnable* から呼ばれる。
/// </summary>
internal class CharacterBuffManager : MonoBehaviour
{
	private Dictionary<BattleBuffType, Buff> buffs = new Dictionary<BattleBuffType, Buff>();
	private Dictionary<BattleDebuffType, Debuff> debuffs = new Dictionary<BattleDebuffType, Debuff>();

	private CombatCharacterData owner;

	private CombatCharacterData Owner
	{
		get
		{
			if (owner == null)
			{
				owner = GetComponent<CombatCharacterData>();
			}
			return owner;
		}
	}

	internal Buff GetEnableBuff(BattleBuffType buffType)
	{
		Buff buff;
		if (buffs.TryGetValue(buffType, out buff) && buff != null && buff.IsEnable)
		{
			return buff;
		}
		return null;
	}

	internal Debuff GetEnableDebuff(BattleDebuffType debuffType)
	{
		Debuff debuff;
		if (debuffs.TryGetValue(debuffType, out debuff) && debuff != null && debuff.IsEnable)
		{
			return debuff;
		}
		return null;
	}

	internal bool IsEnableBuff(BattleBuffType buffType)
	{
		return GetEnableBuff(buffType) != null;
	}

	internal bool IsEnableDebuff(BattleDebuffType debuffType)
	{
		return GetEnableDebuff(debuffType) != null;
	}

	/// <summary>
	/// 掛かっているエン系バフ
	/// </summary>
	internal List<Buff_En> GetEnableBuffEnList()
	{
		List<Buff_En> list = new List<Buff_En>();
		foreach (Buff buff in buffs.Values)
		{
			Buff_En buffEn = buff as Buff_En;
			if (buffEn != null && buffEn.IsEnable)
			{
				list.Add(buffEn);
			}
		}
		return list;
	}

	/// <summary>
	/// バフを付与する。掛かっていれば掛け直す
	/// </summary>
	internal Buff AttachBuff(BattleBuffType buffType, int intensity, float duration)
	{
		if (buffType == BattleBuffType.None || buffType == BattleBuffType.LimitValue)
		{
			return null;
		}
		Buff buff = GetEnableBuff(buffType);
		if (buff != null)
		{
			buff.Overwrite(intensity, duration);
			Owner.OverWriteStatusBuffIcon(buffType.GetName());
			return buff;
		}
		buff = (Buff)gameObject.AddComponent(GetBuffClass(buffType));
		buffs[buffType] = buff;
		buff.Attach(Owner, buffType, intensity, duration);
		Owner.AttatchStatusBuffIcon(buffType.GetName());
		return buff;
	}

	/// <summary>
	/// デバフを付与する。掛かっていれば掛け直す
	/// </summary>
	internal Debuff AttachDebuff(BattleDebuffType debuffType, int intensity, float duration)
	{
		if (debuffType == BattleDebuffType.None || debuffType == BattleDebuffType.LimitValue)
		{
			return null;
		}
		Debuff debuff = GetEnableDebuff(debuffType);
		if (debuff != null)
		{
			debuff.Overwrite(intensity, duration);
			Owner.OverWriteStatusBuffIcon(debuffType.GetName());
			return debuff;
		}
		debuff = (Debuff)gameObject.AddComponent(GetDebuffClass(debuffType));
		debuffs[debuffType] = debuff;
		debuff.Attach(Owner, debuffType, intensity, duration);
		Owner.AttatchStatusBuffIcon(debuffType.GetName());
		return debuff;
	}

	/// <summary>
	/// バフが掛からなかった：MISSを出す。掛かっているものはそのまま
	/// </summary>
	internal Buff AttachBuffMiss(BattleBuffType buffType)
	{
		if (Owner != null && Owner.attribute != null)
		{
			Damage.MissDisp(Owner.attribute);
		}
		return GetEnableBuff(buffType);
	}

	/// <summary>
	/// デバフが掛からなかった：MISSを出す。掛かっているものはそのまま
	/// </summary>
	internal Debuff AttachDebuffMiss(BattleDebuffType debuffType)
	{
		if (Owner != null && Owner.attribute != null)
		{
			Damage.MissDisp(Owner.attribute);
		}
		return GetEnableDebuff(debuffType);
	}

	internal void DetachBuff(BattleBuffType buffType)
	{
		Buff buff;
		if (buffs.TryGetValue(buffType, out buff))
		{
			buffs.Remove(buffType);
			if (buff != null)
			{
				buff.Detach();
			}
		}
	}

	internal void DetachDebuff(BattleDebuffType debuffType)
	{
		Debuff debuff;
		if (debuffs.TryGetValue(debuffType, out debuff))
		{
			debuffs.Remove(debuffType);
			if (debuff != null)
			{
				debuff.Detach();
			}
		}
	}

	/// <summary>
	/// 種類ごとのバフのクラス。無ければ Buff
	/// </summary>
	internal static Type GetBuffClass(BattleBuffType buffType)
	{
		switch (buffType)
		{
		case BattleBuffType.Haste:					return typeof(Haste);
		case BattleBuffType.Protect:				return typeof(Protect);
		case BattleBuffType.Shell:					return typeof(Shell);
		case BattleBuffType.Blink:					return typeof(Blink);
		case BattleBuffType.Berserk:				return typeof(Berserk);
		case BattleBuffType.LastResort:				return typeof(LastResort);
		case BattleBuffType.SoulEater:				return typeof(SoulEater);
		case BattleBuffType.DarkAvenger:			return typeof(DarkAvenger);
		case BattleBuffType.Barfire:				return typeof(Barfire);
		case BattleBuffType.Barblizzard:			return typeof(Barblizzard);
		case BattleBuffType.Barthunder:				return typeof(Barthunder);
		case BattleBuffType.Regen:					return typeof(Regen);
		case BattleBuffType.Drain:					return typeof(Drain);
		case BattleBuffType.AttackCombo:			return typeof(AttackCombo);
		case BattleBuffType.Enfire:					return typeof(Enfire);
		case BattleBuffType.Enthunder:				return typeof(Enthunder);
		case BattleBuffType.Enaero:					return typeof(Enaero);
		case BattleBuffType.Enblizzard:				return typeof(Enblizzard);
		case BattleBuffType.Endark:					return typeof(Endark);
		case BattleBuffType.Enlight:				return typeof(Enlight);
		case BattleBuffType.Enspear:				return typeof(Enspear);
		case BattleBuffType.Ensword:				return typeof(Ensword);
		case BattleBuffType.Enbullet:				return typeof(Enbullet);
		case BattleBuffType.Endrain:				return typeof(Buff_En);
		case BattleBuffType.DivineHealing:			return typeof(DivineHealing);
		case BattleBuffType.FastCast:				return typeof(FastCast);
		case BattleBuffType.SightAttackUp:			return typeof(SightAttackUp);
		case BattleBuffType.LifeStealer:			return typeof(LifeStealer);
		case BattleBuffType.LimitBreakBenediction:	return typeof(Benediction);
		case BattleBuffType.Concentration:			return typeof(Concentration);
		case BattleBuffType.Guard:					return typeof(Guard);
		case BattleBuffType.GuardNoEffect:			return typeof(GuardNoEffect);
		case BattleBuffType.PerfectDodge:			return typeof(PerfectDodge);
		case BattleBuffType.GetIntoDodgeSkill:		return typeof(GetIntoDodgeSkill);
		case BattleBuffType.RaidJobCover:			return typeof(Cover);
		case BattleBuffType.RaidJobManafont:		return typeof(Manafont);
		case BattleBuffType.RaidJobBerserker:		return typeof(Berserker);
		case BattleBuffType.RaidJobMagicSword:		return typeof(MagicSword);
		case BattleBuffType.RaidJobCover_FromAnotherPlayer:		return typeof(Cover_FromAnotherPlayer);
		case BattleBuffType.RaidJobManafont_FromAnotherPlayer:	return typeof(Manafont_FromAnotherPlayer);
		case BattleBuffType.RaidJobBerserker_FromAnotherPlayer:	return typeof(Berserker_FromAnotherPlayer);
		case BattleBuffType.RaidJobMagicSword_FromAnotherPlayer:	return typeof(MagicSword_FromAnotherPlayer);
		case BattleBuffType.RaidBoss_NinbusBarrier:			return typeof(NinbusBarrier);
		case BattleBuffType.RaidBoss_LerajeReturnPhysical:	return typeof(LerajeReturnPhysical);
		case BattleBuffType.RaidBoss_LerajeReturnElement:	return typeof(LerajeReturnElement);
		default:									return typeof(Buff);
		}
	}

	/// <summary>
	/// 種類ごとのデバフのクラス。無ければ Debuff
	/// </summary>
	internal static Type GetDebuffClass(BattleDebuffType debuffType)
	{
		switch (debuffType)
		{
		case BattleDebuffType.Blind:				return typeof(Blind);
		case BattleDebuffType.Paralyze:				return typeof(Paralyze);
		case BattleDebuffType.Slow:					return typeof(Slow);
		case BattleDebuffType.Poison:				return typeof(Poison);
		case BattleDebuffType.Sleep:				return typeof(Sleep);
		case BattleDebuffType.Burn:					return typeof(Burn);
		case BattleDebuffType.Shock:				return typeof(Shock);
		case BattleDebuffType.Choke:				return typeof(Choke);
		case BattleDebuffType.Frost:				return typeof(Frost);
		case BattleDebuffType.Bio:					return typeof(Bio);
		case BattleDebuffType.Dia:					return typeof(Dia);
		case BattleDebuffType.Transfixion:			return typeof(Transfixion);
		case BattleDebuffType.Scission:				return typeof(Scission);
		case BattleDebuffType.Impulsion:			return typeof(Impulsion);
		case BattleDebuffType.BlownOffTheCenter:	return typeof(BlownOffTheCenter);
		case BattleDebuffType.KnockedUp:			return typeof(KnockedUp);
		default:									return typeof(Debuff);
		}
	}
}
