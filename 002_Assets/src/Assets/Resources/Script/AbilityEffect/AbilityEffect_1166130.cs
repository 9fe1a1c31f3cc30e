/*
 * Plays a single heavy enemy strike. ProcessStart starts the animation and a voice. Each frame,
 * the enemy faces the target until frame 25 and an action sound plays at frame 8. At frame 34 an
 * impact effect is spawned on the ground under the weapon. Physical damage is dealt once if the
 * target is within 2 units of the weapon between frames 30 and 36, and the process ends once the
 * animation stops being current.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1166130 : AbilityEffect_ProcessBase
{
	private static readonly EnemyCommonData.Animation AnimationId =
		EnemyCommonData.Animation.Ability3;

	private GameObject groundEffectPrefab;
	
	private bool isPlayEffect = false;
	private bool isPlaySE = false;
	
	private readonly CameraShakeData[] cameraShakeDataArray =
	new CameraShakeData[] {
		new CameraShakeData((int)AnimationId, 35,
							new Vector3(0.1f, 0.1f, 0.1f), 0.2f),
	};
	
	internal enum State
	{
		Attack,
		WaitEnd,
	};
	
	internal override void OnDestroy() {
		groundEffectPrefab = null;
		base.OnDestroy();
	}
	
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BANGAISYA_IMPACT", (GameObject res)=>{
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
		
		enemy.RequestPlayAnimation(AnimationId);
		ProcessState = (int)State.Attack;
		SetCameraShakeData(cameraShakeDataArray);
		
		isPlayEffect = false;
		isPlaySE = false;
		
		SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_VO_ATK_01");
	}
	
	protected override void ProcessEnd()
	{
	}
	
	protected override void ProcessUpdate()
	{
		bool isAnimation = true;
		MissionController mission = MissionController.Instance;
		EnemyCommonData enemy = User as EnemyCommonData;
		bool isUserAnimation = enemy.IsCurrentAnimation(AnimationId) == isAnimation;
		if (isUserAnimation) {
			if (enemy.IsPassedCurrentAnimationFrame(25) == false) {
				IsTargetLook = true;
			} else {
				IsTargetLook = false;
			}
		}
		// Leaving the animation forces WaitEnd, which ends the process in the same update.
		if (!isUserAnimation) {
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		
		
		if (!isPlayEffect && isUserAnimation && enemy.IsPassedCurrentAnimationFrame(34) && groundEffectPrefab != null)
		{
			// The effect is placed below the weapon rather than the body, flattened to y = 0, and
			// spawned unrotated under the mission's parent object.
			Vector3 effectPosition = enemy.transformWeapon.position;
			effectPosition.y = 0;
			Utility.Instantiate(mission.transform.parent.gameObject, groundEffectPrefab, effectPosition, Quaternion.identity);
			isPlayEffect = true;
		}
		
		if (!isPlaySE && isUserAnimation && enemy.IsPassedCurrentAnimationFrame(8))
		{
			SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_ACTION_2");
			isPlaySE = true;
		}
		
		switch ((State)ProcessState) {
		case State.Attack:
			{
				// Moving to WaitEnd after a hit keeps the damage to one application even though
				// the window spans several frames.
				if (enemy.IsPassedCurrentAnimationFrame(30) && enemy.IsPassedCurrentAnimationFrame(36) == false) {
					Vector3 targetVector = Target.Position - enemy.transformWeapon.position;
					targetVector.y = 0;
					float dis = targetVector.magnitude;
					if (dis <= 2.0f) {
						EffectOnTarget(new AbilityEffect.EffectParam (AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
						SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_BANGAISYA_COMMON_HIT");
						ProcessState = (int)State.WaitEnd;
					}
				}
			}
			break;
			
		case State.WaitEnd:{
			if(!isUserAnimation){
				SetProcessEnd();
			}
			break;
		}
      }
	}
}
