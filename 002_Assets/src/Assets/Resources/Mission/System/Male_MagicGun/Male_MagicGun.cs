/*
 * A magic-gun character whose initialization binds rig joints from the avatar, including the
 * muzzle, before running the base setup. An auto attack that paralysis does not skip only requests
 * the Gun_Shoot animation; this class does not start Shot itself. Shot waits 0.2 seconds, plays a
 * random shot sound, and spawns a flash and a projectile. It then hands the MagicGunShot component
 * the target pivot, both attributes and the hit effect, and launches it. No damage call appears in
 * this class.
 */
using UnityEngine;
using System.Collections;

internal class Male_MagicGun : PlayerCharacterOnMission
{	
	[SerializeField] internal string muzzleFlashPrefabName;		// 発射エフェクトのプレハブ名
	[SerializeField] internal string projectilePrefabName;		// 弾丸エフェクトのプレハブ名
	
	internal override void InitializeCharacter()
	{
		// When avatarController is absent, every reference below falls back to this character's
		// own transform.
		hasRangedWeapon = true;
		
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
		
		this.muzzle = avatarController ? avatarController.GetJoint("weapon_effect1") : this.transform;	// 銃口	
		
		// The animator is assigned only when an avatar exists; otherwise it keeps its current
		// value.
		if(avatarController) this.animator = avatarController.GetComponentInChildren<Animator>();
		
		attribute.weaponCategory = WeaponCategory.MagicalGun;
		invokeAbilityFrame = 11;
		
		// 他の初期化も実行する
		base.InitializeCharacter();
	}
	
	internal override void PlayAttackSE()
	{
		// 乱数生成
		int random = Random.Range(1, 4);
		
		// SE設定
		string attackSE			= "PISTOL_SHOT_0" + random;
		// Random.Range with integers excludes the upper bound, so the index is 1 to 3, and the
		// shot and hit sounds share it. Example: 2 gives PISTOL_SHOT_02 and PISTOL_HIT_02.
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
		// Unlike the two-muzzle character, nothing here starts Shot or applies damage.
		AttackAnimation();
	}
	
	internal override void AttackAnimation()
	{
		RequestPlayAnimation(Animation.Gun_Shoot);
	}
	
	internal override IEnumerator Shot()
	{
		// 発射開始タイミングを待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		
		// SE更新
		PlayAttackSE();
		
		// 発射エフェクト生成
		GameObject muzzleFlash = Utility.Instantiate(this.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/"+muzzleFlashPrefabName) as GameObject, muzzle.position, Quaternion.identity);
		muzzleFlash.transform.rotation = Rotation;
		
		// 弾丸エフェクト生成
		GameObject projectile = Utility.Instantiate(this.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/"+projectilePrefabName) as GameObject, muzzle.position, Quaternion.identity);
		projectile.transform.rotation = Rotation;
		
		// もし弾丸が飛んでいる間にターゲットが死んだらオブジェクト破棄
		if(targetEnemy == null)
		{
			Destroy(projectile);
			yield break;
		}
		
		// 終了位置を設定
		MagicGunShot shot = projectile.GetComponent<MagicGunShot>();
		// The projectile's end point is the target's targetPivot, so it follows that transform
		// rather than a fixed point.
		shot.targetTransform = targetEnemy.targetPivot;
		
		// 弾丸エフェクトの起動
		shot.attacker = attribute;
		shot.target = targetEnemy.attribute;
		shot.hitEffect = meleeHitEffectPrefab;
		shot.Launch();
		
		yield return true;
	}
	
	internal override void AnimationController()
	{
		base.AnimationController();
		
		// 突撃アニメーション中はRoot分離
		if(IsCurrentAnimation(Animation.BreakingAttack) == false && outFromRoot) outFromRoot = false;
		
		// Pivotの座標を次フレーム用に取っておく
		prevPos = newPos;
	}
	
	internal bool isAiming()
	{
		// Aiming is true only while the Gun_Aim_Loop animation plays.
		if(IsCurrentAnimation(Animation.Gun_Aim_Loop)) return true;
		return false;
	}
}
