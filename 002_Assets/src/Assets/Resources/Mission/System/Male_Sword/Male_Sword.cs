/*
 * A sword character that binds rig joints from the avatar, falling back to its own transform when
 * there is none. It then runs the base setup. Its attack sound chooses one random index for both
 * swish and hit. It changes auto-attack timing so that the attack animation starts 0.4 seconds
 * before the attack delay elapses.
 */
using UnityEngine;

internal class Male_Sword : PlayerCharacterOnMission
{	
	internal override void InitializeCharacter()
	{
		// 親
		this.transformParent = avatarController ? avatarController.transform: this.transform;
		
		// アニメーション対象
		this.animationPivot = avatarController ? avatarController.transform.FindChild("Avatar/pivot") : this.transform;
		
		// ヒエラルキー関連ジョイント
		this.transformHips = avatarController ? avatarController.GetJoint("Hips") : this.transform;                   // アニメーションRoot（ルート移動にも使う）
		
		// エフェクト再生ノード
		this.damageEffectRoot = avatarController ? avatarController.GetJoint("Spine1") : this.transform;               // 殴られエフェクト
		this.abilityHitEffectRoot = avatarController ? avatarController.GetJoint("Spine1") : this.transform;          // スキル命中エフェクト
		this.abilityHeadEffectRoot = avatarController ? avatarController.GetJoint("Head") : this.transform;            // 覚醒状態アップエフェクト
		this.targetPivot = avatarController ? avatarController.GetJoint("Spine1") : this.transform;                    // カメラがこっち向く
		this.attackMagicLauncher = avatarController ? avatarController.GetJoint("LeftHand") : this.transform;
		this.magicEffectRoot = avatarController ? avatarController.GetJoint("Hips") : this.transform;
		this.magicEffectHandL = avatarController ? avatarController.GetJoint("LeftHand") : this.transform;
		this.magicEffectHandR = avatarController ? avatarController.GetJoint("RightHand") : this.transform;
		this.magicEffectBody = avatarController ? avatarController.GetJoint("Hips") : this.transform;
		// The sword's melee effect root is weapon_effect2.
		this.meleeWeaponEffectRoot = avatarController ? avatarController.GetJoint("weapon_effect2") : this.transform;
		
		attribute.weaponCategory = WeaponCategory.Sword;
		invokeAbilityFrame = 5;
		
		// 他の初期化も実行する
		base.InitializeCharacter();
	}
	
	internal override void PlayAttackSE()
	{
		// 乱数生成
		int random = Random.Range(1, 4);
		
		// SE設定
		string attackSE = "SWORD_SWISH_0" + random;
		// The index is 1 to 3 and is shared, so the stored hit sound always matches the swish just
		// played.
		normalAttackHitSE = "SWORD_HIT_0" + random;
		
		// SE再生
		SoundUtility.PlaySE(this.gameObject, attackSE);
	}
	
	internal override void AutoAttackAnimation()
	{
		// The timer advances only in the AutoAttacking state. Example: with ATTACK_DELAY 1.5, the
		// animation is requested once the timer passes 1.1.
		if(state == PlayerState.AutoAttacking)
		{
			// 前回の攻撃からのタイマー
			timeAfterLastAttack += Time.deltaTime;
			
			// 一定時間ごとに攻撃
			if(timeAfterLastAttack > attribute.ATTACK_DELAY - 0.4f)
			{
				// まだ攻撃アニメーションを開始していなければ
				if(attackAnimationPlayed == false)
				{
					// attackAnimationPlayed is only cleared in this method. While it stays false
					// past the threshold, AttackAnimation is requested on every call.
					AttackAnimation();
				}
			} else attackAnimationPlayed = false;
		}
	}
	
	internal override void AnimationController()
	{
		base.AnimationController();
		
		// 突撃アニメーション中はRoot分離
		if(IsCurrentAnimation(Animation.BreakingAttack) == false && outFromRoot) outFromRoot = false;
		
		// Pivotの座標を次フレーム用に取っておく
		prevPos = newPos;
	}
}
