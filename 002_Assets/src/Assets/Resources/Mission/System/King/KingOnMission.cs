/*
 * A gun-wielding player character that fires two shots per auto attack, one from each muzzle.
 * Initialization sets full HP, a fast-cast buff and the ranged-weapon flags, then runs the base
 * setup. Each auto attack that paralysis does not skip starts the Shot coroutine and requests the
 * normal attack animation. Shot fires from muzzle, then from muzzle2 0.2 seconds later, each
 * through Shot_Sub, and applies damage once. AnimationController adds two things to the base:
 * forward movement while running, and root handling during the breaking attack. Hit reactions are
 * suppressed while an attack animation plays.
 */
using UnityEngine;
using System.Collections;

internal class KingOnMission : PlayerCharacterOnMission
{
	[SerializeField] internal string muzzleFlashPrefabName;		// 発射エフェクトのプレハブ名
	[SerializeField] internal string projectilePrefabName;		// 弾丸エフェクトのプレハブ名
	[SerializeField] internal Transform muzzle2;				// 銃口2
	
	internal override void InitializeCharacter()
	{
		// These values are set before base.InitializeCharacter runs, so the base setup already
		// sees the model type, full HP and the buff.
		modelType = ModelType.King;
		
		// ステータスの初期化
		attribute.HP = attribute.HP_MAX;
		AttachBuff(BattleBuffType.Ace_FastCast, 100, 0);
		hasRangedWeapon = true;
		attribute.weaponCategory = WeaponCategory.MagicalGun;
		
		// 他の初期化
		base.InitializeCharacter();
	}
	
	internal override void PlayAttackSE()
	{
		SoundUtility.PlaySE(this.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_SHOOT");
	}
	
	internal override void AutoAttacking()
	{
		// The timer is reset before the paralysis check, so an attack cancelled by paralysis still
		// uses up its interval.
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
		
		// Shot is started before the animation request, and its first 0.1 second wait gives the
		// animation time to begin before the first round appears.
		StartCoroutine(Shot());
		AttackAnimation();
	}
	
	internal override void AttackAnimation()
	{
		RequestPlayAnimation(Animation.NormalAttack);
	}
	
	internal override IEnumerator Shot()
	{
		// 発射開始タイミングを待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));
		
		// 一打目発射
		StartCoroutine(Shot_Sub(muzzle));
		
		// 発射間隔を待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		
		// 二打目発射
		StartCoroutine(Shot_Sub(muzzle2));
		
		// ダメージ判定
		Damage.MeleeAttackDamage(attribute, targetEnemy.attribute, 0.0f);
		
		// Counted from the start of Shot, the first round fires at 0.1 s and the second at 0.3 s.
		// Damage is applied once, right after the second round is started, with 0.0f as the third
		// argument.
		yield return true;
	}
	
	internal IEnumerator Shot_Sub(Transform mzl)
	{
		// SE再生
		PlayAttackSE();
		
		// 銃口エフェクトを発射
		GameObject muzzleFlash = Utility.Instantiate(this.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/"+muzzleFlashPrefabName) as GameObject, mzl.position, Quaternion.identity);
		muzzleFlash.transform.rotation = Rotation;
		
		// 弾丸エフェクトを発射
		GameObject projectile = Utility.Instantiate(this.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/"+projectilePrefabName) as GameObject, mzl.position, Quaternion.identity);
		projectile.transform.rotation = Rotation;
		
		// もし発射している間にターゲットが死んでいたら弾丸消して終了
		if(targetEnemy == null)
		{
			Destroy(projectile);
			yield break;
		}
		
		// 弾道を設定して発射
		BulletTrail trail = projectile.GetComponent<BulletTrail>();
		// The trail aims at a point 25 units ahead along this character's forward axis and 2 units
		// up. It does not aim at the target's position.
		trail.pos = transform.TransformPoint(Vector3.forward * 25.0f) + Vector3.up * 2.0f;
		trail.launched = true;
		
		// 命中エフェクトを発射
		GameObject hiteffect = Utility.Instantiate(this.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/"+meleeHitEffectName) as GameObject, targetEnemy.damageEffectRoot.position, Quaternion.identity);
		hiteffect.transform.rotation = Rotation;
		SoundUtility.PlaySE(hiteffect, "COMBAT_E_BHEI_BAYONET_SHOT_HIT");	// 命中時のサウンド
		
		yield return true;
	}
	
	internal override void AnimationController()
	{
		base.AnimationController();
		
		// Run中にワープして、かつ友軍だったら見た目が元に戻るまで移動する
		if(IsCurrentAnimation(Animation.Run) && this.IsFriend() && !MissionController.Instance.raidMission)
		{
			// 移動のため座標更新
			Move(transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f);
		}
					
		// 突撃アニメーション中はRoot分離
		if(IsCurrentAnimation(Animation.BreakingAttack))
		{
			// Pivot以下の座標
			newPos = animationPivot.localPosition;
			
			// Root分離せずに維持できる可動域のため、座標を逆に動かす
			transformParent.localPosition = new Vector3(-newPos.x, -newPos.y, -newPos.z);
			
			// FindTargetに制止されないよう必要
			outFromRoot = true;
			
			// 座標が前進した時のみ移動後の位置を適用
			if(newPos.z > prevPos.z)
			{
				// ターゲットに対しモデル表示が埋まらない幅を保持しているか確認
				float dist = GetDistanceToTarget();
				// Only frames where the pivot moves forward are applied, and only while the target
				// is more than 0.75 away. Example: prevPos.z 0.2 and newPos.z 0.5 move the
				// character 0.3 forward in its local space.
				if(dist > 0.75f) transform.position = transform.TransformPoint(newPos - prevPos);
			}
		}
		else if(outFromRoot) outFromRoot = false;
		
		// Pivotの座標を次フレーム用に取っておく
		prevPos = newPos;
	}

	// 通常攻撃アニメーション再生中はのけぞり防止、召喚して攻撃が止まってしまうのを防ぐ
	internal override bool isPlayingNormalAttackAnimation() {
		// All three gun animations count as a normal attack here. Damaged uses this result to skip
		// hit reactions.
		if(IsCurrentAnimation(Animation.NormalAttack)
		|| IsCurrentAnimation(Animation.Gun_Shoot)
		|| IsCurrentAnimation(Animation.Gun_Shoot_End)) return true;
		return false;
	}
	
	internal override void Damaged() {
		// 通常攻撃アニメーション再生中はのけぞり防止、召喚して攻撃が止まってしまうのを防ぐ
		if( !isPlayingNormalAttackAnimation() ) base.Damaged();
	}
}
