/*
 * Runs a sustained wind attack. ProcessStart plays the animation with a sound and a voice, and the
 * enemy faces the target until frame 37. At frame 27 a wind effect is attached to the weapon.
 * Between frames 37 and 90, the target takes physical damage at most once per HitIntervalTime
 * while it is within 4.5 units of the weapon. At frame 90 the wind is destroyed and the process
 * waits for the animation to end.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1168110 : AbilityEffect_ProcessBase
{
	private readonly EnemyCommonData.Animation AnimationId =
		EnemyCommonData.Animation.Ability1;

	private readonly float HitIntervalTime = 1.0f;
	
	private GameObject windEffectPrefab;
	private GameObject windEffectObject;
	
	internal enum State
	{
		Attack,
		WaitEnd,
	};
	
	private float hitIntervalElapsedTime;
	private bool isPlayEffect = false;
	
	internal override void OnDestroy() {
		windEffectPrefab = null;
		base.OnDestroy();
	}
	
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("IRONGIANT_WIND", (GameObject res)=>{
			windEffectPrefab = res;
		}));
		yield return true;
	}
	
	protected override void ReleaseResources()
	{
		if (windEffectObject != null) {
			GameObject.Destroy(windEffectObject);
		}
	}
	
	protected override void ProcessStart()
	{
		EnemyCommonData enemy = User as EnemyCommonData;
		enemy.RequestPlayAnimation(AnimationId);
		ProcessState = (int)State.Attack;
		// Starting the timer full lets the first hit land on the first eligible frame instead of
		// one interval later.
		hitIntervalElapsedTime = HitIntervalTime;
		isPlayEffect = false;
		SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_IRON_GIANT_ACTION_3");
		SoundUtility.PlayRandomNpcVoice("IRON_GIANT_ATTACK");
	}
	
	protected override void ProcessEnd()
	{
	}
	
	protected override void ProcessUpdate()
	{
		bool isAnimation = true;
		EnemyCommonData enemy = User as EnemyCommonData;
		bool isUserAnimation = enemy.IsCurrentAnimation(AnimationId) == isAnimation;
		
		if (isUserAnimation) {
			if( enemy.IsPassedCurrentAnimationFrame(37) == false){
				IsTargetLook = true;
			}else{
				IsTargetLook = false;
			}
		}
		if(!isUserAnimation){
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		
		switch ((State)ProcessState){
		case State.Attack:{
			if (!isPlayEffect && isUserAnimation && enemy.IsPassedCurrentAnimationFrame(27)) {
				// Spawned under the weapon's game object with zero position and identity rotation.
				// The reference is kept so the effect can be destroyed at frame 90 or in
				// ReleaseResources.
				windEffectObject = Utility.Instantiate(enemy.transformWeapon.gameObject, windEffectPrefab, Vector3.zero, Quaternion.identity);
				isPlayEffect = true;
			}
		
			if(enemy.IsPassedCurrentAnimationFrame(37) && enemy.IsPassedCurrentAnimationFrame(90) ==false ){
				hitIntervalElapsedTime += Time.deltaTime;
				if (hitIntervalElapsedTime >= HitIntervalTime) {
					Vector3 targetVector = Target.Position - enemy.transformWeapon.position;
					targetVector.y = 0;
					float dis = targetVector.magnitude;
					if(dis <= 4.5f){
						EffectOnTarget(new AbilityEffect.EffectParam (AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
						// The timer resets only on a hit, so a target that was out of range is
						// struck as soon as it comes back. For example, leaving 0.5 s after a hit
						// and returning at 2 s gives an immediate hit.
						hitIntervalElapsedTime = 0.0f;
						SoundUtility.PlaySE(enemy.gameObject,"COMBAT_M_IRON_GIANT_ACTION_3_HIT");
					}
				}
			}else if(enemy.IsPassedCurrentAnimationFrame(90)){
				//巻き起こる風を消す
				if (windEffectObject != null) {
					GameObject.Destroy(windEffectObject);
				}
				ProcessState = (int)State.WaitEnd;
			}
			}
			break;
			
		case State.WaitEnd:
			if(!isUserAnimation){
				SetProcessEnd();
			}
			break;
		}
	}
}
