using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class can be used to subtract the player's health
/// by accessing this class's functions from enemy or other classes.
/// </summary>
internal class Damage : MonoBehaviour
{
	/// <summary>
	/// Shared by every ShowDamage call: holds the damage-number parent objects created so far.
	/// Destroyed objects compare equal to null under Unity's overloaded ==, so ShowDamage prunes
	/// them before counting how many live groups belong to the same character; that count becomes
	/// the new group's Succession value. Because the field is static it outlives any one battle
	/// and, being private, is trimmed only by that pruning.
	/// </summary>
	private static System.Collections.ArrayList damageParentList = new System.Collections.ArrayList();

	/// <summary>
	/// Writes a damage amount into the target's HP and never lets HP fall below zero; damage equal
	/// to or above the current HP counts as lethal. Example: HP 50 with damage 30 leaves 20; damage
	/// 80 leaves 0, or 1 when the mission is a tutorial and the target is not an enemy, so
	/// player-side characters cannot be brought to 0 in the tutorial. The mission's isTutorial flag
	/// is read only on the lethal branch.
	/// </summary>
	private static void ReflectDamageInHp(CombatAttributes target, int damage)
	{
		DebugLog("\n---Reflect Damage In Hp---\n");

		// HPの反映前表示
		DebugLog("Before Target HP = " + target.HP);
		DebugLog("Damage = " + damage);

		MissionController mission = MissionController.Instance;
		if (damage >= target.HP) {
			if ((mission.isTutorial == true) && (target.enemyFlag == false)) {
				target.HP = 1.0f;
			} else {
				target.HP = 0.0f;
			}
		} else {
			target.HP -= damage;
		}

		DebugLog("After Target HP = " + target.HP + "\n");
		DebugLog("-----------------\n");
	}

