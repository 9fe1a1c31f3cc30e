/*
 * Runs a charged jump attack in three animation phases. In Charge, the loop animation must play
 * for ChargeTime seconds. Then the end animation starts, the enemy gains a PerfectDodge buff and
 * the state moves to Attack. In Attack, the enemy closes on the target between frames 8 and 20. At
 * frame 33 it spawns a ground effect, deals area physical damage around itself and ends the dodge
 * buff. A breaking sight shows while the loop plays, and ProcessEnd clears the sight and the buff
 * if they are still active.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1166140 : AbilityEffect_ProcessBase
{
	private readonly EnemyCommonData.Animation AnimationStartId =
		EnemyCommonData.Animation.Ability5_Start;

	private readonly EnemyCommonData.Animation AnimationLoopId =
		EnemyCommonData.Animation.Ability5_Loop;

	private static readonly EnemyCommonData.Animation AnimationEndId =
		EnemyCommonData.Animation.Ability5_End;

	private GameObject groundEffectPrefab;
	
	private readonly float ChargeTime = 1.0f;
	
	/// <summary>
	/// Grows only while the loop animation is current, so time spent in the start animation does
	/// not count toward ChargeTime.
	/// </summary>
	private float chargeElapsedTime = 0.0f;
	/// <summary>
	/// Together these flags let the sight be shown once on entering the loop and hidden once,
	/// either on leaving the loop or at ProcessEnd.
	/// </summary>
	private bool isAppearBreakingSight = false;
	private bool isDestroyBreakingSight = false;

	private readonly CameraShakeData[] cameraShakeDataArray =
	new CameraShakeData[] {
		new CameraShakeData((int)AnimationEndId, 5,
							new Vector3(0.05f, 0.05f, 0.05f), 0.1f),
		new CameraShakeData((int)AnimationEndId, 33,
							new Vector3(0.2f, 0.2f, 0.2f), 0.5f),
	};
	
	internal enum State
	{
		Charge,
		Attack,
		WaitEnd,
	};
	
	internal override void OnDestroy() {
		groundEffectPrefab = null;
		base.OnDestroy();
	}
	
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SNOWGIANT_BLOWFIST_HIT", (GameObject res)=>{
			groundEffectPrefab = res;
		}));
		yield return true;
	}
	
	protected override void ReleaseResources()
	{
	}
	
	protected override void ProcessStart()
	{
		EnemyCommonData enemy = User as EnemyCommonData;
		
		enemy.RequestPlayAnimation(AnimationStartId);
		ProcessState = (int)State.Charge;
		
		isAppearBreakingSight = false;
		isDestroyBreakingSight = false;
		chargeElapsedTime = 0.0f;
		SetCameraShakeData(cameraShakeDataArray);
	}
	
	protected override void ProcessEnd()
	{
		EnemyCommonData enemy = User as EnemyCommonData;
		
		if (isAppearBreakingSight && !isDestroyBreakingSight) {
			BreakingSightManager.Instance.HideBreakingSight(enemy);
		}
		
		// Ending the buff here covers a process that stops before the Attack state reaches frame
		// 33 and ends the buff itself.
		if (enemy.IsEnableBuff(BattleBuffType.PerfectDodge)) {
			PerfectDodge buff = enemy.GetEnableBuff(BattleBuffType.PerfectDodge) as PerfectDodge;
			buff.ForceEndRequest();
		}
	}
	
	protected override void ProcessUpdate()
	{
		bool isAnimation = true;
		MissionController mission = MissionController.Instance;
		EnemyCommonData enemy = User as EnemyCommonData;
		bool isUserStartAnimation = enemy.IsCurrentAnimation(AnimationStartId) == isAnimation;
		bool isUserLoopAnimation = enemy.IsCurrentAnimation(AnimationLoopId) == isAnimation;
		bool isUserEndAnimation = enemy.IsCurrentAnimation(AnimationEndId) == isAnimation;

		// The enemy turns toward the target only between frames 5 and 20 of the end animation,
		// never during the charge.
		if (isUserEndAnimation) {
			if (enemy.IsPassedCurrentAnimationFrame(5) && enemy.IsPassedCurrentAnimationFrame(20) == false) {
				IsTargetLook = true;
			} else {
				IsTargetLook = false;
			}
		} else {
			IsTargetLook = false;
		}
		
		if(!isUserStartAnimation && !isUserLoopAnimation && !isUserEndAnimation)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		
		if (isAppearBreakingSight == false && isUserLoopAnimation) {
			BreakingSightManager.Instance.ShowAddHocEffectSight(enemy);
			isAppearBreakingSight = true;
		}
		
		if (isAppearBreakingSight && isDestroyBreakingSight == false && !isUserLoopAnimation) {
			BreakingSightManager.Instance.HideBreakingSight(enemy);
			isDestroyBreakingSight = true;
		}
		
		switch ((State)ProcessState){
		case State.Charge:{
			if(isUserLoopAnimation){
				chargeElapsedTime += Time.deltaTime;
				if(chargeElapsedTime >= ChargeTime){
					enemy.RequestPlayAnimation(AnimationEndId);
					enemy.AttachBuff(BattleBuffType.PerfectDodge, 0, 0);
					ProcessState = (int)State.Attack;
					SoundUtility.PlaySE(enemy.gameObject,"COMBAT_JUMP");
				}
			}
			}
			break;
		case State.Attack:
			{
			if(isUserEndAnimation){
				if (enemy.IsPassedCurrentAnimationFrame(8) && enemy.IsPassedCurrentAnimationFrame(20) == false) {
					float dis = enemy.GetTargetDistanceExRadius();
					if(dis > 1f){		//1m以下の場合は停止する
						Vector3 targetVector = Target.Position - enemy.Position;
						targetVector.y = 0;
						float disVector = targetVector.magnitude;
						// Each frame moves a tenth of the flat distance to the target. With the
						// target 5 units away the step is Mathf.Lerp(0, 5, 0.1) = 0.5, so the
						// approach slows as it closes.
						enemy.Move(targetVector.normalized, Mathf.Lerp(0, disVector, 0.1f));
					}
				}
				// The window covers frames 33 to 40, but switching to WaitEnd makes the effect,
				// damage and sounds happen once.
				if (enemy.IsPassedCurrentAnimationFrame(33) && enemy.IsPassedCurrentAnimationFrame(40) == false) {
					Utility.Instantiate(mission.transform.parent.gameObject, groundEffectPrefab, enemy.Position, Quaternion.identity);
					AbilityEffect.EffectParam param = new AbilityEffect.EffectParam (AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
					// EnemyRange damage is centred on the enemy's own landing position rather than
					// on the target.
					param.effectPos = enemy.Position;
					EffectOnTarget(param);
					SoundUtility.PlaySE(enemy.gameObject,"COMBAT_COMMON_JUMP_HIT");
					SoundUtility.PlaySE(enemy.gameObject,"EVENT_MANGAEMO_GOGOGO");
					if (enemy.IsEnableBuff(BattleBuffType.PerfectDodge)) {
						PerfectDodge buff = enemy.GetEnableBuff(BattleBuffType.PerfectDodge) as PerfectDodge;
						buff.ForceEndRequest();
					}
					ProcessState = (int)State.WaitEnd;
				}
			}
			break;
			}
			
		case State.WaitEnd:
			if(!isUserStartAnimation && !isUserLoopAnimation && !isUserEndAnimation)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
