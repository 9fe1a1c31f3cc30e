/*
 * Runs one enemy's scripted special attack as a chain of coroutines. MakeEffect hides the
 * surrender button and loads the chant, cannon and camera prefabs, skipping the first two on low
 * graphics quality. It then waits for the enemy to return to idle, plays the chant, waits for the
 * allies and the player to settle, freezes their AI and teleports the enemy to a fixed point.
 * MakeAbilityEffectOnTarget plays the remaining fire sounds on fixed delays, then undoes each
 * change and ends with Bomb at the player's position. The two methods pass state through fields:
 * the saved position, the spawned objects and the button.
 */
using UnityEngine;
using System.Collections;
using RAIN.Core;
using RAIN.Action;

//追加効果：　指定エネミー固有の特殊演出

class AbilityEffect_3001351 : AbilityEffectEx
{
    // Minimum waiting time before and after the move to the firing position
    const float MINIMUM_WAIT_TIME = 2.5f;
    /// <summary>
    /// Set in MakeEffect and shown again at the end of MakeAbilityEffectOnTarget; both steps are
    /// skipped if no object with that name exists.
    /// </summary>
    GameObject interruptWindow;

	GameObject cameraPrefab;
	GameObject cameraData;
	GameObject chantEffect;
	EnemyCommonData thisEnemy;
	/// <summary>
	/// Enemy position taken just before the teleport and written back once the four shots are over.
	/// </summary>
	Vector3 tmpPos;

	//----------------------------------------------------------------------
	// Methods
	//----------------------------------------------------------------------
	
	// Release the references to the loaded prefabs
	internal override void OnDestroy()
	{
		// Only the prefab references are cleared here; the instantiated objects are destroyed in
		// MakeAbilityEffectOnTarget.
		cameraPrefab = null;
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		base.OnDestroy();
	}
	