	/// <summary>
	/// Rolls whether a physical hit lands. Three cases are checked in order: a perfect-dodge buff
	/// always misses, the DragonRiderFlight buff makes everything but a MagicalGun attack miss, and
	/// otherwise a hit ratio is built and compared with a random number. Each miss path starts the
	/// Miss floating text on the target itself, so callers only set their result value and do not
	/// show Miss again.
	/// </summary>
	private static bool HitOrMiss(CombatAttributes attacker, CombatAttributes target, float accuracy)
	{
		DebugLog("\n---Hit Or Miss---\n");

		bool result = false;
		// Perfect dodge is checked before anything else, so no accuracy value can get past it.
		if (IsPerfectDodge(target)) {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 0.0f, 0));
			result = false;
			DebugLog("Target Is PerfectDodge!");
		} else if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight) && attacker.weaponCategory != WeaponCategory.MagicalGun) {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 0.0f, 0));
			result = false;
			DebugLog("Target Is DragonRiderFlight!");
		} else {
			DebugLog("Attacker");
			DebugLog(" >>>> Accuracy  : " + accuracy);
			DebugLog(" >>>> Dexterity : " + attacker.DEX);
			DebugLog(string.Empty);
			DebugLog("Target");
			DebugLog(" >>>> Avoidance : " + target.GetAvoidance());
			DebugLog(" >>>> Agility   : " + target.AGI + "\n");

			float hitRatio = 0.0f;

			// 必中
			bool isEnemy = attacker.enemyFlag;
			// The floor for the ratio depends only on who attacks: enemy attackers use
			// ENEMY_MIN_HIT_RATE, everyone else MIN_HIT_RATE.
			float minHitRatio = 0.0f;
			if (isEnemy == true) {
				minHitRatio = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_MIN_HIT_RATE").FloatValue;
			} else {
				minHitRatio = Database<GameConstantDatabase, GameConstantData>.Get("MIN_HIT_RATE").FloatValue;
			}

			// Base chance is accuracy against twice the avoidance. Example: accuracy 120 and
			// avoidance 100 give 0.6; accuracy 80 against avoidance 100 gives 0.4, which is then
			// raised to the floor if the floor is higher. With avoidance 0 and positive accuracy
			// the float division gives infinity, and the roll below then always succeeds.
			hitRatio = accuracy / (target.GetAvoidance() * 2.0f);
			DebugLog("Hit Ratio = [Attacker Accuracy] / ([Target Avoidance] * 2) = " + hitRatio);
			// ヒット率 < 最低ヒット率
			if (hitRatio < minHitRatio) {
				// Only a lower bound is enforced; there is no upper bound, so the DEX bonus below
				// can push the ratio past the highest possible roll.
				hitRatio = minHitRatio;
				DebugLog("Hit Ratio < Min Hit Ratio!");
				DebugLog("Hit Ratio(Min Hit Ratio) = " + hitRatio);
			}

			// The int overload of UnityEngine.Random.Range excludes its upper bound, so adding 1
			// makes each roll run from 0 up to and including the stat. Example: DEX 30 and AGI 20
			// might roll 25 and 10, adding (25 - 10) / 100 = 0.15 to the ratio; a tie or a lower
			// DEX roll takes the other branch.
			int attackerDex = UnityEngine.Random.Range(0, attacker.DEX + 1);
			int targetAgi = UnityEngine.Random.Range(0, target.AGI + 1);
			DebugLog("AttackerDEX = Random(0, [Attacker Dexterity] + 1) = " + attackerDex);
			DebugLog("TargetAGI = Random(0, [Target Agility] + 1) = " + targetAgi);
			if (attackerDex > targetAgi) {
				hitRatio += (attackerDex - targetAgi) / 100.0f;
				DebugLog("(AttackerDEX > TargetAGI) = (" + attackerDex + " > " + targetAgi + ") = True");
				DebugLog("Hit Ratio = HitRatio + (AttackerDEX - TargetAGI) / 100.0f = " + hitRatio);
			} else {
				// When the attacker loses the stat contest the ratio drops by a random amount
				// between 0 and 0.1, both ends included by the float overload.
				hitRatio -= UnityEngine.Random.Range(0, 0.1f);
				DebugLog("(AttackerDEX > TargetAGI) = (" + attackerDex + " > " + targetAgi + ") = False");
				DebugLog("Hit Ratio = HitRatio - Random(0, 0.1f) = " + hitRatio);
			}

			DebugLog("Final Hit Ratio = " + hitRatio + "\n");

			// The roll lies in [0, 0.99], so a final ratio above 0.99 always hits and a ratio of 0
			// or less never does, because the test below is a strict less-than.
			float hitOrMiss = UnityEngine.Random.Range(0.0f, 0.99f);
			DebugLog("Hit Or Miss = Random(0, 0.99f) = " + hitOrMiss);

			// 乱数 < ヒット率 => 攻撃確定
			if (hitOrMiss < hitRatio) {
				result = true;
			} else {
				// Miss text for a failed roll is started here, on the target's own coroutine
				// runner.
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 0.0f, 0));
				result = false;
			}

			DebugLog("([Hit Or Miss] < [Hit Ratio]) = (" + hitOrMiss + " < " + hitRatio + ") = " + result + "\n");
		}

		DebugLog("\nHit = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}
	/// <summary>
	/// Decides whether a debuff of the given type takes hold. A range-only target hit by a
	/// non-range ability rejects it without any text, and a flying target rejects abilities whose
	/// FLY_HIT is not 1, with a Miss text. Otherwise the chance is the ability's element strength
	/// after resistance, scaled by DEBUFF_ELEMENT_FACTOR and nudged by an INT versus MND contest. A
	/// target holding RevivalBuff rejects every debuff regardless of the roll.
	/// </summary>
	public static bool DebuffHitOrMiss(Ability ability, BattleDebuffType debuffType,CombatAttributes attacker, CombatAttributes target)
	{
		if(target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false){
			return false;
		}
		if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight) && ability.FLY_HIT != 1) {
			// Unlike HitOrMiss, this Miss text is created with a 1.0 second delay.
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 1.0f, 0));
			return false;
		}
		float result = 0f;

		float debuffElementFactor = Database<GameConstantDatabase, GameConstantData>.Get("DEBUFF_ELEMENT_FACTOR").FloatValue;
		float debuffIntFactor = Database<GameConstantDatabase, GameConstantData>.Get("DEBUFF_INT_FACTOR").FloatValue;

		// Both stay 0 when elementID is outside 1 to 9, which makes the chance 0 and the debuff
		// always fail with a Miss text.
		int attackerElement = 0;
		int targetElementRegist = 0;

		//状態異常耐性
		int targetDebuffRegist = 0;
		if(debuffType != BattleDebuffType.None) {
			// Debuff resistance is looked up by the debuff enum's integer value;
			// BattleDebuffType.None skips the lookup and contributes 0.
			targetDebuffRegist = target.DEBUFF_RESISTANCE[(int)debuffType];
		}
		// 属性値
		switch(ability.elementID) {
			// Each case pairs the attacker's element stat plus the ability's value for that
			// element with the target's resistance to the same element; cases 7 to 9 use the cut,
			// penetration and shock values.
			case 1 : // 炎
				attackerElement = attacker.FIRE + ability.FIRE;
				targetElementRegist = target.GetElementResistance(AbilityElement.Fire);
				break;
			case 2: // 氷
				attackerElement = attacker.ICE + ability.ICE;
				targetElementRegist = target.GetElementResistance(AbilityElement.Ice);
				break;
			case 3: // 雷
				attackerElement = attacker.THUNDER + ability.THUNDER;
				targetElementRegist = target.GetElementResistance(AbilityElement.Thunder);
				break;
			case 4: // 風
				attackerElement = attacker.WIND + ability.WIND;
				targetElementRegist = target.GetElementResistance(AbilityElement.Wind);
				break;
			case 5: // 光
				attackerElement = attacker.LIGHT + ability.LIGHT;
				targetElementRegist = target.GetElementResistance(AbilityElement.Light);
				break;
			case 6: // 闇
				attackerElement = attacker.DARK + ability.DARK;
				targetElementRegist = target.GetElementResistance(AbilityElement.Dark);
				break;
			case 7: // 斬
				attackerElement = attacker.CUT + ability.CUT;
				targetElementRegist = target.GetElementResistance(AbilityElement.Cut);
				break;
			case 8: // 貫
				attackerElement = attacker.PENETRATION + ability.PENETRATION;
				targetElementRegist = target.GetElementResistance(AbilityElement.Penetration);
				break;
			case 9: // 打
				attackerElement = attacker.SHOCK + ability.SHOCK;
				targetElementRegist = target.GetElementResistance(AbilityElement.Shock);
				break;
		}
		// Debuff resistance is added to the element resistance in percentage points before the
		// reduction. Example: attacker fire 40 plus ability fire 60 gives 100; resistance 20 plus
		// debuff resistance 30 gives 50; (int)(100 * 50 / 100) = 50, so result = 0.5 *
		// DEBUFF_ELEMENT_FACTOR. A combined resistance of 100 or more drives the value to 0 or
		// below.
		targetElementRegist += targetDebuffRegist;
		attackerElement = (int)(attackerElement * (100 - targetElementRegist) / 100.0f);
		result = (attackerElement / 100.0f) * debuffElementFactor;

		// 属性が攻撃確定以外
		if (result > 0) {
			// The INT contest only runs when the element part already gives a positive chance, so
			// a fully resisted debuff cannot be rescued by intelligence. Rolls include the stat
			// itself, as in HitOrMiss; a winning contest adds (difference / 100) *
			// DEBUFF_INT_FACTOR, a losing or tied one subtracts up to 0.1.
			int attackInt = UnityEngine.Random.Range(0, attacker.INT + 1);
			int targetMnd = UnityEngine.Random.Range(0, target.MND + 1);
			if (attackInt > targetMnd) {
				result += (attackInt - targetMnd) / 100.0f * debuffIntFactor;
			} else {
				result -= UnityEngine.Random.Range(0, 0.1f);
			}
		}

		// Same [0, 0.99] roll as HitOrMiss; a chance above 0.99 always applies unless the
		// RevivalBuff check below vetoes it.
		float hitOrMiss = UnityEngine.Random.Range(0.0f, 0.99f);

		// 乱数 < ヒット率 => 攻撃確定
		if ((hitOrMiss < result) && (target.thisCharacter.IsEnableBuff(BattleBuffType.RevivalBuff) == false)) {
			return true;
		} else {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 1.0f, 0));
			return false;
		}
	}

	/// <summary>
	/// 物理攻撃の攻撃比率を算出します。
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <param name="attackPower">個別攻撃力</param>
	/// <param name="isUsePower">攻撃で個別攻撃力を使用するか</param>
	/// <returns>攻撃比率(0.0～3.0)</returns>
	private static float GetPhysicalAttackRatio(CombatAttributes attacker, CombatAttributes target, float attackPower, bool isUsePower = true)
	{
		// Computes the ratio of attacker power to target defense used as a damage multiplier.
		// Defense is first scaled by active Berserker buffs and floored at 1. The ratio is then
		// clamped to MIN_ATTACK_RATIO and MAX_ATTACK_RATIO, with the cap raised by rampage buffs,
		// and only after that is a random STR versus VIT term added, or INT versus MND for
		// MagicalGun users. Because the random term comes after the clamp, the returned ratio can
		// end slightly above the cap or below the floor.
		DebugLog("\n---Get Physical Attack Ratio---\n");

		// 武器によっては表示を分ける
		if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			DebugLog("Attacker");
			DebugLog(" >>>> AttackPower  : " + attackPower);
			DebugLog(" >>>> Intelligence : " + attacker.INT);
			DebugLog(string.Empty);
			DebugLog("Target");
			DebugLog(" >>>> DefensePower : " + target.GetDefensePower());
			DebugLog(" >>>> Mind         : " + target.MND + "\n");
		} else {
			DebugLog("Attacker");
			DebugLog(" >>>> AttackPower  : " + attackPower);
			DebugLog(" >>>> Strength     : " + attacker.STR);
			DebugLog(string.Empty);
			DebugLog("Target");
			DebugLog(" >>>> DefensePower : " + target.GetDefensePower());
			DebugLog(" >>>> Vitality     : " + target.VIT + "\n");
		}

		// 物理攻撃力計算
		float result = 1.0f;
		// With isUsePower false, defense is ignored and the ratio starts at MAX_ATTACK_RATIO,
		// without the rampage raise.
		if (isUsePower) {
			float defPower = target.GetDefensePower();

			// "ランページ(味方)"使用中なら防御力を計算
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobBerserker)) {
				// Berserker intensity is a percentage applied to the target's defense. Example:
				// intensity 70 turns defense 200 into 140; when both the own and the party version
				// are active their factors multiply, so 70 and 80 give 200 * 0.7 * 0.8 = 112.
				Berserker buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobBerserker) as Berserker;
				defPower *= buff.Intensity / 100.0f;
			}
			// "ランページ(パーティ)"使用中なら防御力を計算
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobBerserker_FromAnotherPlayer)) {
				Berserker_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobBerserker_FromAnotherPlayer) as Berserker_FromAnotherPlayer;
				defPower *= buff.Intensity / 100.0f;
			}
			// Flooring defense at 1 keeps the division below finite, including when a Berserker
			// factor of 0 would zero it.
			if (defPower <= 1.0f) {
				defPower = 1.0f;
			}
			// Example: attack power 300 against defense 200 gives 1.5 before clamping.
			result = attackPower / defPower;
			DebugLog("Attack Ratio = [Attacker AttackPower] / [Target DefensePower] = " + result);

			// 上限、下限チェック
			float max = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ATTACK_RATIO").FloatValue;
			float min = Database<GameConstantDatabase, GameConstantData>.Get("MIN_ATTACK_RATIO").FloatValue;
			// ランページLv10、11、12装備中なら上限値を引き上げ
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobBerserker)) {
				// Each active rampage buff raises the cap by the constant's integer value read as
				// hundredths, e.g. 50 adds 0.5; the two buffs add separately, so both together add
				// twice that.
				max += Database<GameConstantDatabase, GameConstantData>.Get("RAID_JOB_ABILITY_RAMPAGE_ADD_MAX_ATTACK_RATIO").IntValue / 100.0f;
			}
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobBerserker_FromAnotherPlayer)) {
				max += Database<GameConstantDatabase, GameConstantData>.Get("RAID_JOB_ABILITY_RAMPAGE_ADD_MAX_ATTACK_RATIO").IntValue / 100.0f;
			}
			if (result > max) {
				result = max;
				DebugLog("Attack Ratio > Max Attack Ratio!");
				DebugLog("Attack Ratio(Max Attack Ratio) = " + result);
			}
			// The cap is checked before the floor, so if the configured floor were above the cap
			// the floor would win.
			if (result < min) {
				result = min;
				DebugLog("Attack Ratio < Min Attack Ratio!");
				DebugLog("Attack Ratio(Min Attack Ratio) = " + result);
			}
		} else {
			result = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ATTACK_RATIO").FloatValue;
			DebugLog("Attack Ratio(Max Attack Ratio) = " + result);
		}

		// 武器によっては計算を分ける
		if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			// 知力に応じた攻撃比率の加算
			int attackInt = UnityEngine.Random.Range(1, attacker.INT + 1);
			// Rolls here start at 1 rather than 0 as in HitOrMiss, and include the stat itself.
			int targetMnd = UnityEngine.Random.Range(1, target.MND + 1);
			DebugLog("AttackerINT = Random(1, [Attacker Intelligence] + 1) = " + attackInt);
			DebugLog("TargetMND = Random(1, [Target Mind] + 1) = " + targetMnd);
			if (attackInt > targetMnd) {
				// A winning contest adds a random amount up to the stat difference divided by
				// ATTACK_INT_DENOMI. Example: rolls 60 and 20 with a divisor of 200 add up to 0.2;
				// a losing or tied contest subtracts up to 0.1 instead.
				result += UnityEngine.Random.Range(0.0f, (attackInt - targetMnd) / Database<GameConstantDatabase, GameConstantData>.Get("ATTACK_INT_DENOMI").FloatValue);
				DebugLog("(AttackerINT > TargetMND) = (" + attackInt + " > " + targetMnd + ") = True");
				DebugLog("Attack Ratio = Attack Ratio + Random(0, (AttackerINT - TargetMND) / " + Database<GameConstantDatabase, GameConstantData>.Get("ATTACK_INT_DENOMI").FloatValue + ") = " + result);
			} else {
				result -= UnityEngine.Random.Range(0.0f, 0.1f);
				DebugLog("(AttackerINT > TargetMND) = (" + attackInt + " > " + targetMnd + ") = False");
				DebugLog("Attack Ratio = Attack Ratio - Random(0, 0.1f) = " + result);
			}
		} else {
			// 筋力に応じた攻撃比率の加算
			int attackStr = UnityEngine.Random.Range(1, attacker.STR + 1);
			// Same contest for every other weapon, with STR against VIT and ATTACK_STR_DENOMI as
			// the divisor.
			int targetVit = UnityEngine.Random.Range(1, target.VIT + 1);
			DebugLog("AttackerSTR = Random(1, [Attacker Strength] + 1) = " + attackStr);
			DebugLog("TargetVIT = Random(1, [Target Vitality] + 1) = " + targetVit);
			if (attackStr > targetVit) {
				result += UnityEngine.Random.Range(0.0f, (attackStr - targetVit) / Database<GameConstantDatabase, GameConstantData>.Get("ATTACK_STR_DENOMI").FloatValue);
				DebugLog("(AttackerSTR > TargetVIT) = (" + attackStr + " > " + targetVit + ") = True");
				DebugLog("Attack Ratio = Attack Ratio + Random(0, (AttackerSTR - TargetVIT) / " + Database<GameConstantDatabase, GameConstantData>.Get("ATTACK_STR_DENOMI").FloatValue + ") = " + result);
			} else {
				result -= UnityEngine.Random.Range(0.0f, 0.1f);
				DebugLog("(AttackerSTR > TargetVIT) = (" + attackStr + " > " + targetVit + ") = False");
				DebugLog("Attack Ratio = Attack Ratio - Random(0, 0.1f) = " + result);
			}
		}

		DebugLog("\nFinal Attack Ratio = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 物理攻撃の攻撃力を算出します。
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃力</returns>
	private static float GetPhysicalAttack(CombatAttributes attacker, CombatAttributes target)
	{
		// Turns the attacker's attack power into a physical attack value. The power is split
		// across cut, penetration and shock in proportion to the attacker's own values for those
		// three, and each share is reduced by the target's matching resistance percentage, scaled
		// by the target's debuff revision for that type, clamped at 0, and summed. Example: attack
		// 200 with cut 60, penetration 40, shock 0 gives shares 120 and 80; cut resistance 25 and
		// penetration resistance 0 give 90 + 80 = 170 before revisions.
		DebugLog("\n---Get Physical Attack---\n");

		// 表示
		DebugLog("Attacker");
		DebugLog(" >>>> AttackPower : " + attacker.GetAttackPower());
		DebugLog(" >>>> Cut         : " + attacker.CUT);
		DebugLog(" >>>> Penetration : " + attacker.PENETRATION);
		DebugLog(" >>>> Shock       : " + attacker.SHOCK);
		DebugLog(string.Empty);

		// 対象のデバフ修正値
		float cutRevision = target.GetCutDebuffRevision();
		// Revision values come from debuffs on the target and are applied after resistance, acting
		// as plain multipliers on each share.
		float penetrationRevision = target.GetPenetrationDebuffRevision();
		float shockRevision = target.GetShockDebuffRevision();

		// 表示
		DebugLog("Target");
		DebugLog(" >>>> CutRegist         : " + target.CUT_RESISTANCE);
		DebugLog(" >>>> PenetrationRegist : " + target.PENETRATION_RESISTANCE);
		DebugLog(" >>>> ShockRegist       : " + target.SHOCK_RESISTANCE);
		DebugLog(string.Empty);
		DebugLog(" >>>> CutDebuffRev         : " + cutRevision);
		DebugLog(" >>>> PenetrationDebuffRev : " + penetrationRevision);
		DebugLog(" >>>> ShockDebuffRev       : " + shockRevision + "\n");

		float baseAttack = attacker.GetAttackPower();
		DebugLog("BaseAttack = [Attacker AttackPower] = " + baseAttack);

		// 攻撃力計算
		float allElement = attacker.CUT + attacker.PENETRATION + attacker.SHOCK;
		// Resistance is in percent: 100 cancels a share, more than 100 makes it negative until the
		// clamp below, and a negative resistance enlarges it. The division by allElement happens
		// in float because allElement is declared float.
		float realCut = baseAttack * (attacker.CUT / allElement) * (100 - target.CUT_RESISTANCE) / 100.0f;
		float realPenetration = baseAttack * (attacker.PENETRATION / allElement) * (100 - target.PENETRATION_RESISTANCE) / 100.0f;
		float realShock = baseAttack * (attacker.SHOCK / allElement) * (100 - target.SHOCK_RESISTANCE) / 100.0f;

		// 表示
		DebugLog("Denomi = [Attacker Cut] + [Attacker Penetration] + [Attacker Shock] = " + allElement);
		DebugLog("Cut = [BaseAttack] * ([Attacker Cut] / [Denomi]) * (100 - [Target CutRegist]) / 100.0f = " + realCut);
		DebugLog("Penetration = [BaseAttack] * ([Attacker Penetration] / [Denomi]) * (100 - [Target PenetrationRegist]) / 100.0f = " + realPenetration);
		DebugLog("Shock = [BaseAttack] * ([Attacker Shock] / [Denomi]) * (100 - [Target ShockRegist]) / 100.0f = " + realShock);
		DebugLog(string.Empty);

		// 防御側のデバフで打撃力修正
		realCut *= cutRevision;
		realPenetration *= penetrationRevision;
		realShock *= shockRevision;

		// 表示
		DebugLog("Cut = Cut * [Target CutDebuffRev] = " + realCut);
		DebugLog("Penetration = Penetration * [Target PenetrationDebuffRev] = " + realPenetration);
		DebugLog("Shock = Shock * [Target ShockDebuffRev] = " + realShock);
		DebugLog(string.Empty);

		// 値がマイナスなら0にする
		if (realCut < 0.0f) {
			// Clamping each share separately keeps one over-resisted type from reducing the damage
			// from the other two.
			realCut = 0.0f;
			DebugLog("(Cut < 0) -> Cut = 0");
		}
		if (realPenetration < 0.0f) {
			realPenetration = 0.0f;
			DebugLog("(Penetration < 0) -> Penetration = 0");
		}
		if (realShock < 0.0f) {
			realShock = 0.0f;
			DebugLog("(Shock < 0) -> Shock = 0");
		}

		float result = realCut + realPenetration + realShock;
		DebugLog("\nAttack = [Cut] + [Penetration] + [Shock] = " + result);

		DebugLog("\nFinal Attack = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 物理攻撃アビリティの攻撃力を算出します。
	/// </summary>
	/// <param name="ability">アビリティ</param>
	/// <param name="attcker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃力</returns>
	private static float GetAbilityPhysicalAttack(Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		// Physical attack value for an ability, in three variants. standAlone abilities use only
		// the ability's power and split it by the ability's own cut, penetration and shock.
		// Otherwise the base is attacker power plus ability power: non-enemy attackers split it by
		// their own values and boost each share by the ability's value as a percentage, while
		// enemy attackers split by the ability's values with no boost. Resistance, debuff revision
		// and the clamp at 0 then follow as in GetPhysicalAttack.
		DebugLog("\n---Get Ability Physical Attack---\n");

		float baseAttack = 0.0f;

		// 各ステといった、変化する情報の初期化
		float allElement = 0.0f;
		float realCut = 0.0f;
		float realPenetration = 0.0f;
		float realShock = 0.0f;

		// 表示
		DebugLog("Ability");
		DebugLog(" >>>> StandAlone  : " + ability.standAlone);
		DebugLog(" >>>> AttackPower : " + ability.ATTACK_POWER);
		DebugLog(" >>>> Cut         : " + ability.CUT);
		DebugLog(" >>>> Penetration : " + ability.PENETRATION);
		DebugLog(" >>>> Shock       : " + ability.SHOCK);
		DebugLog(string.Empty);
		DebugLog("Attacker");
		DebugLog(" >>>> AttackPower : " + attacker.GetAttackPower());
		DebugLog(" >>>> Cut         : " + attacker.CUT);
		DebugLog(" >>>> Penetration : " + attacker.PENETRATION);
		DebugLog(" >>>> Shock       : " + attacker.SHOCK);
		DebugLog(string.Empty);

		// 対象のデバフ修正値
		float cutRevision = target.GetCutDebuffRevision();
		float penetrationRevision = target.GetPenetrationDebuffRevision();
		float shockRevision = target.GetShockDebuffRevision();

		DebugLog("Target");
		DebugLog(" >>>> CutRegist         : " + target.CUT_RESISTANCE);
		DebugLog(" >>>> PenetrationRegist : " + target.PENETRATION_RESISTANCE);
		DebugLog(" >>>> ShockRegist       : " + target.SHOCK_RESISTANCE);
		DebugLog(string.Empty);
		DebugLog(" >>>> CutDebuffRev         : " + cutRevision);
		DebugLog(" >>>> PenetrationDebuffRev : " + penetrationRevision);
		DebugLog(" >>>> ShockDebuffRev       : " + shockRevision + "\n");

		if (ability.standAlone) {
			baseAttack = ability.ATTACK_POWER;
			DebugLog("BaseAttack = [Ability AttackPower] = " + baseAttack);

			// アビリティで攻撃力計算
			allElement = ability.CUT + ability.PENETRATION + ability.SHOCK;
			realCut = baseAttack * ability.CUT / allElement * (100 - target.CUT_RESISTANCE) / 100.0f;
			realPenetration = baseAttack * ability.PENETRATION / allElement * (100 - target.PENETRATION_RESISTANCE) / 100.0f;
			realShock = baseAttack * ability.SHOCK / allElement * (100 - target.SHOCK_RESISTANCE) / 100.0f;

			// 表示
			DebugLog("Denomi = [Ability Cut] + [Ability Penetration] + [Ability Shock] = " + allElement);
			DebugLog("Cut = ([BaseAttack] * [Ability Cut] / [Denomi]) * (100 - [Target CutRegist]) / 100.0f = " + realCut);
			DebugLog("Penetration = ([BaseAttack] * [Ability Penetration] / [Denomi]) * (100 - [Target PenetrationRegist]) / 100.0f = " + realPenetration);
			DebugLog("Shock = ([BaseAttack] * [Ability Shock] / [Denomi]) * (100 - [Target ShockRegist]) / 100.0f = " + realShock);
		} else {
			// Example for a non-enemy attacker: attacker power 200 plus ability power 50 gives
			// base 250; with attacker cut 50 out of a total of 100 and ability cut 20, the cut
			// share is 250 * 0.5 * 1.2 = 150 before resistance.
			baseAttack = attacker.GetAttackPower() + ability.ATTACK_POWER;
			DebugLog("BaseAttack = [Attacker AttackPower] + [Ability AttackPower] = " + baseAttack);

			if (attacker.enemyFlag == false) {
				// アビリティで攻撃力計算
				allElement = attacker.CUT + attacker.PENETRATION + attacker.SHOCK;
				// When the attacker has no cut, penetration or shock at all, every share stays 0,
				// so the ability contributes no physical attack value.
				if (allElement > 0) {
					realCut = baseAttack * (attacker.CUT / allElement) * ((100 + ability.CUT) / 100.0f) * (100 - target.CUT_RESISTANCE) / 100.0f;
					realPenetration = baseAttack * (attacker.PENETRATION / allElement) * ((100 + ability.PENETRATION) / 100.0f) * (100 - target.PENETRATION_RESISTANCE) / 100.0f;
					realShock = baseAttack * (attacker.SHOCK / allElement) * ((100 + ability.SHOCK) / 100.0f) * (100 - target.SHOCK_RESISTANCE) / 100.0f;
				}

				// 表示
				DebugLog("Denomi = [Attacker Cut] + [Attacker Penetration] + [Attacker Shock] = " + allElement);
				DebugLog("Cut = [BaseAttack] * ([Ability Cut] / [Denomi]) * ((100 + [Ability Cut]) / 100.0f) * (100 - [Target CutRegist]) / 100.0f = " + realCut);
				DebugLog("Penetration = [BaseAttack] * ([Ability Penetration] / [Denomi]) * ((100 + [Ability Penetration]) / 100.0f) * (100 - [Target PenetrationRegist]) / 100.0f = " + realPenetration);
				DebugLog("Shock = [BaseAttack] * ([Ability Shock] / [Denomi]) * ((100 + [Ability Shock]) / 100.0f) * (100 - [Target ShockRegist]) / 100.0f = " + realShock);
			} else {
				// アビリティで攻撃力計算
				allElement = ability.CUT + ability.PENETRATION + ability.SHOCK;
				// Enemy abilities are split by the ability's own values, and an ability with none
				// of the three contributes 0.
				if (allElement > 0) {
					realCut = baseAttack * (ability.CUT / allElement) * (100 - target.CUT_RESISTANCE) / 100.0f;
					realPenetration = baseAttack * (ability.PENETRATION / allElement) * (100 - target.PENETRATION_RESISTANCE) / 100.0f;
					realShock = baseAttack * (ability.SHOCK / allElement) * (100 - target.SHOCK_RESISTANCE) / 100.0f;
				}

				// 表示
				DebugLog("Denomi = [Ability Cut] + [Ability Penetration] + [Ability Shock] = " + allElement);
				DebugLog("Cut = ([BaseAttack] * [Ability Cut] / [Denomi]) * (100 - [Target CutRegist]) / 100.0f = " + realCut);
				DebugLog("Penetration = ([BaseAttack] * [Ability Penetration] / [Denomi]) * (100 - [Target PenetrationRegist]) / 100.0f = " + realPenetration);
				DebugLog("Shock = ([BaseAttack] * [Ability Shock] / [Denomi]) * (100 - [Target ShockRegist]) / 100.0f = " + realShock);
			}
		}

		DebugLog(string.Empty);

		// 防御側のデバフで打撃力修正
		realCut *= cutRevision;
		realPenetration *= penetrationRevision;
		realShock *= shockRevision;

		// 表示
		DebugLog("Cut = Cut * [Target CutDebuffRev] = " + realCut);
		DebugLog("Penetration = Penetration * [Target PenetrationDebuffRev] = " + realPenetration);
		DebugLog("Shock = Shock * [Target ShockDebuffRev] = " + realShock);
		DebugLog(string.Empty);

		// 値がマイナスなら0にする
		if (realCut < 0.0f) {
			realCut = 0.0f;
			DebugLog("(Cut < 0) -> Cut = 0");
		}
		if (realPenetration < 0.0f) {
			realPenetration = 0.0f;
			DebugLog("(Penetration < 0) -> Penetration = 0");
		}
		if (realShock < 0.0f) {
			realShock = 0.0f;
			DebugLog("(Shock < 0) -> Shock = 0");
		}

		float result = realCut + realPenetration + realShock;
		DebugLog("\nAttack = [Cut] + [Penetration] + [Shock] = " + result);

		DebugLog("\nFinal Attack = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 物理攻撃アビリティ(ブレイクサイト専用)の攻撃力を算出します。
	/// </summary>
	/// <param name="ability">アビリティ</param>
	/// <param name="attcker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃力</returns>
	private static float GetBreakSightPhysicalAttack(Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		// Break-sight variant of GetAbilityPhysicalAttack. The target's own resistances are
		// replaced by one constant resistanceRatio from GameConstantDatabase, chosen by whether
		// the attacker uses a MagicalGun, and the non-standalone branch always splits by the
		// attacker's values with the ability boost, with no separate enemy branch. Debuff
		// revisions and the clamp at 0 still apply to each share.
		DebugLog("\n---Get BreakSight Physical Attack---\n");

		float baseAttack = 0.0f;

		// 各ステといった、変化する情報の初期化
		float allElement = 0.0f;
		float realCut = 0.0f;
		float realPenetration = 0.0f;
		float realShock = 0.0f;

		// 表示
		DebugLog("Ability");
		DebugLog(" >>>> StandAlone  : " + ability.standAlone);
		DebugLog(" >>>> AttackPower : " + ability.ATTACK_POWER);
		DebugLog(" >>>> Cut         : " + ability.CUT);
		DebugLog(" >>>> Penetration : " + ability.PENETRATION);
		DebugLog(" >>>> Shock       : " + ability.SHOCK);
		DebugLog(string.Empty);
		DebugLog("Attacker");
		DebugLog(" >>>> AttackPower : " + attacker.GetAttackPower());
		DebugLog(" >>>> Cut         : " + attacker.CUT);
		DebugLog(" >>>> Penetration : " + attacker.PENETRATION);
		DebugLog(" >>>> Shock       : " + attacker.SHOCK);
		DebugLog(string.Empty);

		// 対象のデバフ修正値
		float cutRevision = target.GetCutDebuffRevision();
		float penetrationRevision = target.GetPenetrationDebuffRevision();
		float shockRevision = target.GetShockDebuffRevision();

		DebugLog("Target");
		DebugLog(" >>>> CutDebuffRev         : " + cutRevision);
		DebugLog(" >>>> PenetrationDebuffRev : " + penetrationRevision);
		DebugLog(" >>>> ShockDebuffRev       : " + shockRevision + "\n");

		int resistanceRatio = 0;
		if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			resistanceRatio = Database<GameConstantDatabase, GameConstantData>.Get("BREAK_SIGHT_PHYSICAL_RESISTANCE_RATIO_MAGICALGUN").IntValue;
		} else {
			resistanceRatio = Database<GameConstantDatabase, GameConstantData>.Get("BREAK_SIGHT_PHYSICAL_RESISTANCE_RATIO").IntValue;
		}

		DebugLog("ResistanceRatio = " + resistanceRatio + "\n");

		if (ability.standAlone) {
			baseAttack = ability.ATTACK_POWER;
			DebugLog("BaseAttack = [Ability AttackPower] = " + baseAttack);

			// アビリティで攻撃力計算
			allElement = ability.CUT + ability.PENETRATION + ability.SHOCK;
			// Example: resistanceRatio 30 keeps 70 percent of each share, so a base of 300 split
			// evenly between cut and shock gives 105 + 105 = 210 before revisions.
			realCut = baseAttack * ability.CUT / allElement * (100 - resistanceRatio) / 100.0f;
			realPenetration = baseAttack * ability.PENETRATION / allElement * (100 - resistanceRatio) / 100.0f;
			realShock = baseAttack * ability.SHOCK / allElement * (100 - resistanceRatio) / 100.0f;

			// 表示
			DebugLog("Denomi = [Ability Cut] + [Ability Penetration] + [Ability Shock] = " + allElement);
			DebugLog("Cut = ([BaseAttack] * [Ability Cut] / [Denomi]) * (100 - [ResistanceRatio]) / 100.0f = " + realCut);
			DebugLog("Penetration = ([BaseAttack] * [Ability Penetration] / [Denomi]) * (100 - [ResistanceRatio]) / 100.0f = " + realPenetration);
			DebugLog("Shock = ([BaseAttack] * [Ability Shock] / [Denomi]) * (100 - [ResistanceRatio]) / 100.0f = " + realShock);
		} else {
			baseAttack = attacker.GetAttackPower() + ability.ATTACK_POWER;
			DebugLog("BaseAttack = [Attacker AttackPower] + [Ability AttackPower] = " + baseAttack);

			// アビリティで攻撃力計算
			allElement = attacker.CUT + attacker.PENETRATION + attacker.SHOCK;
			// Same formula as the non-enemy branch of GetAbilityPhysicalAttack, with
			// resistanceRatio in place of each target resistance.
			realCut = baseAttack * (attacker.CUT / allElement) * ((100 + ability.CUT) / 100.0f) * (100 - resistanceRatio) / 100.0f;
			realPenetration = baseAttack * (attacker.PENETRATION / allElement) * ((100 + ability.PENETRATION) / 100.0f) * (100 - resistanceRatio) / 100.0f;
			realShock = baseAttack * (attacker.SHOCK / allElement) * ((100 + ability.SHOCK) / 100.0f) * (100 - resistanceRatio) / 100.0f;

			// 表示
			DebugLog("Denomi = [Attacker Cut] + [Attacker Penetration] + [Attacker Shock] = " + allElement);
			DebugLog("Cut = [BaseAttack] * ([Ability Cut] / [Denomi]) * ((100 + [Ability Cut]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + realCut);
			DebugLog("Penetration = [BaseAttack] * ([Ability Penetration] / [Denomi]) * ((100 + [Ability Penetration]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + realPenetration);
			DebugLog("Shock = [BaseAttack] * ([Ability Shock] / [Denomi]) * ((100 + [Ability Shock]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + realShock);
		}

		DebugLog(string.Empty);

		// 防御側のデバフで打撃力修正
		realCut *= cutRevision;
		realPenetration *= penetrationRevision;
		realShock *= shockRevision;

		// 表示
		DebugLog("Cut = Cut * [Target CutDebuffRev] = " + realCut);
		DebugLog("Penetration = Penetration * [Target PenetrationDebuffRev] = " + realPenetration);
		DebugLog("Shock = Shock * [Target ShockDebuffRev] = " + realShock);
		DebugLog(string.Empty);

		// 値がマイナスなら0にする
		if (realCut < 0.0f) {
			realCut = 0.0f;
			DebugLog("(Cut < 0) -> Cut = 0");
		}
		if (realPenetration < 0.0f) {
			realPenetration = 0.0f;
			DebugLog("(Penetration < 0) -> Penetration = 0");
		}
		if (realShock < 0.0f) {
			realShock = 0.0f;
			DebugLog("(Shock < 0) -> Shock = 0");
		}

		float result = realCut + realPenetration + realShock;
		DebugLog("\nAttack = [Cut] + [Penetration] + [Shock] = " + result);

		DebugLog("\nFinal Attack = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 属性攻撃の攻撃比率を算出します。
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃比率</returns>
	private static float GetElementAttackRatio(CombatAttributes attacker, CombatAttributes target)
	{
		// Builds one multiplier per magic element and returns their product. Each starts as 1 +
		// (attacker value / 100) * (100 - target resistance) / 100 and is floored at 1, so
		// elements can only raise damage here. Active MagicSword buffs then boost fire, ice and
		// thunder, and the target's debuff revision is applied only to elements the attacker
		// actually has.
		DebugLog("\n---Get Element Attack Ratio---\n");

		// 表示
		DebugLog("Attacker");
		DebugLog(" >>>> Fire    : " + attacker.FIRE);
		DebugLog(" >>>> Ice     : " + attacker.ICE);
		DebugLog(" >>>> Thunder : " + attacker.THUNDER);
		DebugLog(" >>>> Wind    : " + attacker.WIND);
		DebugLog(" >>>> Light   : " + attacker.LIGHT);
		DebugLog(" >>>> Dark    : " + attacker.DARK);
		DebugLog(string.Empty);

		int targetFireRegist = target.GetElementResistance(AbilityElement.Fire);
		int targetIceRegist = target.GetElementResistance(AbilityElement.Ice);
		int targetThunderRegist = target.GetElementResistance(AbilityElement.Thunder);
		int targetWindRegist = target.GetElementResistance(AbilityElement.Wind);
		int targetLightRegist = target.GetElementResistance(AbilityElement.Light);
		int targetDarkRegist = target.GetElementResistance(AbilityElement.Dark);

		// 対象のデバフ修正値
		float fireRevision = target.GetElementDebuffRevision(AbilityElement.Fire);
		float iceRevision = target.GetElementDebuffRevision(AbilityElement.Ice);
		float thunderRevision = target.GetElementDebuffRevision(AbilityElement.Thunder);
		float windRevision = target.GetElementDebuffRevision(AbilityElement.Wind);
		float lightRevision = target.GetElementDebuffRevision(AbilityElement.Light);
		float darkRevision = target.GetElementDebuffRevision(AbilityElement.Dark);

		// 表示
		DebugLog("Target");
		DebugLog(" >>>> FireRegist    : " + targetFireRegist);
		DebugLog(" >>>> IceRegist     : " + targetIceRegist);
		DebugLog(" >>>> ThunderRegist : " + targetThunderRegist);
		DebugLog(" >>>> WindRegist    : " + targetWindRegist);
		DebugLog(" >>>> LightRegist   : " + targetLightRegist);
		DebugLog(" >>>> DarkRegist    : " + targetDarkRegist);
		DebugLog(string.Empty);
		DebugLog(" >>>> FireDebuffRev    : " + fireRevision);
		DebugLog(" >>>> IceDebuffRev     : " + iceRevision);
		DebugLog(" >>>> ThunderDebuffRev : " + thunderRevision);
		DebugLog(" >>>> WindDebuffRev    : " + windRevision);
		DebugLog(" >>>> LightDebuffRev   : " + lightRevision);
		DebugLog(" >>>> DarkDebuffRev    : " + darkRevision + "\n");

		// 属性倍率計算
		float fire = 1.0f + (attacker.FIRE / 100.0f) * (100 - targetFireRegist) / 100.0f;
		// Example: fire 20 against fire resistance 50 gives 1 + 0.2 * 0.5 = 1.1; ice 10 against
		// resistance 0 gives 1.1; every element at 0 gives 1; the product is 1.21.
		float ice = 1.0f + (attacker.ICE / 100.0f) * (100 - targetIceRegist) / 100.0f;
		float thunder = 1.0f + (attacker.THUNDER / 100.0f) * (100 - targetThunderRegist) / 100.0f;
		float wind = 1.0f + (attacker.WIND / 100.0f) * (100 - targetWindRegist) / 100.0f;
		float light = 1.0f + (attacker.LIGHT / 100.0f) * (100 - targetLightRegist) / 100.0f;
		float dark = 1.0f + (attacker.DARK / 100.0f) * (100 - targetDarkRegist) / 100.0f;

		// 表示
		DebugLog("Fire = 1 + ([Attacker Fire] / 100.0f) * (100 - [Target FireRegist]) / 100.0f = " + fire);
		DebugLog("Ice = 1 + ([Attacker Ice] / 100.0f) * (100 - [Target IceRegist]) / 100.0f = " + ice);
		DebugLog("Thunder = 1 + ([Attacker Thunder] / 100.0f) * (100 - [Target ThunderRegist]) / 100.0f = " + thunder);
		DebugLog("Wind = 1 + ([Attacker Wind] / 100.0f) * (100 - [Target WindRegist]) / 100.0f = " + wind);
		DebugLog("Light = 1 + ([Attacker Light] / 100.0f) * (100 - [Target LightRegist]) / 100.0f = " + light);
		DebugLog("Dark = 1 + ([Attacker Dark] / 100.0f) * (100 - [Target DarkRegist]) / 100.0f = " + dark);
		DebugLog(string.Empty);

		// 値が1.0以下なら1.0にする
		if (fire < 1.0f) {
			// The floor turns a negative attacker value or a resistance above 100 into a neutral 1
			// rather than a penalty.
			fire = 1.0f;
			DebugLog("(Fire < 1) -> Fire = 1");
		}
		if (ice < 1.0f) {
			ice = 1.0f;
			DebugLog("(Ice < 1) -> Ice = 1");
		}
		if (thunder < 1.0f) {
			thunder = 1.0f;
			DebugLog("(Thunder < 1) -> Thunder = 1");
		}
		if (wind < 1.0f) {
			wind = 1.0f;
			DebugLog("(Wind < 1) -> Wind = 1");
		}
		if (light < 1.0f) {
			light = 1.0f;
			DebugLog("(Light < 1) -> Light = 1");
		}
		if (dark < 1.0f) {
			dark = 1.0f;
			DebugLog("(Dark < 1) -> Dark = 1");
		}

		// "マジックソード(味方)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
			// MagicSword multiplies the three boosted elements by (1 + intensity / 100) after the
			// floor, so they rise even when the attacker has none of that element. Example:
			// intensity 30 lifts a fire multiplier of 1 to 1.3 and one of 1.1 to 1.43; with both
			// MagicSword buffs at 30 the factor becomes 1.3 * 1.3 = 1.69.
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// "マジックソード(パーティ)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// 各属性の値が0より大きい場合は弱点属性
		if (attacker.FIRE > 0) {
			// Revision applies only when the attacker's value for that element is above 0, so a
			// debuff on an element the attacker lacks leaves that multiplier unchanged.
			fire *= fireRevision;
			DebugLog("Fire = Fire * [Target FireDebuffRev] = " + fire);
		}

		if (attacker.ICE > 0) {
			ice *= iceRevision;
			DebugLog("Ice = Ice * [Target IceDebuffRev] = " + ice);
		}

		if (attacker.THUNDER > 0) {
			thunder *= thunderRevision;
			DebugLog("Thunder = Thunder * [Target ThunderDebuffRev] = " + thunder);
		}

		if (attacker.WIND > 0) {
			wind *= windRevision;
			DebugLog("Wind = Wind * [Target WindDebuffRev] = " + wind);
		}

		if (attacker.LIGHT > 0) {
			light *= lightRevision;
			DebugLog("Light = Light * [Target LightDebuffRev] = " + light);
		}

		if (attacker.DARK > 0) {
			dark *= darkRevision;
			DebugLog("Dark = Dark * [Target DarkDebuffRev] = " + dark);
		}

		// 各属性倍率を掛け合わせて属性倍率を計算
		float result = fire * ice * thunder * wind * light * dark;
		DebugLog("\nAttack Ratio = [Fire] * [Ice] * [Thunder] * [Wind] * [Light] * [Dark] = " + result);

		DebugLog("\nFinal Attack Ratio = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 属性攻撃アビリティの攻撃比率を算出します。
	/// </summary>
	/// <param name="ability">アビリティ</param>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃比率</returns>
	private static float GetAbilityElementAttackRatio(Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		// Element multiplier for an ability, as in GetElementAttackRatio but with each element
		// value taken as the ability's value plus, for non-standalone abilities, the attacker's
		// value. The floor at 1, the MagicSword boosts on fire, ice and thunder, and the debuff
		// revisions for elements with a positive combined value follow in the same order.
		DebugLog("\n---Get Ability Element Attack Ratio---\n");

		// 表示
		DebugLog("Ability");
		DebugLog(" >>>> StandAlone  : " + ability.standAlone);
		DebugLog(" >>>> Fire    : " + ability.FIRE);
		DebugLog(" >>>> Ice     : " + ability.ICE);
		DebugLog(" >>>> Thunder : " + ability.THUNDER);
		DebugLog(" >>>> Wind    : " + ability.WIND);
		DebugLog(" >>>> Light   : " + ability.LIGHT);
		DebugLog(" >>>> Dark    : " + ability.DARK);
		DebugLog(string.Empty);

		DebugLog("Attacker");
		DebugLog(" >>>> Fire    : " + attacker.FIRE);
		DebugLog(" >>>> Ice     : " + attacker.ICE);
		DebugLog(" >>>> Thunder : " + attacker.THUNDER);
		DebugLog(" >>>> Wind    : " + attacker.WIND);
		DebugLog(" >>>> Light   : " + attacker.LIGHT);
		DebugLog(" >>>> Dark    : " + attacker.DARK);
		DebugLog(string.Empty);

		int targetFireRegist = target.GetElementResistance(AbilityElement.Fire);
		int targetIceRegist = target.GetElementResistance(AbilityElement.Ice);
		int targetThunderRegist = target.GetElementResistance(AbilityElement.Thunder);
		int targetWindRegist = target.GetElementResistance(AbilityElement.Wind);
		int targetLightRegist = target.GetElementResistance(AbilityElement.Light);
		int targetDarkRegist = target.GetElementResistance(AbilityElement.Dark);

		// 対象のデバフ修正値
		float fireRevision = target.GetElementDebuffRevision(AbilityElement.Fire);
		float iceRevision = target.GetElementDebuffRevision(AbilityElement.Ice);
		float thunderRevision = target.GetElementDebuffRevision(AbilityElement.Thunder);
		float windRevision = target.GetElementDebuffRevision(AbilityElement.Wind);
		float lightRevision = target.GetElementDebuffRevision(AbilityElement.Light);
		float darkRevision = target.GetElementDebuffRevision(AbilityElement.Dark);

		// 表示
		DebugLog("Target");
		DebugLog(" >>>> FireRegist    : " + targetFireRegist);
		DebugLog(" >>>> IceRegist     : " + targetIceRegist);
		DebugLog(" >>>> ThunderRegist : " + targetThunderRegist);
		DebugLog(" >>>> WindRegist    : " + targetWindRegist);
		DebugLog(" >>>> LightRegist   : " + targetLightRegist);
		DebugLog(" >>>> DarkRegist    : " + targetDarkRegist);
		DebugLog(string.Empty);
		DebugLog(" >>>> FireDebuffRev    : " + fireRevision);
		DebugLog(" >>>> IceDebuffRev     : " + iceRevision);
		DebugLog(" >>>> ThunderDebuffRev : " + thunderRevision);
		DebugLog(" >>>> WindDebuffRev    : " + windRevision);
		DebugLog(" >>>> LightDebuffRev   : " + lightRevision);
		DebugLog(" >>>> DarkDebuffRev    : " + darkRevision + "\n");

		// zero is a 0 or 1 factor on the attacker's element values, set to 0 for standalone
		// abilities so only the ability counts. Example: ability fire 30, attacker fire 20 and
		// resistance 0 give 1.5 normally and 1.3 when standalone.
		int zero = 1;
		if (ability.standAlone) {
			zero = 0;
		}

		// 属性倍率計算
		float fire = 1.0f + ((ability.FIRE + attacker.FIRE * zero) / 100.0f) * (100 - targetFireRegist) / 100.0f;
		float ice = 1.0f + ((ability.ICE + attacker.ICE * zero) / 100.0f) * (100 - targetIceRegist) / 100.0f;
		float thunder = 1.0f + ((ability.THUNDER + attacker.THUNDER * zero) / 100.0f) * (100 - targetThunderRegist) / 100.0f;
		float wind = 1.0f + ((ability.WIND + attacker.WIND * zero) / 100.0f) * (100 - targetWindRegist) / 100.0f;
		float light = 1.0f + ((ability.LIGHT + attacker.LIGHT * zero) / 100.0f) * (100 - targetLightRegist) / 100.0f;
		float dark = 1.0f + ((ability.DARK + attacker.DARK * zero) / 100.0f) * (100 - targetDarkRegist) / 100.0f;

		// 表示
		if (ability.standAlone) {
			DebugLog("Fire = 1 + ([Ability Fire] / 100.0f) * (100 - [Target FireRegist]) / 100.0f = " + fire);
			DebugLog("Ice = 1 + ([Ability Ice] / 100.0f) * (100 - [Target IceRegist]) / 100.0f = " + ice);
			DebugLog("Thunder = 1 + ([Ability Thunder] / 100.0f) * (100 - [Target ThunderRegist]) / 100.0f = " + thunder);
			DebugLog("Wind = 1 + ([Ability Wind] / 100.0f) * (100 - [Target WindRegist]) / 100.0f = " + wind);
			DebugLog("Light = 1 + ([Ability Light] / 100.0f) * (100 - [Target LightRegist]) / 100.0f = " + light);
			DebugLog("Dark = 1 + ([Ability Dark] / 100.0f) * (100 - [Target DarkRegist]) / 100.0f = " + dark);
		} else {
			DebugLog("Fire = 1 + (([Ability Fire] + [Attacker Fire]) / 100.0f) * (100 - [Target FireRegist]) / 100.0f = " + fire);
			DebugLog("Ice = 1 + (([Ability Ice] + [Attacker Ice]) / 100.0f) * (100 - [Target IceRegist]) / 100.0f = " + ice);
			DebugLog("Thunder = 1 + (([Ability Thunder] + [Attacker Thunder]) / 100.0f) * (100 - [Target ThunderRegist]) / 100.0f = " + thunder);
			DebugLog("Wind = 1 + (([Ability Wind] + [Attacker Wind]) / 100.0f) * (100 - [Target WindRegist]) / 100.0f = " + wind);
			DebugLog("Light = 1 + (([Ability Light] + [Attacker Light]) / 100.0f) * (100 - [Target LightRegist]) / 100.0f = " + light);
			DebugLog("Dark = 1 + (([Ability Dark] + [Attacker Dark]) / 100.0f) * (100 - [Target DarkRegist]) / 100.0f = " + dark);
		}

		// 値が1.0以下なら1.0にする
		if (fire < 1.0f) {
			fire = 1.0f;
			DebugLog("(Fire < 1) -> Fire = 1");
		}
		if (ice < 1.0f) {
			ice = 1.0f;
			DebugLog("(Ice < 1) -> Ice = 1");
		}
		if (thunder < 1.0f) {
			thunder = 1.0f;
			DebugLog("(Thunder < 1) -> Thunder = 1");
		}
		if (wind < 1.0f) {
			wind = 1.0f;
			DebugLog("(Wind < 1) -> Wind = 1");
		}
		if (light < 1.0f) {
			light = 1.0f;
			DebugLog("(Light < 1) -> Light = 1");
		}
		if (dark < 1.0f) {
			dark = 1.0f;
			DebugLog("(Dark < 1) -> Dark = 1");
		}

		// "マジックソード(味方)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// "マジックソード(パーティ)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// 各属性の値が0より大きい場合は弱点属性
		if ((ability.FIRE + attacker.FIRE * zero) > 0) {
			// The revision test uses the same combined value as the formula, so a standalone
			// ability ignores the attacker's elements here too.
			fire *= fireRevision;
			DebugLog("Fire = Fire * [Target FireDebuffRev] = " + fire);
		}

		if ((ability.ICE + attacker.ICE * zero) > 0) {
			ice *= iceRevision;
			DebugLog("Ice = Ice * [Target IceDebuffRev] = " + ice);
		}

		if ((ability.THUNDER + attacker.THUNDER * zero) > 0) {
			thunder *= thunderRevision;
			DebugLog("Thunder = Thunder * [Target ThunderDebuffRev] = " + thunder);
		}

		if ((ability.WIND + attacker.WIND * zero) > 0) {
			wind *= windRevision;
			DebugLog("Wind = Wind * [Target WindDebuffRev] = " + wind);
		}

		if ((ability.LIGHT + attacker.LIGHT * zero) > 0) {
			light *= lightRevision;
			DebugLog("Light = Light * [Target LightDebuffRev] = " + light);
		}

		if ((ability.DARK + attacker.DARK * zero) > 0) {
			dark *= darkRevision;
			DebugLog("Dark = Dark * [Target DarkDebuffRev] = " + dark);
		}

		// 各属性倍率を掛け合わせて属性倍率を計算
		float result = fire * ice * thunder * wind * light * dark;
		DebugLog("\nAttack Ratio = [Fire] * [Ice] * [Thunder] * [Wind] * [Light] * [Dark] = " + result);

		DebugLog("\nFinal Attack Ratio = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 属性攻撃アビリティ(ブレイクサイト専用)の攻撃比率を算出します。
	/// </summary>
	/// <param name="ability">アビリティ</param>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>攻撃比率</returns>
	private static float GetBreakSightElementAttackRatio(Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		// Break-sight element multiplier: the same combination as GetAbilityElementAttackRatio,
		// but every element uses one constant resistanceRatio chosen by weapon category instead of
		// the target's resistances. Debuff revisions on the target still apply.
		DebugLog("\n---Get BreakSight Element Attack Ratio---\n");

		// 表示
		DebugLog("Ability");
		DebugLog(" >>>> StandAlone  : " + ability.standAlone);
		DebugLog(" >>>> Fire    : " + ability.FIRE);
		DebugLog(" >>>> Ice     : " + ability.ICE);
		DebugLog(" >>>> Thunder : " + ability.THUNDER);
		DebugLog(" >>>> Wind    : " + ability.WIND);
		DebugLog(" >>>> Light   : " + ability.LIGHT);
		DebugLog(" >>>> Dark    : " + ability.DARK);
		DebugLog(string.Empty);

		DebugLog("Attacker");
		DebugLog(" >>>> Fire    : " + attacker.FIRE);
		DebugLog(" >>>> Ice     : " + attacker.ICE);
		DebugLog(" >>>> Thunder : " + attacker.THUNDER);
		DebugLog(" >>>> Wind    : " + attacker.WIND);
		DebugLog(" >>>> Light   : " + attacker.LIGHT);
		DebugLog(" >>>> Dark    : " + attacker.DARK);
		DebugLog(string.Empty);

		// 対象のデバフ修正値
		float fireRevision = target.GetElementDebuffRevision(AbilityElement.Fire);
		float iceRevision = target.GetElementDebuffRevision(AbilityElement.Ice);
		float thunderRevision = target.GetElementDebuffRevision(AbilityElement.Thunder);
		float windRevision = target.GetElementDebuffRevision(AbilityElement.Wind);
		float lightRevision = target.GetElementDebuffRevision(AbilityElement.Light);
		float darkRevision = target.GetElementDebuffRevision(AbilityElement.Dark);

		// 表示
		DebugLog("Target");
		DebugLog(" >>>> FireDebuffRev    : " + fireRevision);
		DebugLog(" >>>> IceDebuffRev     : " + iceRevision);
		DebugLog(" >>>> ThunderDebuffRev : " + thunderRevision);
		DebugLog(" >>>> WindDebuffRev    : " + windRevision);
		DebugLog(" >>>> LightDebuffRev   : " + lightRevision);
		DebugLog(" >>>> DarkDebuffRev    : " + darkRevision + "\n");

		int resistanceRatio = 0;
		if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			resistanceRatio = Database<GameConstantDatabase, GameConstantData>.Get("BREAK_SIGHT_ELEMENT_RESISTANCE_RATIO_MAGICALGUN").IntValue;
		} else {
			resistanceRatio = Database<GameConstantDatabase, GameConstantData>.Get("BREAK_SIGHT_ELEMENT_RESISTANCE_RATIO").IntValue;
		}

		DebugLog("ResistanceRatio = " + resistanceRatio + "\n");

		int zero = 1;
		if (ability.standAlone) {
			zero = 0;
		}

		// 属性倍率計算
		float fire = 1.0f + ((ability.FIRE + attacker.FIRE * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;
		// Example: ability plus attacker ice of 40 with resistanceRatio 25 gives 1 + 0.4 * 0.75 =
		// 1.3.
		float ice = 1.0f + ((ability.ICE + attacker.ICE * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;
		float thunder = 1.0f + ((ability.THUNDER + attacker.THUNDER * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;
		float wind = 1.0f + ((ability.WIND + attacker.WIND * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;
		float light = 1.0f + ((ability.LIGHT + attacker.LIGHT * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;
		float dark = 1.0f + ((ability.DARK + attacker.DARK * zero) / 100.0f) * (100 - resistanceRatio) / 100.0f;

		// 表示
		if (ability.standAlone) {
			DebugLog("Fire = 1 + ([Ability Fire] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + fire);
			DebugLog("Ice = 1 + ([Ability Ice] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + ice);
			DebugLog("Thunder = 1 + ([Ability Thunder] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + thunder);
			DebugLog("Wind = 1 + ([Ability Wind] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + wind);
			DebugLog("Light = 1 + ([Ability Light] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + light);
			DebugLog("Dark = 1 + ([Ability Dark] / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + dark);
		} else {
			DebugLog("Fire = 1 + (([Ability Fire] + [Attacker Fire]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + fire);
			DebugLog("Ice = 1 + (([Ability Ice] + [Attacker Ice]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + ice);
			DebugLog("Thunder = 1 + (([Ability Thunder] + [Attacker Thunder]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + thunder);
			DebugLog("Wind = 1 + (([Ability Wind] + [Attacker Wind]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + wind);
			DebugLog("Light = 1 + (([Ability Light] + [Attacker Light]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + light);
			DebugLog("Dark = 1 + (([Ability Dark] + [Attacker Dark]) / 100.0f) * (100 - [ResistanceRatio]) / 100.0f = " + dark);
		}

		// 値が1.0以下なら1.0にする
		if (fire < 1.0f) {
			fire = 1.0f;
			DebugLog("(Fire < 1) -> Fire = 1");
		}
		if (ice < 1.0f) {
			ice = 1.0f;
			DebugLog("(Ice < 1) -> Ice = 1");
		}
		if (thunder < 1.0f) {
			thunder = 1.0f;
			DebugLog("(Thunder < 1) -> Thunder = 1");
		}
		if (wind < 1.0f) {
			wind = 1.0f;
			DebugLog("(Wind < 1) -> Wind = 1");
		}
		if (light < 1.0f) {
			light = 1.0f;
			DebugLog("(Light < 1) -> Light = 1");
		}
		if (dark < 1.0f) {
			dark = 1.0f;
			DebugLog("(Dark < 1) -> Dark = 1");
		}

		// "マジックソード(味方)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// "マジックソード(パーティ)"使用中なら攻撃比率を補正
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
			DebugLog("\nMagicSword Attack Before = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
			MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
			fire += fire * buff.Intensity / 100.0f;
			ice += ice * buff.Intensity / 100.0f;
			thunder += thunder * buff.Intensity / 100.0f;
			DebugLog("MagicSword Attack After  = [Fire] = " + fire + "[Ice] = " + ice + "[Thunder] = " + thunder);
		}

		// 各属性の値が0より大きい場合は弱点属性
		if ((ability.FIRE + attacker.FIRE * zero) > 0) {
			fire *= fireRevision;
			DebugLog("Fire = Fire * [Target FireDebuffRev] = " + fire);
		}

		if ((ability.ICE + attacker.ICE * zero) > 0) {
			ice *= iceRevision;
			DebugLog("Ice = Ice * [Target IceDebuffRev] = " + ice);
		}

		if ((ability.THUNDER + attacker.THUNDER * zero) > 0) {
			thunder *= thunderRevision;
			DebugLog("Thunder = Thunder * [Target ThunderDebuffRev] = " + thunder);
		}

		if ((ability.WIND + attacker.WIND * zero) > 0) {
			wind *= windRevision;
			DebugLog("Wind = Wind * [Target WindDebuffRev] = " + wind);
		}

		if ((ability.LIGHT + attacker.LIGHT * zero) > 0) {
			light *= lightRevision;
			DebugLog("Light = Light * [Target LightDebuffRev] = " + light);
		}

		if ((ability.DARK + attacker.DARK * zero) > 0) {
			dark *= darkRevision;
			DebugLog("Dark = Dark * [Target DarkDebuffRev] = " + dark);
		}

		// 各属性倍率を掛け合わせて属性倍率を計算
		float result = fire * ice * thunder * wind * light * dark;
		DebugLog("\nAttack Ratio = [Fire] * [Ice] * [Thunder] * [Wind] * [Light] * [Dark] = " + result);

		DebugLog("\nFinal Attack Ratio = " + result + "\n");
		DebugLog("-----------------\n");

		return result;
	}

	/// <summary>
	/// 物理攻撃の最終ダメージを算出します。
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <param name="physicalAttackValue">物理攻撃力</param>
	/// <param name="physicalAttackRatio">物理攻撃比率</param>
	/// <param name="elementAttackRatio">属性攻撃比率</param>
	/// <returns>最終ダメージ</returns>
	private static int GetFinalMeleeDamage(CombatAttributes attacker, CombatAttributes target, float physicalAttackValue, float physicalAttackRatio, float elementAttackRatio)
	{
		// Combines the three inputs into an integer damage. The product is truncated, a random
		// bonus from 0 up to and including STR (INT for MagicalGun) is added when the truncated
		// value exceeds 1, and a negative result becomes 0. Example: 170 * 1.5 * 1.21 = 308.55
		// truncates to 308, which ends between 308 and 308 + STR.
		DebugLog("\n---Get Final Melee Damage---\n");

		DebugLog("PhysicalAttackValue = " + physicalAttackValue);
		DebugLog("PhysicalAttackRatio = " + physicalAttackRatio);
		DebugLog("ElementAttackRatio = " + elementAttackRatio + "\n");
		DebugLog("Attacker");

		if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			DebugLog(" >>>> Intelligence : " + attacker.INT + "\n");
		} else {
			DebugLog(" >>>> Strength     : " + attacker.STR + "\n");
		}

		// 特別なダメージ計算が必要であればここを修正
		// (攻撃力 * 攻撃比率 * 属性比率)
		int damage = (int)(physicalAttackValue * physicalAttackRatio * elementAttackRatio);
		DebugLog("Damage = (int)([PhysicalAttackValue] * [PhysicalAttackRatio] * [ElementAttackRatio]) = " + damage);

		// Damage <= 1
		if(damage <= 1) {

		}
		// 武器によっては計算を分ける
		else if (attacker.weaponCategory == WeaponCategory.MagicalGun) {
			// The empty branch above leaves damage of 1 or less without the stat bonus, so a fully
			// resisted hit stays at 0 or 1 instead of being lifted by a random roll.
			damage += UnityEngine.Random.Range(0, attacker.INT + 1);
			DebugLog("Damage = Damage + Random(0, " + (attacker.INT + 1) + ") = " + damage);
		} else {
			damage += UnityEngine.Random.Range(0, attacker.STR + 1);
			DebugLog("Damage = Damage + Random(0, " + (attacker.STR + 1) + ") = " + damage);
		}

		DebugLog(string.Empty);

		// ダメージが0以下なら0にする
		if (damage < 0) {
			// A negative value can only come from a negative product, e.g. an attack ratio pushed
			// below 0 by the random subtraction in GetPhysicalAttackRatio.
			damage = 0;
			DebugLog("(Damage < 0) -> Damage = 0");
		}
		DebugLog("\nFinal Damage = " + damage + "\n");
		DebugLog("-----------------\n");

		return damage;
	}

	/// <summary>
	/// 物理攻撃が効果範囲であるなら、ダメージ量を増減します。
	/// </summary>
	/// <param name="damage">元ダメージ</param>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">防御者</param>
	/// <returns>増減するダメージ量</returns>
	private static int ReflectDamageSpecificEffect(int damage, CombatAttributes attacker, CombatAttributes target)
	{
		// Applies the attacker's specific-effect bonus against this target, as returned by
		// GetSpecificEffectAddValue. A positive value scales damage by (100 + value) / 100 and
		// truncates; zero or negative returns the damage unchanged. Callers compare the result
		// with their input to decide whether to play the extra hit effect. Example: 200 damage
		// with value 25 gives 250.
		DebugLog("\n---Reflect Damage Specific Effect---\n");
		DebugLog("Damage = " + damage + "\n");

		int retDamage = damage;

		// 加算のPKと判定
		int add_value = attacker.thisCharacter.GetSpecificEffectAddValue(target.thisCharacter);

		// 加算が0より大きければ
		if (add_value > 0) {
			// ダメージを増加
			retDamage = (int)(damage * (100 + add_value) / 100.0f);

			DebugLog("AddValue = " + add_value);
			DebugLog("Damage = [Damage] * (100 + [AddValue]) / 100 = " + retDamage);
		} else {
			DebugLog("Not Specific Effect!");
		}

		DebugLog("\nReflect After Damage = " + retDamage + "\n");
		DebugLog("-----------------\n");

		return retDamage;
	}

	/// <summary>
	/// Adds the extra hits of the attacker's En buffs. Each active buff deals finalDamage *
	/// intensity / 100 * (100 - resistance) / 100, truncated and clamped at 0, written to the
	/// target's HP as its own hit with its own effect and damage number. The six elemental En buffs
	/// apply whenever active; the cut, penetration and shock ones only with a sword, spear or
	/// MagicalGun respectively, and several active buffs all apply. Example: final damage 300,
	/// intensity 20 and fire resistance 50 give 30 extra fire damage.
	/// </summary>
	private static void AddMeleeEnBuffDamage(int finalDamage, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		DebugLog("\n---Reflect Damage En Buff---\n");

		DebugLog("FinalDamage = " + finalDamage + "\n");

		// Added to every delay below but never changed, so all extra numbers appear at the same
		// moment.
		float addEffectWait = 0.0f;

		// "エンファイア(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enfire)) {
			Enfire buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enfire) as Enfire;
			// 元ダメージ * 効果量 * (100 - 炎耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Fire)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				// Only a resistance above 100 can push the amount below 0; the clamp keeps
				// ReflectDamageInHp from raising HP with it.
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Fire Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			// These coroutines run on the attacker's MonoBehaviour, so Unity stops them if the
			// attacker's GameObject is deactivated or destroyed before the delay ends.
			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// "エンブリザド(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enblizzard)) {
			Enblizzard buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enblizzard) as Enblizzard;
			// 元ダメージ * 効果量 * (100 - 氷耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Ice)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Ice Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// "エンサンダー(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enthunder)) {
			Enthunder buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enthunder) as Enthunder;
			// 元ダメージ * 効果量 * (100 - 雷耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Thunder)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Thunder Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// "エンエアロ(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enaero)) {
			Enaero buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enaero) as Enaero;
			// 元ダメージ * 効果量 * (100 - 風耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Wind)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Wind Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// "エンスライト(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enlight)) {
			Enlight buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enlight) as Enlight;
			// 元ダメージ * 効果量 * (100 - 光耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Light)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Light Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// "エンダーク(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Endark)) {
			Endark buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Endark) as Endark;
			// 元ダメージ * 効果量 * (100 - 闇耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.GetElementResistance(AbilityElement.Dark)) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Dark Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// 武器が剣 && "エンソード(味方)"使用中
		if (attacker.weaponCategory == WeaponCategory.Sword && attacker.thisCharacter.IsEnableBuff(BattleBuffType.Ensword)) {
			// The weapon-bound En buffs read the target's raw resistance fields directly instead
			// of GetElementResistance.
			Ensword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Ensword) as Ensword;
			// 元ダメージ * 効果量 * (100 - 斬耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.CUT_RESISTANCE) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Cut Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// 武器が槍 && "エンスピア(味方)"使用中
		if (attacker.weaponCategory == WeaponCategory.Spear && attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enspear)) {
			Enspear buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enspear) as Enspear;
			// 元ダメージ * 効果量 * (100 - 貫耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.PENETRATION_RESISTANCE) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Penetration Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		// 武器が魔銃 && "エンバレット(味方)"
		if (attacker.weaponCategory == WeaponCategory.MagicalGun && attacker.thisCharacter.IsEnableBuff(BattleBuffType.Enbullet)) {
			Enbullet buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Enbullet) as Enbullet;
			// 元ダメージ * 効果量 * (100 - 打耐性) / 100
			int addDamage = (int)(finalDamage * (buff.Intensity / 100.0f) * (100 - target.SHOCK_RESISTANCE) / 100.0f);
			// マイナスなら0
			if (addDamage < 0) {
				addDamage = 0;
			}
			// ダメージ表示
			DebugLog("Shock Add Damage = " + addDamage);
			//HPに反映
			ReflectDamageInHp(target, addDamage);

			attacker.StartCoroutine(AddMeleeAttackEnBuffHitEffect(attacker.thisCharacter, target.thisCharacter, buff, wait + addEffectWait));
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, addDamage, wait + addEffectWait, false, false, false, false));
		}

		DebugLog("-----------------\n");
	}

	/// <summary>
	/// If the ChargeAttack buff is on, looks up the auto-ability slot entry with abilityID 7201 and
	/// raises damage by its VARIABLE_2 as a percentage, truncating. Example: 400 damage with
	/// VARIABLE_2 30 gives 520. Without the buff, or when no slot carries that ID, the damage comes
	/// back unchanged; the PlayerCharacterOnMission component is read only once the buff is
	/// confirmed.
	/// </summary>
	private static int ChargeAttack(int damage, CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---ChargeAttack---\n");

		// アビリティ「チャージアタック」がセットされているかチェック
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.ChargeAttack)) {
			// バフ作成
			PlayerCharacterOnMission playerData = attacker.GetComponent<PlayerCharacterOnMission>();
			Ability ability = null;
			// The loop stops at the first entry with the ID, so a second copy of the same
			// auto-ability has no effect.
			foreach (Ability work in playerData.ability.autoAbilitySlot) {
				if (work.abilityID == 7201) {
					ability = work;
					break;
				}
			}
			if (ability == null) {
				return damage;
			}
			return (int)((damage * (100 + ability.VARIABLE_2)) / 100.0f);
		}

		return damage;
	}

	/// <summary>
	/// Ability counterpart of ChargeAttack: gated by the ChargeAbility buff and reading the
	/// auto-ability with abilityID 7202, with the same (100 + VARIABLE_2) / 100 scaling.
	/// MeleeAbilityElementDamage calls it before its 9999 cap.
	/// </summary>
	private static int ChargeAbility(int damage, CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---ChargeAttack---\n");

		// アビリティ「チャージアビリティ」がセットされているかチェック
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.ChargeAbility)) {

			// バフ作成
			PlayerCharacterOnMission playerData = attacker.GetComponent<PlayerCharacterOnMission>();
			Ability ability = null;
			foreach (Ability work in playerData.ability.autoAbilitySlot) {
				if (work.abilityID == 7202) {
					ability = work;
					break;
				}
			}
			if (ability == null) {
				return damage;
			}
			return (int)((damage * (100 + ability.VARIABLE_2)) / 100.0f);
		}

		return damage;
	}


	/// <summary>
	/// Heals the attacker when the Drain buff is on. The heal is ceil(finalDamage * intensity /
	/// 100), limited by ceil(HP_MAX * DRAIN_HEAL_LIMIT_DAMAGE_RATIO) and by the target's current HP
	/// truncated to int, then raised to at least 1. Callers run it before ReflectDamageInHp, so the
	/// target HP seen here is the value before the hit. Example: damage 500 and intensity 10 give
	/// 50; HP_MAX 1000 with ratio 0.03 limits it to 30; a target at 200 HP leaves 30.
	/// </summary>
	private static void MeleeHealDrain(int finalDamage, CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---Melee Heal Drain---\n");

		// "ドレイン(味方)"使用中
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.Drain)) {
			Drain buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.Drain) as Drain;
			// "(味方最終ダメージ * ドレイン補正値 / 100)、最大HPの上限、ターゲットのHP" の最低値
			int healHP = Mathf.CeilToInt(finalDamage * (buff.Intensity / 100.0f));
			int minHP = Mathf.CeilToInt(attacker.HP_MAX * Database<GameConstantDatabase, GameConstantData>.Get("DRAIN_HEAL_LIMIT_DAMAGE_RATIO").FloatValue);
			healHP = Mathf.Min(healHP, Mathf.Min(minHP, (int)target.HP));
			// The floor of 1 means an active Drain heals at least 1 even for a 0-damage hit or a
			// target already at 0 HP.
			healHP = Mathf.Max(healHP, 1);
			Heal.HealBySpecifiedValue(attacker, healHP);

			DebugLog("Attacker Drain Enable!");
			DebugLog("Attacker Heal = " + healHP);
		}

		DebugLog("-----------------\n");
	}

	/// <summary>
	/// When the AttackCoolTimeCut buff is on and IsFriend() is false, finds the auto-ability with
	/// abilityID 7001 and shortens the cool time of the ability slots. VARIABLE_1 selects the mode:
	/// 0 passes VARIABLE_2 to the rate-based reduction, any other value passes VARIABLE_3 to the
	/// value-based one. Without the buff or that auto-ability nothing changes.
	/// </summary>
	private static void MeleeAttackCoolTimeCut(CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---Attack Cool Time Cut---\n");

		// プレイヤーかつ 「アタッククールタイムカット」セット時
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.AttackCoolTimeCut))
		{
			// スクリプト取得
			PlayerCharacterOnMission playerData = attacker.GetComponent<PlayerCharacterOnMission>();
			// 相棒ならリターン
			if (playerData.IsFriend()) {
				return;
			}

			// バフ作成
			Ability ability = null;
			foreach (Ability work in playerData.ability.autoAbilitySlot) {
				if (work.abilityID == 7001) {
					ability = work;
					break;
				}
			}
			if (ability == null) {
				return;
			}

			if (ability.VARIABLE_1 == 0) {
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					// Every slot in abilitySlots is shortened, not only a slot linked to the
					// attack that triggered it.
					slot.CoolTimeReduceWithRate(ability.VARIABLE_2);
				}
			}
			else
			{
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					slot.CoolTimeReduceWithValue(ability.VARIABLE_3);
				}
			}
			DebugLog("Attack Cool Time Cut done!\n");
		}

		DebugLog("-----------------\n");
	}

	/// <summary>
	/// Same pattern as MeleeAttackCoolTimeCut, gated by KillSightCoolTimeCut and reading the
	/// auto-ability with abilityID 7002; MeleeBreakSightDamage calls it after each break-sight hit.
	/// </summary>
	private static void MeleeKillSightCoolTimeCut(CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---Kill Sight Cool Time Cut done!---\n");

		// プレイヤーかつ 「キルサイトクールタイムカット」セット時
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.KillSightCoolTimeCut))
		{
			// スクリプト取得
			PlayerCharacterOnMission playerData = attacker.GetComponent<PlayerCharacterOnMission>();
			// 相棒ならリターン
			if (playerData.IsFriend()) {
				return;
			}

			// バフ作成
			Ability ability = null;
			foreach (Ability work in playerData.ability.autoAbilitySlot) {
				if (work.abilityID == 7002) {
					ability = work;
					break;
				}
			}
			if (ability == null) {
				return;
			}

			if (ability.VARIABLE_1 == 0) {
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					slot.CoolTimeReduceWithRate(ability.VARIABLE_2);
				}
			}
			else {
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					slot.CoolTimeReduceWithValue(ability.VARIABLE_3);
				}
			}
			DebugLog("Kill Sight Cool Time Cut done!\n");
		}

		DebugLog("-----------------\n");
	}

	/// <summary>
	/// Same pattern again, gated by AbilityKillCoolTimeCut and reading abilityID 7003;
	/// MeleeAbilityElementDamage calls it only when the player's element ability is about to take
	/// the target's last HP.
	/// </summary>
	private static void AbilityKillCoolTimeCut(CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---Ability Kill Cool Time Cut---\n");

		// プレイヤーかつ 「アビリティキルクールタイムカット」セット時
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.AbilityKillCoolTimeCut))
		{
			// スクリプト取得
			PlayerCharacterOnMission playerData = attacker.GetComponent<PlayerCharacterOnMission>();
			// 相棒ならリターン
			if (playerData.IsFriend()) {
				return;
			}

			// バフ作成
			Ability ability = null;
			foreach (Ability work in playerData.ability.autoAbilitySlot) {
				if (work.abilityID == 7003) {
					ability = work;
					break;
				}
			}
			if (ability == null) {
				return;
			}

			if (ability.VARIABLE_1 == 0) {
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					slot.CoolTimeReduceWithRate(ability.VARIABLE_2);
				}
			}
			else {
				// 全アビリティの緩和
				foreach (AbilityController.abilitySlot slot in playerData.ability.abilitySlots) {
					slot.CoolTimeReduceWithValue(ability.VARIABLE_3);
				}
			}
			DebugLog("Ability Kill Cool Time Cut done!\n");
		}

		DebugLog("-----------------\n");
	}

	/// <summary>
	/// バックアタックかどうか判定します。
	/// </summary>
	/// <remarks>
	/// 現在は敵キャラが向きを指定できないので、必ずバックアタックにならないことにします。
	/// </remarks>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">攻撃対象</param>
	/// <returns>攻撃倍率</returns>
	private static float BackAttack(CombatAttributes attacker, CombatAttributes target)
	{
		return 1.0f;
	}

	/// <summary>
	/// Draws a number in [0, 0.99] and reports a critical when the rate is strictly greater.
	/// Example: rate 0.25 succeeds for draws below 0.25; rate 0 never succeeds, and any rate above
	/// 0.99 always does.
	/// </summary>
	private static bool IsCriticalHit(float critRate)
	{
		// 乱数取得
		float rate = UnityEngine.Random.Range(0.0f, 0.99f);

		// クリティカル率から発動するかを抽選する
		if (critRate > rate) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the critical chance for an attack: the attacker's own GetCriticalRate plus the
	/// ability's CRITICAL_RATE when an ability is given (normal attacks pass null), clamped to a
	/// range that depends on who attacks. Example: own 0.1 plus ability 0.15 is 0.25, and with a
	/// maximum of 0.2 the result is 0.2.
	/// </summary>
	public static float GetCriticalRate(Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		DebugLog("\n---Get Critical Rate---\n");

		float minCriticalRate = 0.0f;
		float maxCriticalRate = 0.0f;
		float criticalRate = 0.0f;

		// クリチカルレート確率
		if (attacker.enemyFlag) {
			minCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_MIN_CRITICAL_HIT_RATIO").FloatValue;
			maxCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_MAX_CRITICAL_HIT_RATIO").FloatValue;
		} else if (attacker == MissionController.Instance.thePlayer.attribute) {
			// Range limits are chosen in order: enemies first, then the player's own attributes,
			// then everyone else, which covers partner characters.
			minCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("MIN_CRITICAL_HIT_RATIO").FloatValue;
			maxCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("MAX_CRITICAL_HIT_RATIO").FloatValue;
		} else {
			minCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_MIN_CRITICAL_HIT_RATIO").FloatValue;
			maxCriticalRate = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_MAX_CRITICAL_HIT_RATIO").FloatValue;
		}

		DebugLog("MinCriticalRate = " + minCriticalRate);
		DebugLog("MaxCriticalRate = " + maxCriticalRate);

		criticalRate = attacker.GetCriticalRate();
		DebugLog("CriticalRate = " + criticalRate + "\n");

		// ability dat
		if (ability != null) {
			DebugLog("Ability");
			DebugLog(" >>>> CriticalRate : " + ability.CRITICAL_RATE);
			criticalRate += ability.CRITICAL_RATE;
			DebugLog("CriticalRate = CriticalRate + [Ability CriticalRate] = "+ criticalRate + "\n");
		}

		// 範囲内補正
		if (criticalRate < minCriticalRate) {
			// The floor is applied before the cap, so the cap wins if the two overlap.
			criticalRate = minCriticalRate;
			DebugLog("CriticalRate < MinCriticalRate!");
			DebugLog("CriticalRate(MinCriticalRate) = " + criticalRate);
		}
		if (criticalRate > maxCriticalRate) {
			criticalRate = maxCriticalRate;
			DebugLog("CriticalRate > MaxCriticalRate!");
			DebugLog("CriticalRate(MaxCriticalRate) = " + criticalRate);
		}
		DebugLog("\nFinal Critical Rate = " + criticalRate + "\n");
		DebugLog("-----------------\n");

		return criticalRate;
	}

	/// <summary>
	/// 近接攻撃ダメージを対象に加算します。
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">攻撃される対象</param>
	/// <param name="damage">ダメージ</param>
	/// <param name="critRate">クリティカル発生率</param>
	/// <param name="wait">エフェクト前の待機時間</param>
	/// <returns>クリティカルが起こったかどうか</returns>
	private static bool AddMeleeDamageToTarget(
		CombatAttributes attacker, CombatAttributes target, int damage,
		float critRate, float wait, DamageKind damageKind)
	{
		// Applies a computed melee damage to the target and returns whether a critical was shown.
		// The modifiers run in a set order: critical roll and factor, sleep wake-up, SoulEater
		// recoil, LimitBreakInvincible, partner ratios (skipped for DamageKind.Fix),
		// NinbusBarrier, RevivalBuff, specific effect, ChargeAttack, the 9999 cap, drain and
		// cool-time cut, opening-raid override, ability-kill count, the two Leraje buffs, then the
		// HP write, effects and En-buff extra hits. Moving a step changes what later steps see;
		// drain, for example, uses the damage before the Leraje adjustments.
		bool isEnemy = attacker.enemyFlag;
		bool isPlayer = false;
		MissionController mission = MissionController.Instance;
		// An invincible target returns before any roll, effect or HP change.
		if (target.thisCharacter.IsInvincible()) {
			return false;
		}
		if (attacker == mission.thePlayer.attribute) {
			isPlayer = true;
		}
		// A non-enemy target takes nothing while mission.inBattle is false.
		if ((target.thisCharacter != null) && (target.thisCharacter.enemy_flag == false) && (mission.inBattle == false)) {
			return false;
		}
		PlayerCharacterOnMission attackerPlayerData = attacker.GetComponent<PlayerCharacterOnMission>();

		// The roll happens even when LimitBreakMightyStrike forces the critical below, so it still
		// consumes a random number.
		bool isCritical = IsCriticalHit(critRate);
		// リミットブレイク"抜刀の構え"使用時は確定発動
		if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.LimitBreakMightyStrike)) {
			isCritical = true;
		}

		if (isCritical) {
			float criticalHitFactor;

			// 敵
			if (isEnemy) {
				criticalHitFactor = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_CRITICAL_HIT_FACTOR").FloatValue;
			} else if (isPlayer) {
				criticalHitFactor = Database<GameConstantDatabase, GameConstantData>.Get("CRITICAL_HIT_FACTOR").FloatValue;
			} else {
				criticalHitFactor = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_CRITICAL_HIT_FACTOR").FloatValue;
			}
			// The factor is chosen by attacker kind, and the attacker's CRITICAL_BONUS is added to
			// it before multiplying. Example: factor 1.5 with bonus 0.2 turns 300 into 510.
			damage = (int)(damage * (criticalHitFactor + attacker.CRITICAL_BONUS));
		}

		// ダメージあり＆睡眠かけられてたら解除
		if (damage > 0) {
			// Any positive damage at this point ends the target's Sleep debuff, even if a later
			// step reduces the hit to 0.
			Sleep debuff = target.thisCharacter.GetEnableDebuff(BattleDebuffType.Sleep) as Sleep;
			if(debuff != null) {
				debuff.ForceEndRequest();
			}
		}

		// ソウルイーター有効
		if(attacker.thisCharacter.IsEnableBuff(BattleBuffType.SoulEater)) {
			// SoulEater costs the attacker 5 percent of HP_MAX per hit, truncated, so HP_MAX 1234
			// costs 61. The recoil is written directly, shown as a number on the attacker, and
			// applied even when the hit itself is later reduced to 0.
			int recoil = (int)(attacker.HP_MAX * 0.05f);
			ReflectDamageInHp(attacker, recoil);

			target.thisCharacter.Damaged();

			attacker.StartCoroutine(ShowDamage(attacker.thisCharacter, recoil, wait, false, false, false, false));
		}

		// ターゲットが無敵
		if(target.thisCharacter.IsEnableBuff(BattleBuffType.LimitBreakInvincible)) {
			// LimitBreakInvincible zeroes damage after the critical and SoulEater steps, so those
			// still take place.
			damage = 0;
		}

		// 種別が「FIX」でないなら
		if (damageKind != Damage.DamageKind.Fix) {
			// DamageKind.Fix damage skips the partner scaling entirely.
			float realAddRatio = 1f;

			// 敵キャラが「相棒」に攻撃したときの補正
			if (isEnemy && target != MissionController.Instance.thePlayer.attribute) {
				// An enemy hitting anyone other than the player, i.e. a partner, uses
				// FRIEND_RECIEVE_DAMAGE_RATIO; a non-enemy attacker who is not the player uses
				// FRIEND_ADD_DAMAGE_RATIO; the player hitting an enemy keeps 1.
				realAddRatio = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_RECIEVE_DAMAGE_RATIO").FloatValue;
			}
			// 「相棒」が敵キャラに攻撃するときの補正
			else if (isEnemy == false && isPlayer == false) {
				realAddRatio = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_ADD_DAMAGE_RATIO").FloatValue;
			}

			damage = (int)(damage * realAddRatio);
		}

		// ターゲット：無敵になる代わりに攻撃が4分の1になる
		if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier) && damage > 0) {
			// Integer (damage + 3) / 4 is damage / 4 rounded up, so any positive hit keeps at
			// least 1. Example: 10 gives 3 and 1 gives 1.
			damage = (damage + 3) / 4;
		}

		// 攻撃：被大技ダメージ増加v中
		if(attacker.thisCharacter.IsEnableBuff(BattleBuffType.RevivalBuff)){
			// RevivalBuff on the attacker multiplies by CONTINUE_BUFF_ATTACK_UP_RATIO and
			// truncates.
			damage = (int)(damage * Database<GameConstantDatabase, GameConstantData>.Get("CONTINUE_BUFF_ATTACK_UP_RATIO").FloatValue);
		}

		bool spechialDamageFlag = false;
		// The value before the specific effect is kept so the extra hit effect is played only when
		// ReflectDamageSpecificEffect changed the number.
		int damageOrigin = damage;
		damage = ReflectDamageSpecificEffect(damage, attacker, target);

		if (damage != damageOrigin) {
			spechialDamageFlag = true;
		}

		// チャージアタック
		damage = ChargeAttack(damage, attacker, target);


		// サーバ側で9999制限を付けているらしいので...
		if (damage > 9999) {
			// The cap comes after ChargeAttack and before drain, so drain and the HP write see at
			// most 9999, though the opening-raid override below can go above it.
			damage = 9999;
		}

		// ドレイン
		MeleeHealDrain(damage, attacker, target);

		// 攻撃のクールタイム短縮
		MeleeAttackCoolTimeCut(attacker, target);

		// 見習いか否か
		if (mission.openingRaidBattle && target == mission.thePlayer.attribute) {
			// In the opening raid battle a hit on the player that is below HP_MAX becomes HP_MAX
			// plus two rolls of 0 to 49, and the raid controller's openingRaidBattleCount is reset
			// on every hit on the player.
			if (damage < mission.thePlayer.attribute.HP_MAX) {
				damage = mission.thePlayer.attribute.HP_MAX + UnityEngine.Random.Range(0, 50) + UnityEngine.Random.Range(0, 50);
			}
			(RaidMissionController.Instance as RaidMissionController).openingRaidBattleCount = 0;
		}

		if (isPlayer) {
			// The player's Ability and DamageKind.Fix hits count as ability kills when the damage
			// at this point reaches the target's remaining positive HP; the check runs before the
			// Leraje adjustments and the HP write.
			if ((damageKind == Damage.DamageKind.Ability || damageKind == Damage.DamageKind.Fix) &&
				(0 < target.HP && target.HP <= damage)) {
				mission.AddAbilityKillCount();
				target.StartCoroutine(ShowKillResultObject(Damage.KillResult.AbilityKill, target.thisCharacter, 0f, 0));
			}
		}

		bool isDamageApply = true;
		if(target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnPhysical) && damage > 0) {
			// LerajeReturnPhysical stores damage times ARMOR_ZERO_MAX_KONOHA_DAMAGE_PARCENT in the
			// target's reflect_damage, zeroes the hit, suppresses the damage number and shows
			// Charge instead. Because damage is now 0, the LerajeReturnElement branch below is
			// skipped.
			target.reflect_damage += damage * Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_PARCENT").FloatValue;
			damage = 0;
			isDamageApply = false;
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Charge, target.thisCharacter, 0.0f, 0));
		}

		if(target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnElement) && damage > 0) {
			// LerajeReturnElement acts as a percentage guard: a guard value below 100 removes that
			// share with integer math (300 with 40 gives 300 - 120 = 180), while 100 or more
			// blocks everything and shows Block without its sound.
			if(Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue < 100) {
				damage -= damage * Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue / 100;
				if(damage < 0) {
					damage = 0;
				}
			} else {
				damage = (int)(0);
				isDamageApply = false;
				target.StartCoroutine(ShowAttackResultObject(AttackResult.BlockedNoSE, target.thisCharacter, 0.0f, 0));
			}
		}

		// ダメージがなければクリティカルも出さない
		if (damage <= 0) {
			// A hit that ends at 0 never reports or displays a critical.
			isCritical = false;
		}

		// HP反映
		ReflectDamageInHp(target, damage);

		// ダメージ受け状態にする
		target.thisCharacter.Damaged();

		// 通常攻撃によるヒットエフェクト
		if (attackerPlayerData) {
			// Attackers with PlayerCharacterOnMission play the hit effect, charge their own limit
			// break and call KillTheEnemy; for other attackers the target's limit break charges
			// instead.
			attacker.StartCoroutine(AddMeleeAttackHitEffect(attacker.thisCharacter, target.thisCharacter, wait, attacker.weaponCategory, isCritical));
			attacker.limitBreak.ChargeByHit();
			attackerPlayerData.KillTheEnemy();
		} else {
			target.limitBreak.ChargeByMeleeDamage();
		}

		// ダメージ表示エフェクト
		if(isDamageApply) {
			// The number and the damage effect appear only if no Leraje buff swallowed the hit;
			// the effect waits 0.08 s longer than the number.
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, damage, wait, false, false, false, false));
			// ダメージ反映エフェクト
			attacker.StartCoroutine(AddMeleeAttackDamageEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
			// 追加攻撃エフェクト
			if (spechialDamageFlag) {
				attacker.StartCoroutine(AddMeleeAttackSpecificHitEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
			}
		}

		// エン○○○の追加ダメージ
		AddMeleeEnBuffDamage(damage, attacker, target, wait + Database<GameConstantDatabase, GameConstantData>.Get("EN_BUFF_SHOW_DAMAGE_EFFECT_WAIT_TIME").FloatValue);

		// The flag returned is the critical after the zero-damage reset; the En-buff extras just
		// above use the same final damage, so a hit zeroed by a Leraje buff or
		// LimitBreakInvincible yields extra hits of 0.
		return isCritical;
	}

	/// <summary>
	/// 近接攻撃によるダメージを与えます。
	/// </summary>
	/// <remarks>
	/// 近接攻撃ダメージを対象に与える関数です対象のHP-ダメージの数値になります。
	/// </remarks>
	/// <param name="target">攻撃対象</param>
	public static Damage.AttackResult MeleeAttackDamage(CombatAttributes attacker, CombatAttributes target, float wait = 0f, float rate = 0f)
	{
		// Normal melee attack. Invincible targets are blocked; otherwise accuracy goes through
		// HitOrMiss and guard through IsBlocked. A hit builds damage from GetPhysicalAttackRatio,
		// GetPhysicalAttack and GetElementAttackRatio, scales it by (1 + rate) and hands it to
		// AddMeleeDamageToTarget with the attacker's critical rate. Example: final damage 300 with
		// rate 0.2 becomes 360 before the per-target steps.
		ClearDebugLog();
		DebugLog("---Melee Attack Damage---\n");
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;

		// 攻撃が効かないDebuff
		if (target.thisCharacter.IsInvincible()) {
			// Invincibility yields Blocked without any floating text, unlike the guard branch
			// below.
			result = AttackResult.Blocked;
			DebugLog("Target Is Invincible!");
		} else {
			int attackPower = 0;
			float accuracy = 0.0f;

			// 攻撃力を取得
			DebugLog("Attacker");
			DebugLog(" >>>> AttackPower : " + (int)attacker.GetAttackPower());
			DebugLog(" >>>> Accuracy    : " + attacker.GetAttackAccuracy() + "\n");
			// Attack power is truncated to int before it feeds the attack ratio.
			attackPower = (int)attacker.GetAttackPower();
			accuracy = attacker.GetAttackAccuracy();
			DebugLog("AttackPower = [Attacker AttackPower] = " + attackPower);
			DebugLog("Accuracy = [Attacker Accuracy] = " + accuracy);

			// 攻撃外れ判定
			if (HitOrMiss(attacker, target, accuracy) == false && !MissionController.Instance.openingRaidBattle) {
				{
					// During the opening raid battle a failed roll does not stop the attack,
					// although HitOrMiss has already started its Miss text.
					result = AttackResult.Miss;
					DebugLog("Miss!");
				}
			}
			// ガード判定
			else if (IsBlocked(target)) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Blocked;
				DebugLog("Target Is Blocked!");
			}
			// 攻撃がヒット
			else {
				target.thisCharacter.whoAttacked = attacker.gameObject;
				// Clearing damagedAbility records that no ability caused this hit.
				target.thisCharacter.damagedAbility = null;
				// 攻撃比率、攻撃倍率、属性倍率を計算
				float realAttackRatio = GetPhysicalAttackRatio(attacker, target, attackPower);
				float realAttack = GetPhysicalAttack(attacker, target);
				float elementAttackRatio = GetElementAttackRatio(attacker, target);

				DebugLog("PhysicalAttack = " + realAttack);
				DebugLog("PhysicalAttackRatio = " + realAttackRatio);
				DebugLog("ElementAttackRatio = " + elementAttackRatio + "\n");

				// ダメージ計算
				int finalDamage = (int)(GetFinalMeleeDamage(attacker, target, realAttack, realAttackRatio, elementAttackRatio) * (1f + rate));
				{
					// クリチカル
					float critica = GetCriticalRate(null, attacker, target);
					// ダメージを反映させる(戻り値でクリティカルが起こったかわかる)
					bool isCritical = AddMeleeDamageToTarget(attacker, target, finalDamage, critica, wait, DamageKind.Normal);
					// クリチカルが起こったなら
					if (isCritical) {
						// Only the normal-attack path shows the Critical text; the ability path
						// returns Crit without it.
						target.StartCoroutine(ShowAttackResultObject(AttackResult.Crit, target.thisCharacter, 0.0f, 0));
						result = AttackResult.Crit;
						DebugLog("Critical Hit!");
					} else {
						result = AttackResult.Hit;
						DebugLog("Hit!");
					}
				}
			}
		}
		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("white");

		return result;
	}

	/// <summary>
	/// 近接ability攻撃力でダメージを与えます。
	/// </summary>
	/// <remarks>
	/// アビリティダメージを対象に与える関数です対象のHP-ダメージの数値になります。
	/// </remarks>
	/// <param name="target">攻撃対象</param>
	public static Damage.AttackResult MeleeAbilityDamage(AttackType attackType, Ability ability, CombatAttributes attacker, CombatAttributes target)
	{
		// Overload with no delay, no random number placement and visible result texts.
		return MeleeAbilityDamage(attackType, ability, attacker, target, 0.0f);
	}

	/// <summary>
	/// Routes to the physical or element ability path by attackType; any other value returns
	/// AttackResult.None.
	/// </summary>
	public static Damage.AttackResult MeleeAbilityDamage(AttackType attackType, Ability ability, CombatAttributes attacker, CombatAttributes target, float wait, bool randomPositionFlag = false, bool attackResultTextHide = false)
	{
		AttackResult result = AttackResult.None;

		switch (attackType) {
			case Damage.AttackType.Physical:
				result = MeleeAbilityPhysicalDamage(ability, attacker, target, wait);
				break;
			case Damage.AttackType.Element:
				result = MeleeAbilityElementDamage(ability, attacker, target, wait, randomPositionFlag, attackResultTextHide);
				break;
			default:
				break;
		}

		return result;
	}

	/// <summary>
	/// 近接アビリティ(物理)攻撃力でダメージを与えます。
	/// </summary>
	/// <param name="ability">アビリティの参照</param>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">攻撃対象</param>
	/// <param name="wait">エフェクト前の待機時間</param>
	private static Damage.AttackResult MeleeAbilityPhysicalDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		// Physical ability attack. Gates run in order: a range-only target hit by a non-range
		// ability either dodges (Dodge, for which ShowAttackResultObject creates no text) or is
		// reported as NotRangeDamageDodge; then invincibility, the hit roll and guard. A hit uses
		// the ability-aware attack value and element ratio, passes DamageKind.Ability so partner
		// scaling and ability-kill counting apply, and adds to AbilityManager's hit count when the
		// player attacks.
		ClearDebugLog();
		DebugLog("---Melee Ability Physical Damage---\n");
		DebugLog("AbilityID = " + ability.abilityID);
		DebugLog("AbilityName = " + ability.abilityName);
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;

		if (target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false) {
			///ダメージは受けないかつダメージがない属性攻撃は回避扱い
			if(target.thisCharacter.IsDodge()) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Dodge, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Dodge;
				DebugLog("Target Is Dodge!");
			} else {
				result = AttackResult.NotRangeDamageDodge;
				DebugLog("Target Is NotRangeDamageDodge!");
			}
		}
		// 攻撃が効かないDebuff
		else if (target.thisCharacter.IsInvincible()) {
			result = AttackResult.Blocked;
			DebugLog("Target Is Invincible!");
		} else {
			int attackPower = 0;
			float accuracy = 0.0f;

			DebugLog("Ability");
			DebugLog(" >>>> StandAlone  : " + ability.standAlone);
			DebugLog(" >>>> AttackPower : " + ability.ATTACK_POWER);
			DebugLog(" >>>> Accuracy    : " + ability.ACCURACY);
			DebugLog(string.Empty);
			DebugLog("Attacker");
			DebugLog(" >>>> AttackPower : " + (int)attacker.GetAttackPower());
			DebugLog(" >>>> Accuracy    : " + attacker.GetAttackAccuracy() + "\n");

			// アビリティのみの効果か
			if (ability.standAlone) {
				// standAlone abilities use only their own power and accuracy; others add the
				// attacker's. Example: ability power 80 plus attacker power 220 gives 300.
				attackPower = ability.ATTACK_POWER;
				accuracy = ability.ACCURACY;

				DebugLog("AttackPower = [Ability AttackPower] = " + attackPower);
				DebugLog("Accuracy = [Ability Accuracy] = " + accuracy);
			} else {
				attackPower = ability.ATTACK_POWER + (int)attacker.GetAttackPower();
				accuracy = attacker.GetAttackAccuracy() + ability.ACCURACY;

				DebugLog("AttackPower = [Ability AttackPower] + [Attacker AttackPower] = " + attackPower);
				DebugLog("Accuracy = [Ability Accuracy] + [Attacker Accuracy] = " + accuracy);
			}

			// 攻撃外れ判定
			if (HitOrMiss(attacker, target, accuracy) == false && !MissionController.Instance.openingRaidBattle) {
				{
					result = AttackResult.Miss;
					DebugLog("Miss!");
				}
			}
			// ガード判定
			else if (IsBlocked(target)) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Blocked;
				DebugLog("Target Is Blocked!");
			}
				// 攻撃がヒット
			else {
				target.thisCharacter.whoAttacked = attacker.gameObject;
				// Unlike the normal attack, the ability is recorded as the cause of the damage.
				target.thisCharacter.damagedAbility = ability;
				// 攻撃比率、攻撃倍率、属性倍率を計算
				float realAttackRatio = GetPhysicalAttackRatio(attacker, target, attackPower);
				float realAttack = GetAbilityPhysicalAttack(ability, attacker, target);
				// The ability's magic element values feed the element multiplier here, boosting
				// physical damage instead of dealing separate magic damage.
				float elementAttackRatio = GetAbilityElementAttackRatio(ability, attacker, target);

				DebugLog("PhysicalAttack = " + realAttack);
				DebugLog("PhysicalAttackRatio = " + realAttackRatio);
				DebugLog("ElementAttackRatio = " + elementAttackRatio + "\n");

				// ダメージ計算
				int finalDamage = GetFinalMeleeDamage(attacker, target, realAttack, realAttackRatio, elementAttackRatio);
				{
					// クリチカル
					float critica = GetCriticalRate(ability, attacker, target);
					// ダメージを反映させる(戻り値でクリティカルが起こったかわかる)
					bool isCritical = AddMeleeDamageToTarget(attacker, target, finalDamage, critica, wait, DamageKind.Ability);
					// The hit count grows after the damage step whether or not the damage ended at
					// 0.
					if (attacker == MissionController.Instance.thePlayer.attribute) {
						AbilityManager.Instance.AddHitCount ();
					}
					// クリチカルが起こったなら
					if (isCritical) {
						result = AttackResult.Crit;
						DebugLog("Critical Hit!");
					} else {
						result = AttackResult.Hit;
						DebugLog("Hit!");
					}
				}
			}
		}

		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("yellow");

		return result;
	}

	/// <summary>
	/// 近接アビリティ(属性)攻撃力でダメージを与えます。
	/// </summary>
	/// <param name="ability">アビリティの参照</param>
	/// <param name="attacker">攻撃者</param>
	/// <param name="target">攻撃対象</param>
	/// <param name="wait">エフェクト前の待機時間</param>
	private static Damage.AttackResult  MeleeAbilityElementDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait, bool randomPositionFlag = false, bool attackResultTextHide = false)
	{
		// Element ability attack, with all post-processing inline instead of
		// AddMeleeDamageToTarget. Gates: range-only target, invincibility, magic barrier, guard,
		// and a non-enemy target outside battle; there is no hit roll. A hit computes a magic
		// ratio and a damage for each element the ability carries, sums them with a random INT
		// bonus, then applies partner scaling, NinbusBarrier, DragonRiderFlight, RevivalBuff,
		// specific effect, ChargeAbility, the 9999 cap and the Leraje buffs before writing HP. The
		// result is AttackResult.Weakness when isNothing survives, otherwise Hit.
		ClearDebugLog();
		DebugLog("---Melee Ability Element Damage---\n");
		DebugLog("AbilityID = " + ability.abilityID);
		DebugLog("AbilityName = " + ability.abilityName);
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;

		MissionController mission = MissionController.Instance;
		bool isEnemy = attacker.enemyFlag;
		// isPlayer compares the attacker with the player's own attributes, so partners count as
		// neither player nor enemy in the scaling below.
		bool isPlayer = attacker == mission.thePlayer.attribute;

		if (target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false) {
			///ダメージは受けないかつダメージがない属性攻撃は回避扱い
			if(target.thisCharacter.IsDodge()) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Dodge, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Dodge;
				DebugLog("Target Is Dodge!");
			} else {
				result = AttackResult.NotRangeDamageDodge;
				DebugLog("Target Is NotRangeDamageDodge!");
			}
		}
		// 攻撃が効かないDebuff
		else if (target.thisCharacter.IsInvincible()) {
			result = AttackResult.Blocked;
			DebugLog("Target Is Invincible!");
		}
		// マジック・バリア判定
		else if (IsMagicBarrier(target)) {
			// Magic barrier is checked before guard, so a target with both shows a single Block
			// text.
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
			result = AttackResult.Blocked;
			DebugLog("Target Is MagicBarrier!");
		}
		// ガード判定
		else if (IsBlocked(target)) {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
			result = AttackResult.Blocked;
			DebugLog("Target Is Blocked!");
		}
		// 敵データかつゲーム開始前はダメージ無し
		else if ((target.thisCharacter != null) && (target.thisCharacter.enemy_flag == false) && (mission.inBattle == false)) {
			// Result None here means the attack was ignored because the battle has not started.
			result = AttackResult.None;
			DebugLog("Not In Battle!");
		} else {
			DebugLog("Ability");
			DebugLog(" >>>> MagicPower   : " + ability.MAGIC_POWER);
			DebugLog(" >>>> Fire         : " + ability.FIRE);
			DebugLog(" >>>> Ice          : " + ability.ICE);
			DebugLog(" >>>> Thunder      : " + ability.THUNDER);
			DebugLog(" >>>> Wind         : " + ability.WIND);
			DebugLog(" >>>> Light        : " + ability.LIGHT);
			DebugLog(" >>>> Dark         : " + ability.DARK);
			DebugLog(string.Empty);
			DebugLog("Attacker");
			DebugLog(" >>>> MagicPower   : " + attacker.GetMagicAttackPower());
			DebugLog(" >>>> Intelligence : " + attacker.INT);
			DebugLog(" >>>> Fire         : " + attacker.FIRE);
			DebugLog(" >>>> Ice          : " + attacker.ICE);
			DebugLog(" >>>> Thunder      : " + attacker.THUNDER);
			DebugLog(" >>>> Wind         : " + attacker.WIND);
			DebugLog(" >>>> Light        : " + attacker.LIGHT);
			DebugLog(" >>>> Dark         : " + attacker.DARK);
			DebugLog(string.Empty);

			int targetFireRegist = target.GetElementResistance(AbilityElement.Fire);
			int targetIceRegist = target.GetElementResistance(AbilityElement.Ice);
			int targetThunderRegist = target.GetElementResistance(AbilityElement.Thunder);
			int targetWindRegist = target.GetElementResistance(AbilityElement.Wind);
			int targetLightRegist = target.GetElementResistance(AbilityElement.Light);
			int targetDarkRegist = target.GetElementResistance(AbilityElement.Dark);

			// 各属性のデバフ修正値
			float fireRevision = target.GetElementDebuffRevision(AbilityElement.Fire);
			float iceRevision = target.GetElementDebuffRevision(AbilityElement.Ice);
			float thunderRevision = target.GetElementDebuffRevision(AbilityElement.Thunder);
			float windRevision = target.GetElementDebuffRevision(AbilityElement.Wind);
			float lightRevision = target.GetElementDebuffRevision(AbilityElement.Light);
			float darkRevision = target.GetElementDebuffRevision(AbilityElement.Dark);

			DebugLog("Target");
			DebugLog(" >>>> MagicDefense  : " + target.GetMagicDefense());
			DebugLog(" >>>> Mind          : " + target.MND);
			DebugLog(" >>>> FireRegist    : " + targetFireRegist);
			DebugLog(" >>>> IceRegist     : " + targetIceRegist);
			DebugLog(" >>>> ThunderRegist : " + targetThunderRegist);
			DebugLog(" >>>> WindRegist    : " + targetWindRegist);
			DebugLog(" >>>> LightRegist   : " + targetLightRegist);
			DebugLog(" >>>> DarkRegist    : " + targetDarkRegist);
			DebugLog(string.Empty);
			DebugLog(" >>>> FireDebuffRev    : " + fireRevision);
			DebugLog(" >>>> IceDebuffRev     : " + iceRevision);
			DebugLog(" >>>> ThunderDebuffRev : " + thunderRevision);
			DebugLog(" >>>> WindDebuffRev    : " + windRevision);
			DebugLog(" >>>> LightDebuffRev   : " + lightRevision);
			DebugLog(" >>>> DarkDebuffRev    : " + darkRevision + "\n");

			// 魔法攻撃力を取得
			float realMagicAttack = 0.0f;
			float realMagicAttackRatio = 0.0f;

			realMagicAttack = ability.MAGIC_POWER + attacker.GetMagicAttackPower();
			// The magic ratio is combined magic power over the target's magic defense, clamped to
			// MIN_MAGIC_RATIO and MAX_MAGIC_RATIO. Example: 100 + 200 = 300 against defense 150
			// gives 2.0 before clamping. A magic defense of 0 with positive power gives infinity,
			// which the cap brings back to MAX_MAGIC_RATIO.
			realMagicAttackRatio = realMagicAttack / target.GetMagicDefense();

			DebugLog("MagicAttack = [Ability MagicPower] + [Attacker MagicPower] = " + realMagicAttack);
			DebugLog("MagicAttackRatio = [MagicAttack] / [Target MagicDefense] = " + realMagicAttackRatio);

			// 魔法比率の最大値、最小値を取得
			float maxMagicRatio = Database<GameConstantDatabase, GameConstantData>.Get("MAX_MAGIC_RATIO").FloatValue;
			float minMagicRatio = Database<GameConstantDatabase, GameConstantData>.Get("MIN_MAGIC_RATIO").FloatValue;

			// maxを越しているか判定
			DebugLog("MaxAttackRatio = " + maxMagicRatio);
			DebugLog("MinAttackRatio = " + minMagicRatio);

			if (realMagicAttackRatio > maxMagicRatio) {
				realMagicAttackRatio = maxMagicRatio;
				DebugLog("MagicAttackRatio > MaxAttackRatio!");
				DebugLog("MagicAttackRatio(MaxAttackRatio) = " + realMagicAttackRatio);
			}
			if (realMagicAttackRatio < minMagicRatio) {
				realMagicAttackRatio = minMagicRatio;
				DebugLog("MagicAttackRatio < MinAttackRatio!");
				DebugLog("MagicAttackRatio(MinAttackRatio) = " + realMagicAttackRatio);
			}

			DebugLog(string.Empty);

			// 知力に応じた攻撃比率の加算
			int attackInt = UnityEngine.Random.Range(1, attacker.INT + 1);
			int targetMnd = UnityEngine.Random.Range(1, target.MND + 1);
			DebugLog("AttackerINT = Random(1, [Attacker Intelligence] + 1) = " + attackInt);
			DebugLog("TargetMND = Random(1, [Target Mind] + 1) = " + targetMnd);
			// Same INT versus MND contest as GetPhysicalAttackRatio but with a constant divisor of
			// 100, applied after the clamp.
			if (attackInt > targetMnd) {
				realMagicAttackRatio += UnityEngine.Random.Range(0.0f, (attackInt - targetMnd) / 100.0f);
				DebugLog("(AttackerINT > TargetMND) = (" + attackInt + " > " + targetMnd + ") = True");
				DebugLog("MagicAttackRatio = MagicAttackRatio + Random(0, (AttackerINT - TargetMND) / 100.0f) = " + realMagicAttackRatio);
			} else {
				realMagicAttackRatio -= UnityEngine.Random.Range(0.0f, 0.1f);
				DebugLog("(AttackerINT > TargetMND) = (" + attackInt + " > " + targetMnd + ") = False");
				DebugLog("MagicAttackRatio = MagicAttackRatio - Random(0, 0.1f) = " + realMagicAttackRatio);
			}

			DebugLog("\nFinal MagicAttack = " + realMagicAttack);
			DebugLog("Final MagicAttackRatio = " + realMagicAttackRatio + "\n");

			// 属性ダメージ計算開始
			bool isNothing = false;
			float fireAttack = 0.0f;
			float iceAttack = 0.0f;
			float thunderAttack = 0.0f;
			float windAttack = 0.0f;
			float lightAttack = 0.0f;
			float darkAttack = 0.0f;
			// Cleared when a DragonRiderFlight or Leraje buff swallows the hit, which suppresses
			// the damage number.
			bool isDamageApply = true;

			// 攻撃属性倍率を計算
			float fireRatio = 1.0f;
			// Ratios for elements the ability lacks stay at 1, so the weak-element test below
			// cannot fire for them, and their damage stays 0.
			float iceRatio = 1.0f;
			float thunderRatio = 1.0f;
			float windRatio = 1.0f;
			float lightRatio = 1.0f;
			float darkRatio = 1.0f;

			// denomi is the sum of the ability's element values and gives each element its share
			// of the magic damage; it is only divided by inside branches where that element's
			// value is positive.
			float denomi = ability.FIRE + ability.ICE + ability.THUNDER + ability.WIND + ability.LIGHT + ability.DARK;
			DebugLog("Denomi = [Ability Fire] + [Ability Ice] + [Ability Thunder] + [Ability Wind] + [Ability Light] + [Ability Dark] = " + denomi + "\n");

			// 炎攻撃
			if (ability.FIRE > 0) {
				// Element ratio = (1 + ability value / 100) * (1 + attacker value / 100) * (100 -
				// resistance) / 100. Example: ability fire 50, attacker fire 20 and resistance 0
				// give 1.5 * 1.2 = 1.8; resistance -20 would give 2.16 and set isNothing below.
				fireRatio = (1.0f + ability.FIRE / 100.0f) * (1.0f + attacker.FIRE / 100.0f) * (100 - targetFireRegist) / 100.0f;
				DebugLog("FireAttack = (1 + [Ability Fire] / 100.0f) * (1 + [Attacker Fire] / 100.0f) * (100 - [Target FireRegist]) / 100.0f = " + fireRatio);

				// "マジックソード(味方)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
					DebugLog("MagicSword Attack Before = [fireAttack] = " + fireRatio);
					MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
					// MagicSword boosts fire, ice and thunder by its intensity as a percentage;
					// wind, light and dark have no such step in this method.
					fireRatio += fireRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [fireAttack] = " + fireRatio);
				}

				// "マジックソード(パーティ)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
					DebugLog("MagicSword Attack Before = [fireAttack] = " + fireRatio);
					MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
					fireRatio += fireRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [fireAttack] = " + fireRatio);
				}

				// 範囲内に補正
				if (fireRatio < 0.0f) {
					// The clamp at 0 covers resistance above 100, so that element adds nothing
					// instead of negative damage.
					fireRatio = 0.0f;
					DebugLog("FireAttack < 0 -> FireAttack = 0");
				}

				// Element damage = magic attack * magic ratio * element ratio * this element's
				// share * debuff revision. Example: 300 * 2.0 * 1.8 * (50 / 50) * 1.0 = 1080 when
				// fire is the ability's only element.
				fireAttack = realMagicAttack * realMagicAttackRatio * fireRatio * (ability.FIRE / denomi) * fireRevision;
				DebugLog("FireDamage = [MagicAttack] * [MagicAttackRatio] * [FireAttack] * ([Ability Fire] / [Denomi]) * [Target FireDebuffRev] = " + fireAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("FireAttack = " + fireRatio);
				DebugLog("FireDamage = " + fireAttack + "\n");
			}

			// 氷攻撃
			if (ability.ICE > 0) {
				iceRatio = (1.0f + ability.ICE / 100.0f) * (1.0f + attacker.ICE / 100.0f) * (100 - targetIceRegist) / 100.0f;
				DebugLog("IceAttack = (1 + [Ability Ice] / 100.0f) * (1 + [Attacker Ice] / 100.0f) * (100 - [Target IceRegist]) / 100.0f = " + iceRatio);

				// "マジックソード(味方)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
					DebugLog("MagicSword Attack Before = [iceAttack] = " + iceRatio);
					MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
					iceRatio += iceRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [iceAttack] = " + iceRatio);
				}

				// "マジックソード(パーティ)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
					DebugLog("MagicSword Attack Before = [iceAttack] = " + iceRatio);
					MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
					iceRatio += iceRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [iceAttack] = " + iceRatio);
				}

				// 範囲内に補正
				if (iceRatio < 0.0f) {
					iceRatio = 0.0f;
					DebugLog("IceAttack < 0 -> IceAttack = 0");
				}

				iceAttack = realMagicAttack * realMagicAttackRatio * iceRatio * (ability.ICE / denomi) * iceRevision;
				DebugLog("IceDamage = [MagicAttack] * [MagicAttackRatio] * [IceAttack] * ([Ability Ice] / [Denomi]) * [Target IceDebuffRev] = " + iceAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("IceAttack = " + iceRatio);
				DebugLog("IceDamage = " + iceAttack + "\n");
			}

			// 雷攻撃
			if (ability.THUNDER > 0) {
				thunderRatio = (1.0f + ability.THUNDER / 100.0f) * (1.0f + attacker.THUNDER / 100.0f) * (100 - targetThunderRegist) / 100.0f;
				DebugLog("ThunderAttack = (1 + [Ability Thunder] / 100.0f) * (1 + [Attacker Thunder] / 100.0f) * (100 - [Target ThunderRegist]) / 100.0f = " + thunderRatio);

				// "マジックソード(味方)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword)) {
					DebugLog("MagicSword Attack Before = [thunderAttack] = " + thunderRatio);
					MagicSword buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword) as MagicSword;
					thunderRatio += thunderRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [thunderAttack] = " + thunderRatio);
				}

				// "マジックソード(パーティ)"使用中なら攻撃比率を補正
				if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)) {
					DebugLog("MagicSword Attack Before = [thunderAttack] = " + thunderRatio);
					MagicSword_FromAnotherPlayer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.RaidJobMagicSword_FromAnotherPlayer) as MagicSword_FromAnotherPlayer;
					thunderRatio += thunderRatio * buff.Intensity / 100.0f;
					DebugLog("MagicSword Attack After  = [thunderAttack] = " + thunderRatio);
				}

				// 範囲内に補正
				if (thunderRatio < 0.0f) {
					thunderRatio = 0.0f;
					DebugLog("ThunderAttack < 0 -> ThunderAttack = 0");
				}

				thunderAttack = realMagicAttack * realMagicAttackRatio * thunderRatio * (ability.THUNDER / denomi) * thunderRevision;
				DebugLog("ThunderDamage = [MagicAttack] * [MagicAttackRatio] * [ThunderAttack] * ([Ability Thunder] / [Denomi]) * [Target ThunderDebuffRev] = " + thunderAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("ThunderAttack = " + thunderRatio);
				DebugLog("ThunderDamage = " + thunderAttack + "\n");
			}

			// 風攻撃
			if (ability.WIND > 0) {
				windRatio = (1.0f + ability.WIND / 100.0f) * (1.0f + attacker.WIND / 100.0f) * (100 - targetWindRegist) / 100.0f;
				DebugLog("WindAttack = (1 + [Ability Wind] / 100.0f) * (1 + [Attacker Wind] / 100.0f) * (100 - [Target WindRegist]) / 100.0f = " + windRatio);

				// 範囲内に補正
				if (windRatio < 0.0f) {
					windRatio = 0.0f;
					DebugLog("WindAttack < 0 -> WindAttack = 0");
				}

				windAttack = realMagicAttack * realMagicAttackRatio * windRatio * (ability.WIND / denomi) * windRevision;
				DebugLog("WindDamage = [MagicAttack] * [MagicAttackRatio] * [WindAttack] * ([Ability Wind] / [Denomi]) * [Target WindDebuffRev] = " + windAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("WindAttack = " + windRatio);
				DebugLog("WindDamage = " + windAttack + "\n");
			}

			// 光攻撃
			if (ability.LIGHT > 0) {
				lightRatio = (1.0f + ability.LIGHT / 100.0f) * (1.0f + attacker.LIGHT / 100.0f) * (100 - targetLightRegist) / 100.0f;
				DebugLog("LightAttack = (1 + [Ability Light] / 100.0f) * (1 + [Attacker Light] / 100.0f) * (100 - [Target LightRegist]) / 100.0f = " + lightRatio);

				// 範囲内に補正
				if (lightRatio < 0.0f) {
					lightRatio = 0.0f;
					DebugLog("LightAttack < 0 -> LightAttack = 0");
				}

				lightAttack = realMagicAttack * realMagicAttackRatio * lightRatio * (ability.LIGHT / denomi) * lightRevision;
				DebugLog("LightDamage = [MagicAttack] * [MagicAttackRatio] * [LightAttack] * ([Ability Light] / [Denomi]) * [Target LightDebuffRev] = " + lightAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("LightAttack = " + lightRatio);
				DebugLog("LightDamage = " + lightAttack + "\n");
			}

			// 闇攻撃
			if (ability.DARK > 0) {
				darkRatio = (1.0f + ability.DARK / 100.0f) * (1.0f + attacker.DARK / 100.0f) * (100.0f - targetDarkRegist) / 100.0f;
				DebugLog("DarkAttack = (1 + [Ability Dark] / 100.0f) * (1 + [Attacker Dark] / 100.0f) * (100 - [Target DarkRegist]) / 100.0f = " + darkRatio);

				// 範囲内に補正
				if (darkRatio < 0.0f) {
					darkRatio = 0.0f;
					DebugLog("DarkAttack < 0 -> DarkAttack = 0");
				}

				darkAttack = realMagicAttack * realMagicAttackRatio * darkRatio * (ability.DARK / denomi) * darkRevision;
				DebugLog("DarkDamage = [MagicAttack] * [MagicAttackRatio] * [DarkAttack] * ([Ability Dark] / [Denomi]) * [Target DarkDebuffRev] = " + darkAttack + "\n");
			} else {
				// 要素が無い場合は倍率1.0で初期化。(倍率パラメーターを1以降にすると0の属性が反映されて処理が狂う為)
				DebugLog("DarkAttack = " + darkRatio);
				DebugLog("DarkDamage = " + darkAttack + "\n");
			}

			DebugLog("\nFinal FireDamage = " + fireAttack);
			DebugLog("Final IceDamage = " + iceAttack);
			DebugLog("Final ThunderDamage = " + thunderAttack);
			DebugLog("Final WindDamage = " + windAttack);
			DebugLog("Final LightDamage = " + lightAttack);
			DebugLog("Final DarkDamage = " + darkAttack + "\n");

			// 弱点判定
			if ((fireRatio > 1.0f) && (targetFireRegist < 0)) {
				// isNothing is set when an element the ability uses has a ratio above 1 against a
				// negative resistance; it later colours the number yellow and turns the result
				// into AttackResult.Weakness.
				isNothing = true;
			}
			if ((iceRatio > 1.0f) && (targetIceRegist < 0)) {
				isNothing = true;
			}
			if ((thunderRatio > 1.0f) && (targetThunderRegist < 0)) {
				isNothing = true;
			}
			if ((windRatio > 1.0f) && (targetWindRegist < 0)) {
				isNothing = true;
			}
			if ((lightRatio > 1.0f) && (targetLightRegist < 0)) {
				isNothing = true;
			}
			if ((darkRatio > 1.0f) && (targetDarkRegist < 0)) {
				isNothing = true;
			}

			// 最終的なダメージを計算
			int resultDamage = 0;
			bool special = false; // スペシャル作成によるダメージ

			// The six element damages are summed as floats before any truncation.
			float tempDamage = fireAttack + iceAttack + thunderAttack + windAttack + lightAttack + darkAttack;
			DebugLog("TempDamage = [FireDamage] + [IceDamage] + [ThunderDamage] + [WindDamage] + [LightDamage] + [DarkDamage] = " + tempDamage);

			// 0以上なら基礎ダメージあり
			if (tempDamage > 0) {
				// A positive sum gets a random bonus from 0 to INT inclusive and the total is
				// truncated; a zero or negative sum becomes 0 with no bonus.
				resultDamage = (int)(tempDamage + UnityEngine.Random.Range(0, attacker.INT + 1));
				DebugLog("Damage = [TempDamage] + Random(0, [Attacker Intelligence] + 1) = " + resultDamage);
			} else {
				resultDamage = 0;
				DebugLog("Damage = 0");
			}

			float realAddRatio = 1f;

			// 敵キャラが「相棒」に攻撃したときの補正
			if (isEnemy && target != mission.thePlayer.attribute) {
				// Same partner scaling as AddMeleeDamageToTarget, always applied here since this
				// path takes no DamageKind.
				realAddRatio = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_RECIEVE_DAMAGE_RATIO").FloatValue;
			}
			// 「相棒」が敵キャラに攻撃するときの補正
			else if (isEnemy == false && isPlayer == false) {
				realAddRatio = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_ADD_DAMAGE_RATIO").FloatValue;
			}

			resultDamage = (int)(resultDamage * realAddRatio);
			DebugLog("DamageCorrectionValue = " + realAddRatio);
			DebugLog("Damage = Damage * [DamageCorrectionValue] = " + resultDamage);

			// ターゲット：無敵になる代わりに攻撃が4分の1になる
			if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier) && resultDamage > 0) {
				// NinbusBarrier rounds damage / 4 up, so 10 becomes 3.
				resultDamage = (resultDamage + 3) / 4;
				DebugLog("Target RaidBoss_NinbusBarrier Enable!");
				DebugLog("Damage = (Damage + 3) / 4 = " + resultDamage);
			}

			// ターゲットが「ドラゴンライダーの飛行」状態
			if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight) && resultDamage > 0 && ability.FLY_HIT != 1) {
				// For a flying target and an ability whose FLY_HIT is not 1, DRIDER_FLY_DAMAGE_CUT
				// is a percentage removed with integer math, keeping at least 1: 500 with a cut of
				// 60 leaves 500 - 300 = 200. A cut of 100 or more zeroes the hit and hides the
				// number, and Miss text appears only when FLY_HIT is 0.
				if (Database<GameConstantDatabase, GameConstantData>.Get("DRIDER_FLY_DAMAGE_CUT").IntValue < 100) {
					resultDamage -= resultDamage * Database<GameConstantDatabase, GameConstantData>.Get("DRIDER_FLY_DAMAGE_CUT").IntValue / 100;
					if (resultDamage < 1) {
						resultDamage = 1;
					}
				} else {
					resultDamage = 0;
					isDamageApply = false;
					if(ability.FLY_HIT == 0) {
						target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 0.0f, 0));
					}
				}

				DebugLog("Target RaidBoss_DragonRiderFlight Enable!");
				DebugLog("Damage = Damage - Damage Cut( " + Database<GameConstantDatabase, GameConstantData>.Get("DRIDER_FLY_DAMAGE_CUT").IntValue + "% ) = " + resultDamage);
			}

			// マージ補正
			if (resultDamage > 0) {
				// 睡眠かけられてたら解除
				Sleep sleep = target.thisCharacter.GetEnableDebuff(BattleDebuffType.Sleep) as Sleep;
				// Every step in this block needs positive damage: sleep ends, the player's hit
				// count grows, RevivalBuff scales and the specific effect applies; a hit already
				// reduced to 0 skips all four.
				if (sleep != null) {
					sleep.ForceEndRequest();
				}

				if (attacker == mission.thePlayer.attribute) {
					AbilityManager.Instance.AddHitCount ();
				}

				// 攻撃：被大技ダメージ増加v中
				if(attacker.thisCharacter.IsEnableBuff(BattleBuffType.RevivalBuff)){
					resultDamage = (int)(resultDamage * Database<GameConstantDatabase, GameConstantData>.Get("CONTINUE_BUFF_ATTACK_UP_RATIO").FloatValue);
					DebugLog("Attacker ReivivalBuff Enable!");
					DebugLog("Damage = (int)(Damage * " + Database<GameConstantDatabase, GameConstantData>.Get("CONTINUE_BUFF_ATTACK_UP_RATIO").FloatValue + ") = " + resultDamage);
				}

				// special records whether the specific effect changed the number, so its extra hit
				// effect can be played later.
				int damage = resultDamage;
				resultDamage = ReflectDamageSpecificEffect(resultDamage, attacker, target);
				if (resultDamage != damage) {
					special = true;
				}
			}

			// チャージアタック
			resultDamage = ChargeAbility(resultDamage, attacker, target);

			// サーバ側で9999制限を付けているらしいので...
			if (resultDamage > 9999) {
				// ChargeAbility runs before this cap, even for 0 damage where scaling keeps 0, so
				// the cap limits its result.
				resultDamage = 9999;
				DebugLog("Damage > 9999 -> Damage = 9999");
			}

			DebugLog("\nFinal Damage = " + resultDamage + "\n");
			if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnElement) && resultDamage > 0) {
				// On this path LerajeReturnElement is the reflecting buff: it stores damage times
				// ARMOR_ZERO_MAX_KONOHA_DAMAGE_PARCENT in reflect_damage, zeroes the hit, shows
				// Charge unless texts are hidden, and clears isNothing so the result is Hit.
				// AddMeleeDamageToTarget pairs the two Leraje buffs the other way round.
				target.reflect_damage += resultDamage * Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_PARCENT").FloatValue;
				resultDamage = 0;
				isDamageApply = false;
				if (attackResultTextHide == false) {
					target.StartCoroutine(ShowAttackResultObject(AttackResult.Charge, target.thisCharacter, 0.0f, 0));
				}
				isNothing = false;
			}

			if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnPhysical) && resultDamage > 0) {
				if(Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue < 100) {
					// LerajeReturnPhysical acts as the percentage guard on this path, with the
					// same integer reduction and a full block at 100 or more that also clears
					// isNothing.
					resultDamage -= resultDamage * Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue / 100;
					if(resultDamage < 0) {
						resultDamage = 0;
					}
				} else {
					resultDamage = (int)(0);
					isDamageApply = false;
					if(attackResultTextHide == false) {
						target.StartCoroutine(ShowAttackResultObject(AttackResult.BlockedNoSE, target.thisCharacter, 0.0f, 0));
					}
					isNothing = false;
				}
			}


			// Set here, past the gates, so only hits that reached the damage step record their
			// attacker and ability.
			target.thisCharacter.whoAttacked = attacker.gameObject;
			target.thisCharacter.damagedAbility = ability;

			// アビリティキルカウント
			bool isAbilityKill = false;
			// Ability-kill bookkeeping runs before the HP write, on the final damage; for the
			// player it also triggers the AbilityKillCoolTimeCut auto-ability and the AbilityKill
			// text.
			if (isPlayer && 0 < target.HP && target.HP <= resultDamage) {
				isAbilityKill = true;
				AbilityKillCoolTimeCut(attacker, target);
				mission.AddAbilityKillCount();
				target.StartCoroutine(ShowKillResultObject(Damage.KillResult.AbilityKill, target.thisCharacter, 0.0f, 0));
			}

			ReflectDamageInHp(target, resultDamage);

			// ダメージ受け状態に
			target.thisCharacter.Damaged();

			// ダメージ表示
			if (isDamageApply) {
				// isNothing is passed as the effectiveAttack flag, which makes ShowDamage draw
				// yellow, wider-spaced digits; randomPositionFlag scatters the number.
				attacker.StartCoroutine(ShowDamage(target.thisCharacter, resultDamage, wait, false, isNothing, false, randomPositionFlag));

				// 追加攻撃エフェクト
				if (special) {
					attacker.StartCoroutine(AddMeleeAttackSpecificHitEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
				}
			}

			// 弱点表示
			if (isNothing) {
				if (attackResultTextHide == false) {
					int overlapNum = 0;
					// When the AbilityKill text was also started, overlapNum 1 lets the Weakness
					// text be placed apart from it.
					if (isAbilityKill) {
						overlapNum++;
					}
					target.StartCoroutine(ShowAttackResultObject(AttackResult.Weakness, target.thisCharacter, 0.0f, overlapNum));
				}
				result = AttackResult.Weakness;
			} else {
				result = AttackResult.Hit;
			}
			DebugLog("Hit!");
		}
		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("yellow");

		return result;
	}

	/// <summary>
	/// 攻撃外れ判定の表示のみを行います。
	/// </summary>
	/// <param name="target">攻撃対象</param>
	public static void MissDisp(CombatAttributes target)
	{
		// Shows only the Miss floating text on the target, without touching HP or any result
		// value.
		target.StartCoroutine(ShowAttackResultObject(AttackResult.Miss, target.thisCharacter, 0.0f, 0));
	}

	/// <summary>
	/// 固定値 アビリティでダメージを与えます。
	/// </summary>
	public static Damage.AttackResult MeleeAbilityFixDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		// Ability that deals its VARIABLE_3 as damage. After the range-only, invincibility and
		// guard gates it skips the hit roll and hands the value to AddMeleeDamageToTarget with a
		// critical rate of 0 and DamageKind.Fix, so partner scaling is skipped and a critical only
		// happens under LimitBreakMightyStrike, while every other per-target step still applies.
		// The returned critical flag is not read; past the gates the result is Hit.
		ClearDebugLog();
		DebugLog("---Melee Ability Fix Damage---\n");
		DebugLog("AbilityID = " + ability.abilityID);
		DebugLog("AbilityName = " + ability.abilityName);
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;

		if (target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false) {
			///ダメージは受けないかつダメージがない属性攻撃は回避扱い
			if(target.thisCharacter.IsDodge()) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Dodge, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Dodge;
				DebugLog("Target Is Dodge!");
			} else {
				result = AttackResult.NotRangeDamageDodge;
				DebugLog("Target Is NotRangeDamageDodge!");
			}
		}
		// 攻撃が効かないDebuff
		else if (target.thisCharacter.IsInvincible()) {
			result = AttackResult.Blocked;
			DebugLog("Target Is Invincible!");
		}
		// ガード判定
		else if (IsBlocked(target)) {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
			result = AttackResult.Blocked;
			DebugLog("Target Is Blocked!");
		} else {
			target.thisCharacter.whoAttacked = attacker.gameObject;
			target.thisCharacter.damagedAbility = ability;
			// No stats or randomness are involved: a VARIABLE_3 of 500 enters
			// AddMeleeDamageToTarget as exactly 500.
			int damage = ability.VARIABLE_3;


			DebugLog("\nFinal Damage = " + damage + "\n");
			AddMeleeDamageToTarget(attacker, target, damage, 0.0f, wait, DamageKind.Fix);
			result = AttackResult.Hit;
			DebugLog("Hit!");
		}

		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("yellow");

		return result;
	}

	/// <summary>
	/// HP割合 アビリティでダメージを与えます。
	/// </summary>
	public static Damage.AttackResult MeleeAbilityPercentageDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		// Ability that removes a percentage of the target's current HP, given by VARIABLE_3,
		// without a hit roll, critical or buff modifiers. The hit never empties HP: damage that
		// would reach 0 leaves exactly 1. It sets breakingAttackedStatus on the attacker's
		// PlayerCharacterOnMission, so the attacker needs that component.
		ClearDebugLog();
		DebugLog("---Ability Parcentage Damage---\n");
		DebugLog("AbilityID = " + ability.abilityID);
		DebugLog("AbilityName = " + ability.abilityName);
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;

		if (target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false) {
			///ダメージは受けないかつダメージがない属性攻撃は回避扱い
			if(target.thisCharacter.IsDodge()) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Dodge, target.thisCharacter, 0.0f, 0));
				result = AttackResult.Dodge;
				DebugLog("Target Is Dodge!");
			} else {
				result = AttackResult.NotRangeDamageDodge;
				DebugLog("Target Is NotRangeDamageDodge!");
			}
		}
		// 攻撃が効かないDebuff
		else if (target.thisCharacter.IsInvincible()) {
			result = AttackResult.Blocked;
			DebugLog("Target Is Invincible!");
		}
		// ガード判定
		else if (IsBlocked(target)) {
			target.StartCoroutine(ShowAttackResultObject(AttackResult.Blocked, target.thisCharacter, 0.0f, 0));
			result = AttackResult.Blocked;
			DebugLog("Target Is Blocked!");
		} else {
			target.thisCharacter.whoAttacked = attacker.gameObject;
			target.thisCharacter.damagedAbility = ability;

			// 引いたら死ぬなら1だけ残す
			int damage = (int)(ability.VARIABLE_3 * 0.01f * target.HP);
			// Example: HP 800 with VARIABLE_3 25 deals 200; with 100 it would deal 800, so it is
			// cut to 799. A target at 1 HP takes 0.
			if (target.HP - damage <= 0) {
				damage = (int)target.HP - 1;
			}

			// The cap applies after the survival rule, so a target with very large HP loses at
			// most 9999 per use.
			if (damage > 9999) {
				damage = 9999;
			}

			DebugLog("\nFinal Damage = " + damage + "\n");
			ReflectDamageInHp(target, damage);

			// ダメージ受け状態に
			target.thisCharacter.Damaged();

			// 通常攻撃によるヒットエフェクト
			attacker.StartCoroutine(AddMeleeAttackHitEffect(attacker.thisCharacter, target.thisCharacter, wait, attacker.weaponCategory, true));
			// The critical-style hit effect is always requested for this ability, giving player
			// attackers the critical prefab and screen effect.
			var attackerPlayerData = attacker.GetComponent<PlayerCharacterOnMission>();
			attackerPlayerData.KillTheEnemy();
			// 敵被弾アニメーションをブロック
			attackerPlayerData.breakingAttackedStatus = true;

			// ダメージ表示エフェクト
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, damage, wait, false, false, false, false));
			// ダメージ反映エフェクト
			attacker.StartCoroutine(AddMeleeAttackDamageEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));

			result = AttackResult.Hit;
			DebugLog("Hit!");
		}

		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("yellow");

		return result;
	}

	/// <summary>
	/// 近接攻撃で継続ダメージを与えます。
	/// </summary>
	/// <remarks>
	/// プレイヤーの近接ブレイクサイト攻撃の継続ダメージを対象に与える関数です。
	/// </remarks>
	public static void MeleeBreakSightDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait = 0f)
	{
		// Break-sight hit from a player attacker. The range-only, not-in-battle and
		// DragonRiderFlight gates deal nothing. Otherwise it builds damage from the break-sight
		// attack value and element ratio, then applies SightAttackUp, NinbusBarrier, LifeStealer,
		// RevivalBuff, the specific effect, the 9999 cap, drain and the kill-sight cool-time cut
		// in that order before writing HP. There is no hit roll, guard, invincibility or critical
		// check, and the attacker must carry PlayerCharacterOnMission.
		ClearDebugLog();
		DebugLog("---Melee BreakSight Damage---\n");
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		MissionController mission = MissionController.Instance;
		if (target.thisCharacter.IsEnableRangeAttackOnly() == true && ability.IsRangeDamage == false) {
			///ダメージは受けないかつダメージがない属性攻撃は回避扱い
			if(target.thisCharacter.IsDodge()) {
				target.StartCoroutine(ShowAttackResultObject(AttackResult.Dodge, target.thisCharacter, 0.0f, 0));
				DebugLog("Target Is Dodge!");
			} else {
				DebugLog("Target Is NotRangeDamageDodge!");
			}
		}
		// 敵データかつゲーム開始前はダメージ無し
		else if ((target.thisCharacter != null) && (target.thisCharacter.enemy_flag == false) && (mission.inBattle == false)) {
			DebugLog("Not In Battle!");
		}
		// ブレスト攻撃不可のデバフ
		else if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight)) {
			DebugLog("Target Is RaidBoss_DragonRiderFlight!");
		} else {
			target.thisCharacter.whoAttacked = attacker.gameObject;
			target.thisCharacter.damagedAbility = ability;

			// 攻撃比率、攻撃倍率、属性倍率を計算
			float realAttackRatio = GetPhysicalAttackRatio(attacker, target, attacker.GetAttackPower());
			// The attack ratio uses the attacker's current attack power against target defense,
			// while attack value and element ratio use the break-sight resistance constants.
			float realAttack = GetBreakSightPhysicalAttack(ability, attacker, target);
			float elementAttackRatio = GetBreakSightElementAttackRatio(ability, attacker, target);

			DebugLog("PhysicalAttack = " + realAttack);
			DebugLog("PhysicalAttackRatio = " + realAttackRatio);
			DebugLog("ElementAttackRatio = " + elementAttackRatio + "\n");

			// ダメージ計算
			int finalDamage = GetFinalMeleeDamage(attacker, target, realAttack, realAttackRatio, elementAttackRatio);

			// "サイトアタックアップ(味方)"使用中
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.SightAttackUp)) {
				SightAttackUp buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.SightAttackUp) as SightAttackUp;
				// Example: intensity 50 gives a boost of 1.5, so 200 becomes 300.
				float boost = (100 + buff.Intensity) / 100.0f;
				finalDamage = (int)(finalDamage * boost);

				DebugLog("Attacker SightAttackUp Enable!");
				DebugLog("Boost = " + boost);
				DebugLog("Damage = (int)(Damage * [Boost]) = " + finalDamage);
			}

			// ターゲット：無敵になる代わりに攻撃が4分の1になる
			if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier) && finalDamage > 0) {
				finalDamage = (finalDamage + 3) / 4;
				DebugLog("Target RaidBoss_NinbusBarrier Enable!");
				DebugLog("Damage = (Damage + 3) / 4 = " + finalDamage);
			}

			// 攻撃：攻撃ダメージをHPに吸収
			if (attacker.thisCharacter.IsEnableBuff(BattleBuffType.LifeStealer)) {
				LifeStealer buff = attacker.thisCharacter.GetEnableBuff(BattleBuffType.LifeStealer) as LifeStealer;
				int intensity = buff.Intensity;
				// LifeStealer heals from the damage at this point, after SightAttackUp and
				// NinbusBarrier but before RevivalBuff, the specific effect and the cap.
				// finalDamage * intensity is integer math before the float division: 300 * 20 /
				// 100 heals 60.
				int healHP = (int)(finalDamage * intensity / 100.0f);

				Heal.HealBySpecifiedValue(attacker, healHP);
				DebugLog("Attacker LifeStealer Enable!");
				DebugLog("Attacker Heal = " + healHP);
			}

			// 攻撃：被大技ダメージ増加v中
			if(attacker.thisCharacter.IsEnableBuff(BattleBuffType.RevivalBuff)){
				finalDamage = (int)(finalDamage * Database<GameConstantDatabase, GameConstantData>.Get("CONTINUE_BUFF_ATTACK_UP_RATIO").FloatValue);
				DebugLog("Attacker ReivivalBuff Enable!");
				DebugLog("Damage = (int)(Damage * " + Database<GameConstantDatabase, GameConstantData>.Get("CONTINUE_BUFF_ATTACK_UP_RATIO").FloatValue + ") = " + finalDamage);
			}

			// 装備特効
			bool spechialDamageFlag = false;
			int damage = finalDamage;
			finalDamage = ReflectDamageSpecificEffect(finalDamage, attacker, target);

			if (finalDamage != damage) {
				spechialDamageFlag = true;
			}

			if (finalDamage > 9999) {
				finalDamage = 9999;
				DebugLog("Damage > 9999 -> Damage = 9999");
			}


			DebugLog("\nFinal Damage = " + finalDamage + "\n");

			// ドレイン
			MeleeHealDrain(finalDamage, attacker, target);

			// キルサイトのクールタイム短縮
			MeleeKillSightCoolTimeCut(attacker, target);

			// The sight-kill check compares with HP before the write, and a target already at 0 is
			// not counted again.
			if (finalDamage >= target.HP && target.HP > 0) {
				mission.AddSightKillCount();
				target.StartCoroutine(ShowKillResultObject(Damage.KillResult.SightKill, target.thisCharacter, 0.0f, 0));
			}

			ReflectDamageInHp(target, finalDamage);

			// ダメージ受け状態に
			target.thisCharacter.Damaged();

			// 通常攻撃によるヒットエフェクト
			attacker.StartCoroutine(AddMeleeAttackHitEffect(attacker.thisCharacter, target.thisCharacter, wait, attacker.weaponCategory, true));
			var attackerPlayerData = attacker.GetComponent<PlayerCharacterOnMission>();
			attackerPlayerData.KillTheEnemy();
			// 敵被弾アニメーションをブロック
			attackerPlayerData.breakingAttackedStatus = true;

			// ダメージ表示エフェクト
			attacker.StartCoroutine(ShowDamage(target.thisCharacter, finalDamage, wait, false, false, false, false));
			// ダメージ反映エフェクト
			attacker.StartCoroutine(AddMeleeAttackDamageEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
			// 追加攻撃エフェクト
			if (spechialDamageFlag) {
				attacker.StartCoroutine(AddMeleeAttackSpecificHitEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
			}
			// エン○○○の追加ダメージ
			AddMeleeEnBuffDamage(finalDamage, attacker, target,
			                                                           wait + Database<GameConstantDatabase, GameConstantData>.Get("EN_BUFF_SHOW_DAMAGE_EFFECT_WAIT_TIME").FloatValue);

			// 攻撃解除したかどうかで停止状態か判断
			if (attackerPlayerData.breakingAttackCanseledStatus && attackerPlayerData.targetEnemy != null && !attackerPlayerData.targetEnemy.IsDead()) {
				// If the attacker's break attack was cancelled and its target enemy is still
				// alive, that enemy's break animation flag is set; the cancel flag is cleared
				// right after, so one hit consumes it.
				attackerPlayerData.targetEnemy.SetAnimationBool("break", true);
			}
			attackerPlayerData.breakingAttackCanseledStatus = false;

			DebugLog("Hit!");
		}

		DebugLog("----------------------------------");
		DispDebugLog("white");

		return;
	}

	/// <summary>
	/// キルサイト ダメージを与えます。
	/// </summary>
	/// <remarks>
	/// プレイヤーの近接キルサイト攻撃のダメージを対象に与える関数です。対象のHPを削りきります。
	/// </remarks>
	public static void MeleeKillDamage(CombatAttributes attacker, CombatAttributes target, float wait = 0f)
	{
		// Physical kill-sight, delegating to the overload below.
		MeleeKillDamage(AttackType.Physical, attacker, target, wait);
	}
	public static void MeleeKillDamage(AttackType attackType, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		// Kill-sight hit: deals the target's full HP_MAX, so ReflectDamageInHp takes HP to 0 (1
		// for a non-enemy target in the tutorial). Only the not-in-battle gate applies;
		// invincibility, guard and every damage modifier are bypassed. Drain and the attack
		// cool-time cut run only for AttackType.Physical.
		ClearDebugLog();
		DebugLog("---Melee Kill Damage---\n");
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		MissionController mission = MissionController.Instance;
		// 敵データかつゲーム開始前はダメージ無し
		if ((target.thisCharacter != null) && (target.thisCharacter.enemy_flag == false) && (mission.inBattle == false)) {
			DebugLog("Not In Battle!");
		} else {
			// Only the player's own kill-sights add to the sight-kill count and show its text,
			// before HP changes and whatever the target's current HP is.
			if (attacker == mission.thePlayer.attribute) {
				mission.AddSightKillCount();
				target.StartCoroutine(ShowKillResultObject(Damage.KillResult.SightKill, target.thisCharacter, 0.0f, 0));
			}

			// Drain sees HP_MAX as the damage, so its heal is bounded by the drain limit and the
			// target's current HP.
			int damage = target.HP_MAX;
			DebugLog("\nFinal Damage = " + damage + "\n");

			// 物理攻撃時のみ
			if (attackType == AttackType.Physical) {
				// ドレイン
				MeleeHealDrain(damage, attacker, target);

				// 攻撃時のクールタイム短縮
				MeleeAttackCoolTimeCut(attacker, target);
			}

			ReflectDamageInHp(target, damage);
			// ダメージ受け状態に
			target.thisCharacter.Damaged();

			// 通常攻撃によるヒットエフェクト
			attacker.StartCoroutine(AddMeleeAttackHitEffect(attacker.thisCharacter, target.thisCharacter, wait, attacker.weaponCategory, true));
			// ダメージ反映エフェクト
			var attackerPlayerData = attacker.GetComponent<PlayerCharacterOnMission>();
			attacker.StartCoroutine(AddMeleeAttackDamageEffect(attacker.thisCharacter, target.thisCharacter, wait + 0.08f));
			// Unlike the break-sight and percentage paths, KillTheEnemy is only called when the
			// attacker has PlayerCharacterOnMission.
			if (attackerPlayerData != null) {
				attackerPlayerData.KillTheEnemy();
			}
		}

		DebugLog("----------------------------------");
		DispDebugLog("white");

		return;
	}

	/// <summary>
	/// 近接リミットブレイクダメージを与えます。
	/// </summary>
	public static Damage.AttackResult MeleeLimitBreakDamage(Ability ability, CombatAttributes attacker, CombatAttributes target, float wait)
	{
		// Limit-break hit with no gates or modifiers: 5.5 times the attacker's ATTACK_POWER,
		// truncated, plus a random bonus, written straight to HP with no 9999 cap. Example: power
		// 200 gives 1100, and Random.Range(0, 110) adds 0 to 109 because the int overload excludes
		// its upper bound.
		ClearDebugLog();
		DebugLog("---Melee LimitBreak Damage---\n");
		DebugLog("Attacker = " + attacker.thisCharacter.name);
		DebugLog("Target = " + target.thisCharacter.name + "\n");

		AttackResult result = AttackResult.None;
		int damage = (int)(attacker.ATTACK_POWER * 5.5f);
		DebugLog("AttackPower = " + attacker.ATTACK_POWER);
		DebugLog("Damage = [AttackPower] * 5.5f = " + damage);
		damage += UnityEngine.Random.Range(0, damage / 10);
		DebugLog("Damage = [Damage] + Random(0, [Damage]/10) = " + damage);

		target.thisCharacter.whoAttacked = attacker.gameObject;
		target.thisCharacter.damagedAbility = ability;

		DebugLog("\nFinal Damage = " + damage + "\n");
		ReflectDamageInHp(target, damage);
		target.thisCharacter.Damaged();

		// The number appears 0.3 s after the given delay, while the staged effect starts at the
		// delay itself.
		attacker.StartCoroutine(ShowDamage(target.thisCharacter, damage, wait + 0.3f, false, false, false, false));
		attacker.StartCoroutine(AddMeleeLimitBreakDamageEffect(target.thisCharacter, wait));

		result = AttackResult.Hit;
		DebugLog("Hit!");

		DebugLog("\nAttack Result = " + result + "\n");
		DebugLog("----------------------------------");
		DispDebugLog("white");

		return result;
	}

	/// <summary>
	/// デバフ「毒」で与えるダメージを算出し表示します。
	/// </summary>
	public static void MeleePoisonDamage(CombatAttributes target, int intensity, float wait)
	{
		// Poison tick on a target. Damage is a flat amount (intensity times
		// POISON_DAMAGE_TYPE_FIX_MULTI_RATIO) or, when POISON_DAMAGE_TYPE is 1, a share of HP_MAX;
		// it is then spread by a random error, raised to at least 1 and capped at a share of
		// HP_MAX. The number is shown in purple on the target's own coroutine.
		ClearDebugLog();
		DebugLog("---Melee Poison Damage---\n");
		DebugLog("Target = " + target.thisCharacter.name);
		DebugLog("Target HP_MAX = " + target.HP_MAX);
		DebugLog("Intensity = " + intensity + "\n");

		// 対象の最大HPに応じて変化
		int damage = (int)(intensity * Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_TYPE_FIX_MULTI_RATIO").FloatValue);
		// Example with type 1: HP_MAX 2000, intensity 5 and a rate ratio of 0.01 give 2000 * 0.05
		// = 100.
		if (Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_TYPE").IntValue == 1) {
			damage = (int)(target.HP_MAX * (intensity * Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_TYPE_RATE_MULTI_RATIO").FloatValue));
			DebugLog("PoisonDamage = [Target HP_MAX] * ([Intensity] * " + Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_TYPE_RATE_MULTI_RATIO").FloatValue + ") = " + damage);
		} else {
			DebugLog("PoisonDamage = [Intensity] * " + Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_TYPE_FIX_MULTI_RATIO").FloatValue + ") = " + damage);
		}
		DebugLog(string.Empty);

		// ダメージのランダム幅
		int randomRange = (int)(damage * Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_ERROR_RATIO").FloatValue);
		// With an error ratio of 0.1 the range is 10, and the int Random.Range below draws 90 to
		// 109, never 110, since its upper bound is exclusive.
		DebugLog("ErrorValue = [PoisonDamage] * " + Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_ERROR_RATIO").FloatValue + " = " + randomRange);

		// ダメージのランダム幅を増しました。
		damage = UnityEngine.Random.Range(damage - randomRange, damage + randomRange);
		DebugLog("Damage = Random([PoisonDamage] - [ErrorValue], [PoisonDamage] + [ErrorValue]) = " + damage);

		if (damage < 1) {
			damage = 1;
			DebugLog("Damage < 1 -> damage = 1");
		}

		// 対象に与えるダメージの最大値
		int maxDamage = (int)(target.HP_MAX * Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_MAX_HP_RATIO").FloatValue);
		// The cap is applied after the floor of 1, so a cap that truncates to 0 ends with 0
		// damage. Example: ratio 0.05 on HP_MAX 2000 caps at 100.
		DebugLog("MaxDamage = [Target HP_MAX] * " + Database<GameConstantDatabase, GameConstantData>.Get("POISON_DAMAGE_MAX_HP_RATIO").FloatValue + " = " + maxDamage);

		if (damage > maxDamage) {
			damage = maxDamage;
			DebugLog("Damage > [MaxDamage] -> damage = [MaxDamage] = " + damage);
		}

		DebugLog("\nFinal Damage = " + damage + "\n");

		ReflectDamageInHp(target, damage);
		// The poison flag gives the number its purple colour in ShowDamage.
		target.StartCoroutine(ShowDamage(target.thisCharacter, damage, wait, false, false, true, false));

		DebugLog("----------------------------------");
		DispDebugLog("white");
	}

	/// <summary>
	/// ガード状態かどうか調べます。
	/// </summary>
	/// <param name="target">攻撃対象</param>
	private static bool IsBlocked(CombatAttributes target)
	{
		// Either guard buff counts as a block for the normal, physical-ability, element-ability,
		// DamageKind.Fix and percentage attacks.
		if (target.thisCharacter.IsEnableBuff(BattleBuffType.Guard)) {
			return true;
		}
		if (target.thisCharacter.IsEnableBuff(BattleBuffType.GuardNoEffect)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 完全回避状態かどうか調べます。
	/// </summary>
	/// <param name="target">攻撃対象</param>
	private static bool IsPerfectDodge(CombatAttributes target)
	{
		// Either RaidBoss_GabrielDodge or PerfectDodge counts; only HitOrMiss consults this.
		if ((target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_GabrielDodge)) ||
		    (target.thisCharacter.IsEnableBuff(BattleBuffType.PerfectDodge))) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// マジック・バリア状態かどうか調べます。
	/// </summary>
	/// <param name="target">攻撃対象</param>
	private static bool IsMagicBarrier(CombatAttributes target)
	{
		// Only MeleeAbilityElementDamage checks the magic barrier, so physical attacks are not
		// stopped by it.
		if (target.thisCharacter.IsEnableBuff(BattleBuffType.RaidBoss_GabrielMagicBarrier)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 近接攻撃によるヒットエフェクト
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="chara">防御者</param>
	/// <param name="wait">待機時間</param>
	/// <param name="weapon">攻撃者の武器種別</param>
	private static IEnumerator AddMeleeAttackHitEffect(CombatCharacterData attacker, CombatCharacterData chara, float wait, WeaponCategory weapon, bool isCritical)
	{
		// Waits, then spawns the melee hit effect at the edge of the target's damage sphere on the
		// side facing the attacker: the target's effect root moved damageEffectRadius toward the
		// attacker along a horizontal line. Both characters are checked after the wait because
		// either may have been destroyed by then.
		yield return new WaitForSeconds(wait);
		if (attacker != null && chara != null) {
			Vector3 effectPos = chara.damageEffectRoot.position;
			Vector3 attackerPos = attacker.transform.position;
			attackerPos.y = effectPos.y;
			// Example: root at (0, 1, 0) and attacker at (3, 0, 4), flattened to (3, 1, 4), with
			// radius 0.5 give direction (0.6, 0, 0.8), so the effect lands at (0.3, 1, 0.4).
			effectPos += (attackerPos - effectPos).normalized * chara.damageEffectRadius;

			GameObject effectPrefab;

			// クリティカル時はプレイヤーのみ専用エフェクトを使用
			if (isCritical) {
				// Only player attackers get the critical prefab and the AbilityManager screen
				// effect; other attackers use their normal prefab even on a critical.
				if (attacker.IsPlayer()) {
					effectPrefab = attacker.criticalHitEffectPrefab;
				} else {
					effectPrefab = attacker.meleeHitEffectPrefab;
				}
			} else {
				effectPrefab = attacker.meleeHitEffectPrefab;
			}

			MissionController mission = MissionController.Instance;
			Utility.Instantiate(mission.transform.parent.gameObject, effectPrefab, effectPos, Quaternion.identity);

			if (isCritical && attacker.IsPlayer()) {
				AbilityManager.Instance.ShowCriticalHitEffect();
			}

			// ヒット音
			if (attacker.normalAttackHitSE != string.Empty) {
				// An empty hit sound name plays nothing.
				SoundUtility.PlaySE(chara.gameObject, attacker.normalAttackHitSE);
			}
		}
		yield return true;
	}

	/// <summary>
	/// 近接攻撃によるダメージ反映エフェクト
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="chara">防御者</param>
	/// <param name="wait">待機時間</param>
	public static System.Collections.IEnumerator AddMeleeAttackDamageEffect(CombatCharacterData attacker, CombatCharacterData chara, float wait)
	{
		// Spawns the target's own damage effect at the same edge point as AddMeleeAttackHitEffect
		// and orients it. The object is created with identity rotation, so
		// TransformDirection(Vector3.down) is world down: the effect's forward axis points down
		// and its up axis toward the attacker. Nothing is spawned when the target has no
		// damageEffectPrefab.
		yield return new WaitForSeconds(wait);
		if (attacker != null && chara != null) {
			Vector3 effectPos = chara.damageEffectRoot.position;
			Vector3 attackerPos = attacker.transform.position;
			attackerPos.y = effectPos.y;
			effectPos += (attackerPos - effectPos).normalized * chara.damageEffectRadius;

			Vector3 rot = (attackerPos - effectPos).normalized;

			// エフェクト表示
			if (chara.damageEffectPrefab != null) {
				MissionController mission = MissionController.Instance;
				GameObject damageEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, chara.damageEffectPrefab, effectPos, Quaternion.identity);
				damageEffectObject.transform.rotation = Quaternion.LookRotation(damageEffectObject.transform.TransformDirection(Vector3.down), rot);
			}
		}
		yield return true;
	}

	/// <summary>
	/// 近接攻撃による追加エフェクト
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="chara">防御者</param>
	/// <param name="wait">待機時間</param>
	private static System.Collections.IEnumerator AddMeleeAttackSpecificHitEffect(CombatCharacterData attacker, CombatCharacterData chara, float wait)
	{
		// Spawns the mission's specificHitEffect for a specific-effect hit, turned to face the
		// main camera. Outside raid missions it sits at the same edge point as the other hit
		// effects; in raid missions it sits halfway between the target's effect root and the
		// camera. It is spawned only when the target also has a damageEffectPrefab.
		yield return new WaitForSeconds(wait);

		MissionController mission = MissionController.Instance;
		if (attacker != null && chara != null && mission.specificHitEffect != null) {
			Vector3 effectPos = chara.damageEffectRoot.position;

			// レイドミッション時はカメラとの中間位置にエフェクトを出す
			if (!mission.raidMission) {
				Vector3 attackerPos = attacker.transform.position;
				attackerPos.y = effectPos.y;
				effectPos += (attackerPos - effectPos).normalized * chara.damageEffectRadius;
			} else {
				effectPos = (chara.damageEffectRoot.position + mission.mainCamera.transform.position) / 2;
			}

			// エフェクト表示
			if (chara.damageEffectPrefab != null) {
				GameObject damageEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, mission.specificHitEffect, effectPos, Quaternion.identity);
				damageEffectObject.transform.LookAt(mission.mainCamera.transform.position);
			}
		}
		yield return true;
	}

	/// <summary>
	/// 近接攻撃によるエンバフのヒットエフェクト
	/// </summary>
	/// <param name="attacker">攻撃者</param>
	/// <param name="chara">防御者</param>
	/// <param name="wait">待機時間</param>
	private static IEnumerator AddMeleeAttackEnBuffHitEffect(CombatCharacterData attacker, CombatCharacterData chara, Buff_En buff, float wait)
	{
		// Spawns the En buff's own hit effect at the edge point and plays the buff's hit sound; a
		// buff without a prefab shows and plays nothing.
		yield return new WaitForSeconds(wait);
		if (attacker != null && chara != null && buff != null) {
			Vector3 effectPos = chara.damageEffectRoot.position;
			Vector3 attackerPos = attacker.transform.position;
			attackerPos.y = effectPos.y;
			effectPos += (attackerPos - effectPos).normalized * chara.damageEffectRadius;

			if (buff.AttackHitEffectPrefab != null) {
				MissionController mission = MissionController.Instance;
				Utility.Instantiate(mission.transform.parent.gameObject, buff.AttackHitEffectPrefab, effectPos, Quaternion.identity);
				// ヒット音
				buff.PlayAttackHitSE(chara.gameObject);
			}
		}
		yield return true;
	}

	/// <summary>
	/// Three-stage limit-break effect on the target: a first effect with sound, 0.5 s later a
	/// second effect with sound at the same point, and 0.3 s after that an overlay parented to the
	/// mission camera 3 units in front of it. Prefabs are loaded from Resources on each call, and
	/// the target is checked only once, after the first wait.
	/// </summary>
	private static IEnumerator AddMeleeLimitBreakDamageEffect(CombatCharacterData chara, float wait)
	{
		yield return new WaitForSeconds(wait);
		if (chara != null) {
			MissionController mission = MissionController.Instance;
			GameObject phantomaPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_fantoma_r") as GameObject;
			GameObject phantoma = Utility.Instantiate(mission.transform.parent.gameObject, phantomaPrefab, chara.abilityHitEffectRoot.position, Quaternion.identity);
			SoundUtility.PlaySE(phantoma, "COMBAT_FANTMA_SHOT");

			yield return new WaitForSeconds(0.5f);

			GameObject bloodEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_blood_bom") as GameObject;
			GameObject bloodEffect = Utility.Instantiate(mission.transform.parent.gameObject, bloodEffectPrefab, chara.abilityHitEffectRoot.position, Quaternion.identity);
			SoundUtility.PlaySE(bloodEffect, "COMBAT_FANTMA_BOM");

			yield return new WaitForSeconds(0.3f);

			GameObject camEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/cam_blood") as GameObject;
			GameObject camEffect = Utility.Instantiate(MissionCamera.Instance.gameObject, camEffectPrefab);
			camEffect.transform.localScale = Vector3.one;
			camEffect.transform.localPosition = new Vector3(0f, 0f, 3f);
		}
		yield return true;
	}

	/// <summary>
	/// ダメージ受けで敵キャラの移動を止めます。
	/// </summary>
	/// <param name="target">停止する敵キャラ</param>
	private static void StopMoving(CombatAttributes target)
	{
		// Switches an auto-attacking enemy into the Damaged state; targets in any other state or
		// without EnemyCommonData are left alone.
		EnemyCommonData enemyData = target.GetComponent<EnemyCommonData>();
		if (enemyData != null && enemyData.CurrentState == EnemyCommonData.State.AutoAttacking) {
			enemyData.CurrentState = EnemyCommonData.State.Damaged;
		}
	}

	/// <summary>
	/// 敵キャラをノックバックさせます。
	/// </summary>
	/// <param name="target">ノックバックさせる敵キャラ</param>
	private static void KnockBack(CombatCharacterData target)
	{
		// Knock-back is triggered only for enemies that are currently auto-attacking.
		EnemyCommonData enemyData = target.GetComponent<EnemyCommonData>();
		if (enemyData != null && enemyData.CurrentState == EnemyCommonData.State.AutoAttacking) {
			enemyData.MeleeDamageKnockBack();
		}
	}

	/// <summary>
	/// ノックアップさせます。
	/// </summary>
	/// <param name="target">ノックアップさせる敵キャラ</param>
	private static void KnockUp(CombatCharacterData target)
	{
		// Knock-up follows the same AutoAttacking rule.
		EnemyCommonData enemyData = target.GetComponent<EnemyCommonData>();
		if (enemyData != null && enemyData.CurrentState == EnemyCommonData.State.AutoAttacking) {
			enemyData.KnockedUp();
		}
	}

	private static void ShowCriticalHitEffect(CombatAttributes attacker)
	{
		// 存在チェック
		if (attacker.thisCharacter.meleeWeaponEffectRoot == null) {
			return;
		}
	}

	/// <summary>
	/// Shows the floating label for an attack result. Dodge returns at once, so its label is never
	/// created. For a target with DragonRiderFlight the text is lifted to world height 15.5 (15
	/// plus the usual 0.5 offset) and moved to the character's own z; a root at y 2 gets add_y 13.
	/// Results without a label, such as Hit, None and NotRangeDamageDodge, still create a floating
	/// text with empty text.
	/// </summary>
	private static IEnumerator ShowAttackResultObject(AttackResult result, CombatCharacterData target, float wait, int overlapNum)
	{
		if (result == AttackResult.Dodge) {
			yield break;
		}

		string text = string.Empty;
		float add_y = 0.0f;
		float add_z = 0.0f;

		if (target.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight)) {
			add_y = 15.0f - target.damageEffectRoot.position.y;
			add_z = target.transform.position.z - target.damageEffectRoot.position.z;
		}


		switch (result) {
			// Block plays the guard sound; BlockedNoSE shows the same word without it.
			case AttackResult.Blocked: // ガード
				text = "Block";
				SoundUtility.PlaySE(target.gameObject, "COMBAT_E_BHEI_BAYONET_DEFENDE");
				break;

			case AttackResult.Miss: // Miss
				text = "Miss";
				break;

			case AttackResult.BackAttack: // バックアタック
				text = "BackAttack";
				break;

			case AttackResult.Crit: // クリティカル
				text = "Critical";
				break;

			case AttackResult.Dodge: // 回避
				text = "Dodge";
				break;

			case AttackResult.Weakness: // 弱点属性
				text = "Weakness";
				break;

			case AttackResult.Charge: // チャージ
				text = "Charge";
				break;
			case AttackResult.BlockedNoSE:
				text = "Block";
				break;
			default:
				break;
		}

		target.StartCoroutine(ShowFloatingTextObject(text, target, wait, overlapNum, add_y, add_z));

		yield return true;
	}

	private static IEnumerator ShowKillResultObject(KillResult result, CombatCharacterData target, float wait, int overlapNum)
	{
		// Floating label for a kill; any other KillResult creates an empty text.
		string text = string.Empty;

		switch (result) {
			case KillResult.AbilityKill: // アビリティキル
				text = "Abilitykill";
				break;

			case KillResult.SightKill: // キルサイトキル
				text = "Sightkill";
				break;

			default:
				break;
		}

		target.StartCoroutine(ShowFloatingTextObject(text, target, wait, overlapNum, 0.0f, 0.0f));

		yield return true;
	}

	/// <summary>
	/// Places a floating text over the target after a pause-aware wait. The world point above the
	/// effect root is converted to viewport coordinates by the main camera and back to world space
	/// by the GUI camera, so the UI object sits over the character on screen, and z is zeroed for
	/// the UI plane.
	/// </summary>
	private static IEnumerator ShowFloatingTextObject(string text, CombatCharacterData target, float wait, int overlapNum, float add_y = 0.0f, float add_z = 0.0f)
	{
		yield return target.StartCoroutine(WaitForSecondsAndBoundByPause(wait));

		Vector3 pos = target.damageEffectRoot.position + Vector3.up * 0.5f + Vector3.up * add_y + Vector3.forward * add_z;
		MissionController mission = MissionController.Instance;
		Camera guiCamera = mission.guiCamera;
		Camera mainCamera = mission.mainCamera;
		pos = mainCamera.WorldToViewportPoint(pos);
		pos = guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0.0f;

		GameObject obj = Utility.Instantiate(mission.uiParent.gameObject, mission.floatingTextSource.gameObject);
		FloatingText textObj = obj.GetComponent<FloatingText>();
		textObj.transform.localScale = Vector3.one;
		textObj.transform.position = pos;
		textObj.SetText(text, 1.0f, overlapNum);

		yield return true;
	}

	/// <summary>
	/// ダメージオブジェクトを表示します。
	/// </summary>
	/// <param name="chara">ダメージを受けるキャラ</param>
	/// <param name="damage">ダメージ量</param>
	/// <param name="heal">回復かどうか</param>
	public static System.Collections.IEnumerator ShowDamage(CombatCharacterData chara, int damage, float wait, bool heal, bool effectiveAttack, bool poison, bool randomPositionFlag)
	{
		// Shows a damage number as one sprite per digit under a new parent object. After a
		// real-time wait the parent is created in the UI, added to damageParentList and given, as
		// Succession, the number of live groups belonging to this character, itself included.
		// Colour is chosen with later checks overriding earlier ones: poison purple over
		// effective-attack yellow over heal green over red for non-enemies over white.
		string number = damage.ToString();
		int digit = number.Length;
		int i = 0;

		int offsetX = 0;
		int offsetY = 0;
		// The int overload excludes the upper bound, so offsets run from -40 to 39 horizontally
		// and -60 to 59 vertically; they are handed to each digit's animation.
		if (randomPositionFlag) {
			offsetX = UnityEngine.Random.Range(-40, 40);
			offsetY = UnityEngine.Random.Range(-60, 60);
		}

		// The world position is read before the wait, so the number appears where the character
		// was when ShowDamage was called.
		Vector3 pos = chara.damageEffectRoot.position + (Vector3.up * 0.3f);

		yield return chara.StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));

		MissionController mission = MissionController.Instance;
		Camera guiCamera = mission.guiCamera;
		Camera mainCamera = mission.mainCamera;

		Vector3 parent_pos = new Vector3(0, 0, 0);
		parent_pos = mainCamera.WorldToViewportPoint(pos);
		parent_pos = guiCamera.ViewportToWorldPoint(parent_pos);
		parent_pos.z = 0.0f;

		GameObject number_parent = UnityEngine.Object.Instantiate(mission.damageNumberParentSource, parent_pos, Quaternion.identity) as GameObject;
		number_parent.transform.parent = mission.uiParent;
		number_parent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		number_parent.transform.localPosition = new Vector3(0, 0, 0);
		number_parent.GetComponent<DamageNumberParent>().SetCombatCharacterData(chara);
		damageParentList.Add(number_parent);
		{
			// Iterating backwards lets RemoveAt drop destroyed entries without skipping the one
			// after each removal.
			for (int nIndex=damageParentList.Count - 1; nIndex>=0; --nIndex) {
				if ((damageParentList[nIndex] as GameObject) == null) {
					damageParentList.RemoveAt(nIndex);
				}
			}
		}

		{
			var succession_counter = 0;
			number_parent.GetComponent<DamageNumberParent>().Succession = succession_counter;
			foreach (GameObject successionDamage in damageParentList) {
				if (successionDamage != null) {
					if (successionDamage.GetComponent<DamageNumberParent>().GetCombatCharacterData() == chara) {
						succession_counter++;
					}
				}
			}
			// The count includes the group just added, so the first number for a character gets
			// Succession 1.
			number_parent.GetComponent<DamageNumberParent>().Succession = succession_counter;
			number_parent.GetComponent<DamageNumberParent>().Digit = digit;
		}

		Color color = Color.white;

		if (!chara.enemy_flag) {
			color = Color.red;
		}

		if (heal == true) {
			color = Color.green;
		}

		if (effectiveAttack) {
			color = Color.yellow;
		}

		if (poison) {
			color = new Color(140f / 255f, 70f / 255f, 220f / 255f, 1.0f);
		}

		// Digits are taken from the right, so index 0 is the ones digit. Example: for 123, '3'
		// gets index 0 and sits 50 units right, '1' gets index 2 at 0, which lays the digits out
		// left to right.
		while (i < digit) {
			ShowNumber(number_parent, pos, number.Substring(digit - i - 1, 1),
			                              i, digit, color, offsetX, offsetY);

			++i;
		}

		yield return true;
	}
	/// <summary>
	/// Creates one digit sprite from damageNumberSource indexed by the digit's value, placed 25
	/// units per position (35 for yellow numbers, which are also flagged as larger), starts it
	/// transparent and hands the layout to DamageNumber.StartAnimation.
	/// </summary>
	private static GameObject ShowNumber(GameObject parent, Vector3 pos, string number, int index, int digit, Color color, int offsetX, int offsetY)
	{
		MissionController mission = MissionController.Instance;

		bool plussize = false;
		float add_position = 25 * (digit - 1 - index);

		if (color == Color.yellow) {
			plussize = true;
			add_position = 35 * (digit - 1 - index);
		}

		pos = new Vector3(0, 0, 0);

		// int.Parse of a single character 0 to 9 selects the prefab for that digit.
		GameObject dmgObj = Utility.Instantiate(parent, mission.damageNumberSource[int.Parse(number)]);
		dmgObj.transform.parent = parent.transform;
		dmgObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		dmgObj.transform.localPosition = new Vector3(add_position, 0, 0);
		dmgObj.GetComponentInChildren<UISprite>().color = color;
		dmgObj.SetActive(true);

		UISprite sprite = dmgObj.GetComponentInChildren<UISprite>();
		sprite.alpha = 0f;

		dmgObj.GetComponent<DamageNumber>().StartAnimation(index, add_position, plussize, offsetX, offsetY);

		return dmgObj;
	}

	private static System.Collections.IEnumerator WaitForSecondsAndBoundByPause(float seconds)
	{
		// Waits the given number of seconds, counting only frames in which the mission is not
		// paused. Example: a 1 s wait with a 0.5 s pause in the middle ends about 1.5 s after it
		// started.
		float timeElapsed = 0f;

		while(timeElapsed < seconds) {
			if(MissionController.Instance.isPause == false) {
				timeElapsed += Time.deltaTime;
			}
			yield return null;
		}

		yield return true;
	}

	/// <summary>
	/// デバッグ用のログ表示
	/// </summary>
	/// <param name="logText">ログ文字列</param>
	private static void DebugLog(string logText)
	{
	}

	/// <summary>
	/// デバッグ用のログリセット
	/// </summary>
	private static void ClearDebugLog()
	{
	}

	/// <summary>
	/// デバッグ用のログ表示
	/// </summary>
	private static void DispDebugLog(string color = "white")
	{
	}

	/// <summary>
	/// Outcome of an attack returned to callers; most values also name the floating text
	/// ShowAttackResultObject shows.
	/// </summary>
	public enum AttackResult
	{
		Miss,    // 外れ
		Blocked,  // ブロック
		Hit,   // 通常の攻撃
		BackAttack, // バックアタック
		Crit,    // クリティカル
		Dodge, // 回避
		NotRangeDamageDodge, // 物理攻撃を受け付けない魔法属性攻撃の回避
		/// <summary>
		/// Returned by the element ability path when a used element meets a negative resistance.
		/// </summary>
		Weakness,
		Charge, // チャージ
		/// <summary>
		/// Block label shown without the guard sound, used by the full-block branches of the Leraje
		/// guards.
		/// </summary>
		BlockedNoSE,
		None    // なし
	}
	/// <summary>
	/// Selects the damage formula in MeleeAbilityDamage and whether MeleeKillDamage runs drain and
	/// the cool-time cut.
	/// </summary>
	internal enum AttackType
	{
		Physical,
		Element,
	}

	/// <summary>
	/// Tells AddMeleeDamageToTarget how to treat a hit: Fix skips partner scaling, and Ability or
	/// Fix hits by the player count as ability kills.
	/// </summary>
	private enum DamageKind
	{
		Normal,     // 通常攻撃
		Ability,    // アビリティ攻撃
		Fix,        // 固定値アビリティ攻撃
		percentage,
		None        // 何もない
	}

	/// <summary>
	/// Only AbilityKill and SightKill produce a label in ShowKillResultObject.
	/// </summary>
	private enum KillResult
	{
		Normal,			// 普通の表示
		AbilityKill,	// アビリティキル
		SightKill,		// キルサイトキル
		None			// 何もない
	};
}
