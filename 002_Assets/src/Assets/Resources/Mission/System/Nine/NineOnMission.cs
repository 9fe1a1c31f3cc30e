/*
 * A character set up with full HP, a fast-cast buff and the ranged flag, but with the spear weapon
 * category and pistol sounds. An auto attack that paralysis does not skip requests the animation
 * and applies damage at once, with no projectile.
 */
using UnityEngine;

internal class NineOnMission : PlayerCharacterOnMission
{
	internal override void InitializeCharacter()
	{
		modelType = ModelType.Nine;
		
		// ステータスの初期化
		attribute.HP = attribute.HP_MAX;
		AttachBuff(BattleBuffType.Ace_FastCast, 100, 0);
		hasRangedWeapon = true;
		attribute.weaponCategory = WeaponCategory.Spear;
		
		// 他の初期化
		base.InitializeCharacter();
	}
	
	internal override void PlayAttackSE()
	{
		// 乱数生成
		int random = Random.Range(1, 4);
		
		// SE設定
		string attackSE			= "PISTOL_SHOT_0" + random;
		normalAttackHitSE		= "PISTOL_HIT_0" + random;
		
		// SE再生
		SoundUtility.PlaySE(this.gameObject, attackSE);
	}
	
	internal override void AutoAttacking()
	{
		timeAfterLastAttack = 0;
		
		// まひしているかのチェック
		if(IsEnableDebuff(BattleDebuffType.Paralyze)) {
			Paralyze debuff = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
			
			// 時々まひ中
			if(debuff.IsTemporarilyParalyze(true)) {
				debuff.TemporarilyParalyze();
				return;
			}
		}
		
		AttackAnimation();
		// Damage is applied in the same call as the animation request, with 0.6f as the third
		// argument.
		Damage.MeleeAttackDamage(attribute, targetEnemy.attribute, 0.6f);
	}
	
	internal override void AttackAnimation()
	{
		RequestPlayAnimation(Animation.NormalAttack);
	}
	
	internal override void AnimationController()
	{
		base.AnimationController();
		
		// A friendly unit outside a raid mission moves at 80% of its move speed per second while
		// the Run animation plays.
		if(IsCurrentAnimation(Animation.Run) && this.IsFriend() && !MissionController.Instance.raidMission)
		{
			// 移動のため座標更新
			Move(transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f);
		}
		if(IsCurrentAnimation(Animation.BreakingAttack) == false && outFromRoot) outFromRoot = false;
		prevPos = newPos;
	}

	internal override void Damaged() {
		// Hit reactions are skipped while isPlayingNormalAttackAnimation, inherited unchanged
		// here, returns true.
		if( !isPlayingNormalAttackAnimation() ) base.Damaged();
	}
}
