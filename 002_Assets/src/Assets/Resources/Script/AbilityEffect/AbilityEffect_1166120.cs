/*
 * Runs a charging enemy attack in three animation phases: start and loop while the enemy runs
 * facing the target, then an end phase with the strike. The Run state ends when the target is
 * within 6 units, after 5 seconds or when the enemy is bound. The end animation then deals damage
 * once if the target is within 2 units of the weapon between frames 13 and 17. A breaking sight
 * shown at start is hidden after one second or at ProcessEnd, whichever comes first.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1166120 : AbilityEffect_ProcessBase
{
	private readonly EnemyCommonData.Animation AnimationStartId =
		EnemyCommonData.Animation.Ability1_Start;

	private readonly EnemyCommonData.Animation AnimationLoopId =
		EnemyCommonData.Animation.Ability1_Loop;

	private static readonly EnemyCommonData.Animation AnimationEndId =
		EnemyCommonData.Animation.Ability1_End;

	private GameObject groundEffectPrefab;
	
	/// <summary>
	/// Set once the sight is hidden, so the one-second timer and ProcessEnd never both hide it.
	/// </summary>
	private bool isDestroyBreakingSight = false;
	
	private bool isPlayEffect = false;
	private bool isPlaySE = false;
	
	private readonly CameraShakeData[] cameraShakeDataArray =
	new CameraShakeData[] {
		new CameraShakeData((int)AnimationEndId, 16,
							new Vector3(0.05f, 0.05f, 0.05f), 0.1f),
	};
	
	internal enum State
	{
		Run,
		Attack,
		WaitEnd,
	};
	
	internal override void OnDestroy() {
		groundEffectPrefab = null;
		base.OnDestroy();
	}
	
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BANGAISYA_ZABZOU", (GameObject res)=>{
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
		ProcessState = (int)State.Run;
		isDestroyBreakingSight = false;
		BreakingSightManager.Instance.ShowAddHocEffectSight(enemy);
		SetCameraShakeData(cameraShakeDataArray);
		
		isPlayEffect = false;
		isPlaySE = false;
	}
	
	protected override void ProcessEnd()
	{
		if (isDestroyBreakingSight == false) {
			EnemyCommonData enemy = User as EnemyCommonData;
			BreakingSightManager.Instance.HideBreakingSight(enemy);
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
		
		// The enemy tracks the target through the whole run and up to frame 15 of the strike, then
		// holds its facing for the rest of the swing.
		if (isUserStartAnimation || isUserLoopAnimation) {
			IsTargetLook = true;
		} else if (isUserEndAnimation) {
			if (enemy.IsPassedCurrentAnimationFrame(15) == false) {
				IsTargetLook = true;
			} else {
				IsTargetLook = false;
			}
		} else {
			IsTargetLook = false;
		}
		
		if (!isPlayEffect && isUserEndAnimation && enemy.IsPassedCurrentAnimationFrame(16) && groundEffectPrefab != null)
		{
			Vector3 effectPosition = enemy.Position;
			effectPosition.y = 0;
			Utility.Instantiate(mission.transform.parent.gameObject, groundEffectPrefab, effectPosition, enemy.Rotation);
			isPlayEffect = true;
		}
		
		if (!isPlaySE && isUserEndAnimation && enemy.IsPassedCurrentAnimationFrame(1))
		{
			SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_ACTION_1");
			isPlaySE = true;
		}
		
		
		// Hides the sight once ProcessElapsedTime reaches 1.0, whatever the current state.
		if (isDestroyBreakingSight == false && ProcessElapsedTime >= 1.0f) {
			BreakingSightManager.Instance.HideBreakingSight(enemy);
			isDestroyBreakingSight = true;
		}
		
		switch ((State)ProcessState){
		case State.Run:
			if(isUserLoopAnimation){
				bool isEnd = false;
				float dis = enemy.GetTargetDistanceExRadius();
				if( dis <= 6.0f){
					isEnd = true;
				}
				// Any one of the three conditions ends the run. For example, a target that stays
				// 10 units away still triggers the strike once ProcessStateElapsedTime reaches
				// 5.0.
				if (ProcessStateElapsedTime >= 5.0f) {
					isEnd = true;
				}
				if (enemy.IsEnableDebuff(BattleDebuffType.Bind)) {
					isEnd = true;
				}
				if(isEnd){
					SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_VO_ATK_02");
					enemy.RequestPlayAnimation(AnimationEndId);
					ProcessState = (int)State.Attack;
				}
			}else if(!isUserStartAnimation && !isUserLoopAnimation){
				ProcessState = (int)State.WaitEnd;
			}
			break;
		case State.Attack:
			{
			// Leaving the end animation before a hit also falls through to WaitEnd, so the process
			// cannot stay stuck in Attack.
			if(isUserEndAnimation){
				if (enemy.IsPassedCurrentAnimationFrame(13) && enemy.IsPassedCurrentAnimationFrame(17) == false) {
					Vector3 targetVector = Target.Position - enemy.transformWeapon.position;
					targetVector.y = 0;
					float dis = targetVector.magnitude;
					if (dis <= 2.0f) {
						EffectOnTarget(new AbilityEffect.EffectParam (AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
						SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_COMMON_HIT");
						ProcessState = (int)State.WaitEnd;
					}
				}
			}else{
				ProcessState = (int)State.WaitEnd;
			}
			break;
			}
		case State.WaitEnd:
			{
			// Ends only when none of the three animations is current, so a WaitEnd reached
			// mid-strike lets the end animation finish first.
			if(!isUserStartAnimation && !isUserLoopAnimation && !isUserEndAnimation)
			{
				SetProcessEnd();
			}
			}
			break;
		}
		
	}
}
