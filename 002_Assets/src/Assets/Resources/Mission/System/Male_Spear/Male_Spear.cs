/*
 * A spear character that binds rig joints from the avatar, or from its own transform when there is
 * none. It sets the weapon category and ability frame, then runs the base setup. Each attack sound
 * picks one random index for both the swish and the matching hit sound. The animation logic is the
 * base's, plus clearing the root-separation flag after a breaking attack.
 */
using UnityEngine;

internal class Male_Spear : PlayerCharacterOnMission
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
		// The melee weapon effect is attached at weapon_effect1.
		this.meleeWeaponEffectRoot = avatarController ? avatarController.GetJoint("weapon_effect1") : this.transform;
		
		attribute.weaponCategory = WeaponCategory.Spear;
		invokeAbilityFrame = 11;
		
		// 他の初期化も実行する
		base.InitializeCharacter();
	}
	
	internal override void PlayAttackSE()
	{
		// 乱数生成
		int random = Random.Range(1, 4);
		
		// SE設定
		string attackSE         = "SPEAR_SWISH_0" + random;
		// The index is 1 to 3, shared by both names, so a swish is always paired with the hit
		// sound of the same index. Example: 3 gives SPEAR_SWISH_03 and SPEAR_HIT_03.
		normalAttackHitSE       = "SPEAR_HIT_0" + random;
		
		// SE再生
		SoundUtility.PlaySE(this.gameObject, attackSE);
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