	// Attack processing
	internal override IEnumerator MakeEffect()
	{
		SoundUtility.PlayNpcVoice("QATOR_LIMIT_02");
		interruptWindow = GameObject.Find("Surrender Button");
		if (interruptWindow != null)
			interruptWindow.SetActive(false);

		// Stays true for the whole sequence and is cleared only in MakeAbilityEffectOnTarget.
		MissionController.Instance.compulsionIdling = true;
		// Initializing effects for this attack
		rootEffectPrefab = null;
		targetEffectPrefab = null;

		thisEnemy = enemyController.thisEnemy;
		thisEnemy.targetPC = mission.thePlayer;
		SaveData saveData = SaveDataManager.SaveData;
		// On low quality the chant and cannon prefabs are never loaded and their instances stay
		// null, but the camera prefab is always loaded.
		if (saveData.graphicsQuality != SaveData.GraphicsQualitiy.Low)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine
										("BEHE_CHANT", (res) => {
											rootEffectPrefab = res;
										}));
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine
										("ARMOR_ZERO_ALLCANON", (res) => {
											targetEffectPrefab = res;
										}));
		}
		else
		{
			rootEffectPrefab = null;
			targetEffectPrefab = null;
		}
		
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine
									  ("ARMOR_ZERO_ALLCANON_CAM", (res) => {
											cameraPrefab = res;
										}));

		mission = MissionController.Instance;

		//Wait till the enemy returns to idle
		yield return StartCoroutine(checkAttackEnd());

		//Launch First Effect
		if (saveData.graphicsQuality != SaveData.GraphicsQualitiy.Low)
		{
			chantEffect = Utility.Instantiate(rootTransform.gameObject, rootEffectPrefab,
										  Vector3.zero, Quaternion.identity);
		}
		else
		{
			chantEffect = null;
		}
		// 唸唱開始の効果音
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");
		//記述のDURATIONからMINIMUM_WAIT_TIMEを引く。
		if (ability.DURATION > MINIMUM_WAIT_TIME)
		{
			// Makes the teleport happen at DURATION at the earliest: with DURATION 8 this waits
			// 5.5 s and then 2.5 s more; with DURATION 2 it is skipped and only the 2.5 s wait
			// runs.
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION - MINIMUM_WAIT_TIME));
		}
		//移動する直前の座標を記憶する
		tmpPos = thisEnemy.transform.position;
		//移動のタイミングは秒数が変わっても毎回最小限の幅で行う
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));

		// The move can come later than DURATION, because it waits for every living ally and the
		// player to finish their current action.
		yield return StartCoroutine(playerAbilityEndWait());
		// Set here and put back to normal at the end only if nothing else has changed it
		// meanwhile.
		mission.nowState = MissionController.playState.finalAbility;
		// ensure that players are standing still
		mission.thePlayer.SetAIEnabled (false);
		if (mission.friendA != null) {
			mission.friendA.SetAIEnabled (false);
		}
		if (mission.friendB != null) { 
			mission.friendB.SetAIEnabled (false);
		}

		//Move to designated position.
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Ability1);
		// Fixed world position with zero rotation; the LookAt below then turns the enemy toward
		// its target.
		thisEnemy.transform.position = new Vector3 (2.7f, 2.0f, 97.0f);
		thisEnemy.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
		//効果の切り替え、同じGORootを使えないため
		if (chantEffect != null) {
			chantEffect.SetActive (false);
		}

		//Launch Second Effect
		if (saveData.graphicsQuality != SaveData.GraphicsQualitiy.Low)
		{
			hitEffect = Utility.Instantiate(((MonoBehaviour)mission).transform.parent.gameObject, targetEffectPrefab,
										Vector3.zero, Quaternion.identity);
		}
		else
		{
			hitEffect = null;
		}
		cameraData = Utility.Instantiate (((MonoBehaviour)mission).transform.parent.gameObject, cameraPrefab, 
			Vector3.zero, Quaternion.identity);
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_01");
		//首の角度を調整
		thisEnemy.transform.LookAt (thisEnemy.targetPC.transform);
		//0.1秒待ってから本体の攻撃処理
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));
		// The shots, cleanup and Bomb all run inside this call, so End() comes only after they
		// finish.
		yield return StartCoroutine(MakeAbilityEffectOnTarget(mission.thePlayer.transform.position));
		End();

		yield return true;
	}

	// スキャン開始から、キャラの攻撃モーションが終わるまで待機
	IEnumerator checkAttackEnd()
	{
		// Polls once per frame with no timeout.
		while (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			yield return false;
		}
	}
	/// 味方達の攻撃モーションの終了を待つ
	IEnumerator playerAbilityEndWait()
	{
		// 味方がいれば攻撃モーションを終えるまで動かさない。
		if (mission.friendA != null && 0 < mission.friendA.attribute.HP)
		{
			// Since && binds before ||, this keeps waiting while the ally is alive and either
			// plays neither idle nor concentration or is in a state other than AutoAttacking or
			// Idling. An ally at 0 HP ends the wait at once.
			while (0 < mission.friendA.attribute.HP && (!mission.friendA.isPlayingIdleAnimation() && !mission.friendA.isPlayingConcentrationAnimation()
				   || (mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
				   mission.friendA.state != PlayerCharacterOnMission.PlayerState.Idling)))
			{
				yield return false;
			}
		}
		if (mission.friendB != null && 0 < mission.friendB.attribute.HP)
		{
			while (0 < mission.friendB.attribute.HP && (!mission.friendB.isPlayingIdleAnimation() && !mission.friendB.isPlayingConcentrationAnimation()
				   || (mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
				   mission.friendB.state != PlayerCharacterOnMission.PlayerState.Idling)))
			{
				yield return false;
			}
		}
		// The player has no HP check and may also be in ChangingTarget or PrepareAbility.
		while (!mission.thePlayer.isPlayingIdleAnimation() && !mission.thePlayer.isPlayingConcentrationAnimation()
				|| (mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
					mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Idling &&
					mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget &&
					mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
		{
			yield return false;
		}
		// 試練の攻撃待機
		while (RaidMissionController.Instance.kizunaSummonAttackFlag) {
			yield return false;
		}
	}

	// Attack against the specified target
	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// With the 0.1 s lead-in, the four fire sounds come at 0.1, 2.6, 6.1 and 9.1 s; the
		// cleanup follows at 10.6 s.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));

		//2発目
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_02");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(3.5f));
		//3発目
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_03");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(3f));
		//4発目
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_04");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));

		//移動した位置を元に戻す
		thisEnemy.transform.position = tmpPos;
		// Resets the enemy's attack timer, counted from the end of this sequence.
		thisEnemy.timeAfterLastAttack = 0f;
		MissionController.Instance.compulsionIdling = false;
		// オートスロー終了
		if (mission.nowState == MissionController.playState.finalAbility)
		{
			mission.nowState = MissionController.playState.normal;
		}
		Destroy(cameraData);
		
		if (hitEffect != null)
		{
			Destroy( hitEffect );
		}
		if (chantEffect != null)
		{
			Destroy(chantEffect);
		}

		//中断ボタンを表示する。
		if (interruptWindow != null)
			interruptWindow.SetActive(true);

		// Marks the ability as resulted and resets the ability dependency before the abilities are
		// set again.
		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
		thisEnemy.abilityController.ABILITY_DEPENDENCY = 0;
		thisEnemy.abilityController.SetAbilities(false);

		//停止していたプレイヤー、味方を動かしてAutoAttack状態へ移行させる
		mission.thePlayer.SetAIEnabled(true);
		// Only the player is forced into AutoAttacking; the allies just get their AI back.
		mission.thePlayer.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
		if (mission.friendA != null) {
			mission.friendA.SetAIEnabled (true);
		}
		if (mission.friendB != null) {
			mission.friendB.SetAIEnabled (true);
		}
		//本体の爆発地点
		yield return StartCoroutine(Bomb(mission.thePlayer.transform.position, true));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));
		yield return true;
	}
}
