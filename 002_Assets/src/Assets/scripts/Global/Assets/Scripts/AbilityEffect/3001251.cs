/*
 * Runs one enemy special ability as a coroutine. It makes the enemy invincible, raises the camera,
 * loads the effect prefabs, waits out a charge time and for the party to settle, then drops a
 * shower of emblem effects. Each emblem is an EmblemEffectData state machine that this class's
 * Update advances every frame; when one lands it calls BombDamage at its position. MakeEffect then
 * waits until every emblem reports Finish, restores the camera, guard, AI, buttons and mission
 * state, and calls End, which destroys the root effect and any emblem objects still alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class AbilityEffect_3001251 : AbilityEffectEx
{
	// 敵が必殺技中継続するAI時間の最低保証時間=準備チャージ時間
	private const float MINIMUM_WAIT_TIME = 2.5f;
	/// <summary>
	/// Number of emblems aimed at the player's area, built with the break sight shown.
	/// </summary>
	private const int EMBLEM_MAX_NUM = 20;
	/// <summary>
	/// Number of extra emblems scattered further from the camera, built without the break sight;
	/// they still call BombDamage where they land.
	/// </summary>
	private const int EMBLEM_DUMMY_MAX_NUM = 20;

	/// <summary>
	/// One emblem steps Ready, Start, Loop, End, Finish: Ready waits startTime, Start shows the
	/// start effect for StartEffectTime, Loop flies the effect until it is near the ground, and End
	/// destroys it, spawns the end effect, deals damage and waits EndEffectTime before Finish.
	/// </summary>
	private class EmblemEffectData
	{
		private enum State
		{
			None = -1,
			Ready = 0,
			Start,
			Loop,
			End,
			Finish,
		}

		private readonly float StartEffectTime = 0.5f;
		private readonly float EndEffectTime = 1.0f;
		/// <summary>
		/// Flight speed in world units per second during Loop.
		/// </summary>
		private readonly float MoveSpeed = 7.0f;
		/// <summary>
		/// Maximum steering rate in degrees per second once the emblem is within
		/// EndMagnetStartDistance.
		/// </summary>
		private readonly float RotateSpeed = 30.0f;
		/// <summary>
		/// The starting direction is tilted by a random angle in the range of plus or minus this
		/// many degrees.
		/// </summary>
		private readonly float InitMoveDirRandomAngle = 30.0f;
		/// <summary>
		/// Vertical distance to the target below which the emblem starts steering toward it.
		/// </summary>
		private readonly float EndMagnetStartDistance = 5.0f;

		private AbilityEffect_3001251 abilityEffect = null;
		private GameObject startEffectPrefab = null;
		private GameObject loopEffectPrefab = null;
		private GameObject endEffectPrefab = null;
		private float startTime = 0.0f;
		private Vector3 startPos = Vector3.zero;
		private Vector3 endPos = Vector3.zero;
		private bool isBreakingSight = false;

		private GameObject startEffect = null;
		private GameObject effect = null;
		private State state = State.None;
		private float stateElapsedTime = 0.0f;
		private Vector3 moveDir = Vector3.zero;

		internal EmblemEffectData(
			AbilityEffect_3001251 abilityEffect,
			GameObject startEffectPrefab,
			GameObject loopEffectPrefab,
			GameObject endEffectPrefab,
			float startTime,
			Vector3 startPos,
			Vector3 endPos,
			bool isBreakingSight)
		{
			this.abilityEffect = abilityEffect;
			this.startEffectPrefab = startEffectPrefab;
			this.loopEffectPrefab = loopEffectPrefab;
			this.endEffectPrefab = endEffectPrefab;
			this.startTime = startTime;
			this.startPos = startPos;
			this.endPos = endPos;
			this.isBreakingSight = isBreakingSight;
			// Starting in Ready means the first Update already counts toward startTime.
			this.state = State.Ready;
		}

		private void SetState(State setState)
		{
			// A repeated request for the current state is ignored, so the timer is not reset and
			// no effect is spawned twice.
			if (this.state != setState)
			{
				this.state = setState;
				// Each state's timing is measured from the moment it is entered.
				this.stateElapsedTime = 0.0f;

				GameObject eventObj = MissionController.Instance.transform.parent.gameObject;
				SaveData save = SaveDataManager.SaveData;

				switch (this.state)
				{
				case State.Start:
					// On the FAST quality setting no start effect is made; the null keeps the
					// later Destroy calls guarded.
					if (save.graphicsQuality != SaveData.GRAPHICS_QUALITY.FAST)
					{
						this.startEffect
							= Utility.Instantiate(
								eventObj,
								this.startEffectPrefab,
								this.startPos,
								Quaternion.identity);
					}
					else
					{
						this.startEffect = null;
					}
					break;
				case State.Loop:
					this.effect
						= Utility.Instantiate(
							eventObj,
							this.loopEffectPrefab,
							this.startPos,
							Quaternion.identity);
					// The start effect is removed once the loop effect takes its place.
					if (this.startEffect != null)
					{
						GameObject.Destroy(this.startEffect);
					}
					if (this.isBreakingSight)
					{
						BreakingSightManager.Instance.ShowMissileBreakSight(this.effect);
					}
					// 初期進行方向は、落下地点に向かいながら少しランダムにする
					this.moveDir = this.endPos - this.startPos;
					this.moveDir.Normalize();
					// The tilt is a rotation around the z axis, so it stays in the x-y plane: a
					// straight-down (0,-1,0) turned by 30 degrees becomes about (0.5,-0.87,0).
					this.moveDir = Quaternion.AngleAxis(Random.Range(-InitMoveDirRandomAngle, InitMoveDirRandomAngle), Vector3.forward) * this.moveDir;
					break;
				case State.End:
					// The break sight is hidden before its effect object is destroyed.
					if (this.isBreakingSight)
					{
						BreakingSightManager.Instance.HideMissileBreakSight(this.effect);
					}
					if (this.effect != null)
					{
						GameObject.Destroy(this.effect);
					}
					// Unity's Destroy is deferred to the end of the frame, so the loop effect's
					// position can still be read here for the end effect and for Bomb.
					if (save.graphicsQuality != SaveData.GRAPHICS_QUALITY.FAST)
					{
						Utility.Instantiate(
							eventObj,
							this.endEffectPrefab,
							this.effect.transform.position,
							Quaternion.identity);
					}

					this.Bomb();

					break;
				}
			}
		}

		internal void Update(float deltaTime)
		{
			// The timer grows before the switch, so a state changes on the frame its threshold is
			// reached.
			this.stateElapsedTime += deltaTime;

			switch (this.state)
			{
			case State.Ready:
				if (this.stateElapsedTime >= this.startTime)
				{
					this.SetState(State.Start);
				}
				break;
			case State.Start:
				if (this.stateElapsedTime >= this.StartEffectTime)
				{
					this.SetState(State.Loop);
				}
				break;
			case State.Loop:
                if (this.effect != null)
				{
					// A visible emblem starts at y 10; on a straight drop at MoveSpeed 7 it passes
					// y 0.5 after about 9.5 / 7 ≈ 1.36 seconds.
					if (this.effect.transform.position.y > 0.5f)
					{
						Vector3 endDir = this.endPos - this.effect.transform.position;
						// ある程度近づいたらある程度まっすぐ落下目標に向かうように
						if (Mathf.Abs(endDir.y) <= EndMagnetStartDistance)
						{
							// RotateTowards with a zero magnitude delta only turns the direction,
							// by at most RotateSpeed degrees per second.
							this.moveDir = Vector3.RotateTowards(this.moveDir, endDir.normalized, this.RotateSpeed * Time.deltaTime * Mathf.Deg2Rad, 0.0f);
						}

						float moveLength = this.MoveSpeed * deltaTime;
						// Renormalizing keeps each step exactly MoveSpeed times deltaTime long.
						this.effect.transform.position += this.moveDir.normalized * moveLength;
					}
					else
					{
						this.SetState(State.End);
					}
				}
				break;
			case State.End:
				// Finish is only reached after the end effect has had EndEffectTime to play, which
				// is what checkAttackEnd waits for.
				if (this.stateElapsedTime >= this.EndEffectTime)
				{
					this.SetState(State.Finish);
				}
				break;
			}
		}

		private void Bomb()
		{
			if (this.abilityEffect != null)
			{
				if (this.effect != null)
				{
					this.abilityEffect.BombDamage(this.effect.transform.position);
				}
			}
		}

		/// <summary>
		/// True only in Finish.
		/// </summary>
		internal bool IsEnd()
		{
			return (this.state == State.Finish);
		}

		/// <summary>
		/// Called from End to remove objects of emblems that have not finished, hiding the break
		/// sight first for visible ones.
		/// </summary>
		internal void DestroyEffect()
		{
			if (this.startEffect != null)
			{
				GameObject.Destroy(this.startEffect);
			}
			if (this.effect != null)
			{
				if (this.isBreakingSight)
				{
					BreakingSightManager.Instance.HideMissileBreakSight(this.effect);
				}

				GameObject.Destroy(this.effect);
			}
		}
	}

	GameObject interruptWindow;
	EnemyCommonData thisEnemy;
	GameObject emblemStartEffectPrefab = null;
	GameObject emblemLoopEffectPrefab = null;
	GameObject emblemEndEffectPrefab = null;
	/// <summary>
	/// Filled by MakeEffect, advanced by Update, waited on by checkAttackEnd and cleaned up by End.
	/// </summary>
	private List<EmblemEffectData> emblemEffectList = new List<EmblemEffectData>();

	public AbilityEffect_3001251() { }

	/// <summary>
	/// Every emblem is advanced with this frame's delta before the base update runs.
	/// </summary>
	internal override void Update()
	{
		foreach (EmblemEffectData emblem in this.emblemEffectList)
		{
			if (emblem != null)
			{
				emblem.Update(Time.deltaTime);
			}
		}

		base.Update();
	}

	internal override void OnDestroy()
	{
		rootEffectPrefab = null;
		emblemStartEffectPrefab = null;
		emblemLoopEffectPrefab = null;
		emblemEndEffectPrefab = null;

		base.OnDestroy();
	}

	/// <summary>
	/// The steps run in a fixed order: lock input and state, wait, spawn emblems, wait for them
	/// all, then undo each lock.
	/// </summary>
	internal override IEnumerator MakeEffect()
	{
		// 逃走ボタンがでていたら隠す
		interruptWindow = GameObject.Find("Surrender Button");
		if (interruptWindow != null)
		{
			interruptWindow.SetActive(false);
		}
		// 手持ちキャラのアビ使用を止める
		mission = MissionController.Instance;
		thisEnemy = enemyController.thisEnemy;
		// アビ演出スキップ対策
		MissionController.Instance.compulsionIdling = true;
		// 念のため自分の攻撃が終わるのを待ってアビ入り
		yield return StartCoroutine(checkAttackEnd());

		// 自分にターゲット変更
		thisEnemy.targetPC = mission.thePlayer;
		// 必殺中は無敵   
		thisEnemy.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);

		// 睨み
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAbilityReady);
		SoundUtility.PlaySE("COMBAT_N_NINBUSU_JUMP");

		// カメラをバトル前に取っているので必殺はカメラ位置を上げる
		MissionCamera mCamera = MissionCamera.Instance;
		// Offsets for the raised camera, switched off again after the emblems finish.
		mCamera.raidExtraCameraPosOffset.x = 3.5f;
		mCamera.raidExtraCameraPosOffset.y = 1.5f;
		mCamera.raidExtraCameraPosOffset.z = -10.0f;
		mCamera.raidExtraCameraRotOffset.x = -10.0f;
		mCamera.raidExtraCameraRotOffset.y = -10.0f;
		mCamera.raidExtraCamera = true;

		// Clearing the prefabs first means a missing key leaves null, and the later null checks
		// then skip that effect.
		this.rootEffectPrefab = null;
		this.emblemStartEffectPrefab = null;
		this.emblemLoopEffectPrefab = null;
		this.emblemEndEffectPrefab = null;

		// Each prefab is loaded one after another, and its callback stores the result.
		if (thisEnemy.GetChantPrefabKey() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetChantPrefabKey(),
				(GameObject res) => {
					this.rootEffectPrefab = res;
				}));
		}

		if (thisEnemy.GetCommonPrefabKey2() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey2(),
				(GameObject res) => {
					this.emblemStartEffectPrefab = res;
				}));
		}

		if (thisEnemy.GetCommonPrefabKey3() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey3(),
				(GameObject res) => {
					this.emblemLoopEffectPrefab = res;
				}));
		}

		if (thisEnemy.GetCommonPrefabKey4() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey4(),
				(GameObject res) => {
					this.emblemEndEffectPrefab = res;
				}));
		}

		// エフェクトはなんかよさげな所から出す。FBXで設定されてる情報だけだと敵モデルがカメラ外だと出ない
		if (this.rootEffectPrefab != null)
		{
			rootEffect = Utility.Instantiate(this.rootTransform.gameObject, this.rootEffectPrefab, Vector3.zero, Quaternion.identity);
		}
		else
		{
			rootEffect = null;
		}

		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");

		// The total wait is at least MINIMUM_WAIT_TIME: with DURATION 4 it waits 1.5 then 2.5
		// seconds, 4 in all; with DURATION 2 it waits only the 2.5.
		if (ability.DURATION > MINIMUM_WAIT_TIME)
		{
			// MINIMUM_WAIT_TIME後にエフェクトを出したいからそれ以降の時間調整
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION - MINIMUM_WAIT_TIME));
		}

		// 攻撃モーション最後まで見せる
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));
		yield return StartCoroutine(playerAbilityEndWait());
		// Set after the party has settled; it is reset to normal later only if no other code has
		// changed it.
		mission.nowState = MissionController.playState.nimbusAbility;

		// アビリティボタンの状態設定
		AbilityManager.Instance.isAbilityButtonEnable = false;

		// 着弾
		if (Random.Range(0, 2) == 0)
		{
			SoundUtility.PlayNpcVoice("NIMBUS_LIMIT_02_A_01");
		}
		else
		{
			SoundUtility.PlayNpcVoice("NIMBUS_LIMIT_02_A_02");
		}
		// プレイヤーキャラが演出の為勝手に移動しないようAIを止める
		mission.thePlayer.SetAIEnabled(false);
		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(false);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(false);
		}

		// 普通の攻撃に戻す(チャージにつられて腕を広げた状態のままにならないように)
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAbilityEnd);

		// 設置モーション開始
		if (this.emblemLoopEffectPrefab != null)
		{
			this.emblemEffectList.Clear();
			
			float intervalTime = 0.25f;
			float startPosRange = 12.0f; // 上空の降らしてくる範囲のｘ幅
			float endPosRange = 12.0f; // 着弾地点の範囲のｘ幅

			// 主人公の画面幅分
			Vector3 pos1 = mCamera.thisCamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, mission.thePlayer.Position.z));
			Vector3 pos2 = mCamera.thisCamera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, mission.thePlayer.Position.z));
			Vector3 diffPos = pos1 - pos2;
			startPosRange = Mathf.Abs(diffPos.x) * 2.0f;

			// 仲間の幅分プラス便宜的に2つ分幅広に
			if (mission.friendA != null)
			{
				Vector3 friendOffset = mission.thePlayer.Position - mission.friendA.Position;
				// With friendA 3 units from the player in x, the landing spread is (3 + 4) * 2 =
				// 14; without friendA it stays 12.
				endPosRange = (Mathf.Abs(friendOffset.x) + 4.0f) * 2.0f;
			}
			
			// 塊で落とす処理
			int randContNum = Random.Range(1, 4);
			int currentContNum = 1;
			int beforeStartDivX = 0;

			// 着弾地点に降ってくるエンブレム
			for (int i = 0; i < EMBLEM_MAX_NUM; ++i)
			{
				// The start spread is split into six columns.
				float intervalX = startPosRange / 6.0f;

				// Emblems are released every 0.25 seconds, from 0.25 to 5.0 seconds for 20
				// emblems.
				float startTime = intervalTime * (i + 1);

				int startDivX = Random.Range(0, 6);

				// ランダム塊
				if (randContNum < currentContNum)
				{
					if (beforeStartDivX < 3)
					{
						startDivX = beforeStartDivX + currentContNum;
					}
					else
					{
						startDivX = beforeStartDivX - currentContNum;
					}
					currentContNum++;
				}
				else
				{
					randContNum = Random.Range(1, 4);
					currentContNum = 1;
					beforeStartDivX = startDivX;
				}

				// 集中落としOFF
				float offsetX = -((startPosRange / 2.0f)) + ((intervalX * startDivX) + intervalX / 4.0f);
				Vector3 startPos = new Vector3(mission.thePlayer.Position.x + offsetX, 10.0f, mission.thePlayer.Position.z);

				// 着弾地点に集中させる
				intervalX = endPosRange / 6.0f; // x方向は中央から左右に6分割のうちの1つの幅3つ分だけ出現させる

				// The landing column lies within one column of the start column and is clamped to
				// 0 to 5, so column 0 lands in 0 or 1 and column 5 in 4 or 5.
				int endDivX = Random.Range(
					Mathf.Max(startDivX - 1, 0),
					Mathf.Min(startDivX + 1, 5) + 1);    // +1する理由はRandomのRangeで使われる引数の整数nの場合はn-1までの整数値がランダムに返されるからｗ・・

				// With endPosRange 12 the columns are 2 wide, so column 1 lands at -6 + 2 + 0.5 =
				// -3.5 from the player.
				offsetX = -((endPosRange / 2.0f)) + ((intervalX * endDivX) + intervalX / 4.0f);
				Vector3 endPos = new Vector3(mission.thePlayer.Position.x + offsetX, 0.0f, mission.thePlayer.Position.z);

				this.emblemEffectList.Add(new EmblemEffectData(
					this,
					this.emblemStartEffectPrefab,
					this.emblemLoopEffectPrefab,
					this.emblemEndEffectPrefab,
					startTime,
					startPos,
					endPos,
					true));
			}

			// 不可視エンブレム
			for (int i = 0; i < EMBLEM_DUMMY_MAX_NUM; ++i)
			{
				// Random start times from 0 to 5 seconds overlap the 0.25 to 5 second schedule of
				// the aimed emblems.
				float startTime = Random.Range(0.0f, 5.0f);


				// カメラの進行方向と敵座標から一枚目を落とす座標を算出
				Vector3 dummySetDir = mCamera.transform.TransformDirection(Vector3.forward);
				Vector3 enemyDir = thisEnemy.Position - mCamera.transform.position;
				enemyDir.y = 0.0f;
				float dot = Vector3.Dot(dummySetDir, enemyDir);
				// The enemy's flattened offset is projected on the camera's forward axis, giving
				// the point on that axis level with the enemy.
				Vector3 dummySetBasePos = mCamera.transform.position + (dummySetDir * dot);

				float offsetX = Random.Range(-20.0f, 20.0f);
				float offsetZ = Random.Range(10.0f, 20.0f);
				// These start at height 20 and fall straight toward y 0, spread 20 units to either
				// side and 10 to 20 units deeper in z.
				Vector3 startPos = new Vector3(dummySetBasePos.x + offsetX, 20.0f, dummySetBasePos.z + offsetZ);
				Vector3 endPos = startPos;
				endPos.y = 0.0f;

				this.emblemEffectList.Add(
					new EmblemEffectData(
						this,
						this.emblemStartEffectPrefab,
						this.emblemLoopEffectPrefab,
						this.emblemEndEffectPrefab,
						startTime,
						startPos,
						endPos,
						false));
			} 
		}

		// 全部が終わるのを待つ
		yield return StartCoroutine(checkAttackEnd());

		// Picks 0, 1 or 2 for one of three voices.
		int endVoice = Random.Range(0, 3);
		if (endVoice == 0)
		{
			SoundUtility.PlayNpcVoice("NIMBUS_LIMIT_02_D_01");
		}
		else if (endVoice == 1)
		{
			SoundUtility.PlayNpcVoice("NIMBUS_LIMIT_02_D_02");
		}
		else
		{
			SoundUtility.PlayNpcVoice("NIMBUS_LIMIT_02_D_03");
		}
		mCamera.raidExtraCamera = false;

		// The rest undoes each lock taken before the emblems were spawned.
		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;

		// 今の時間で攻撃したようにしないとまた攻撃アニメを開始すると言う恥さらし
		thisEnemy.timeAfterLastAttack = 0.0f;

		// 1アビ毎に使用できるアビリティ依存関係状態のビットの切り替え
		thisEnemy.abilityController.ABILITY_DEPENDENCY = 0;

		// NOTE : 複数同時発動を許さないで逃げたらアビ使えなくなるようにしないとバグる
		// バリア展開は絶好調のアビと複数同時発動可
		thisEnemy.abilityController.SetAbilities(false);
		MissionController.Instance.compulsionIdling = false;
		MissionController.Instance.finalAbilityNow = false;
		thisEnemy.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);

		// アビ実行時はステートを戻す
		if (mission.nowState == MissionController.playState.nimbusAbility)
		{
			mission.nowState = MissionController.playState.normal;
		}

		// アビリティボタンの状態設定
		AbilityManager.Instance.isAbilityButtonEnable = true;

		// 逃走ボタン表示
		if (interruptWindow != null)
		{
			interruptWindow.SetActive(true);
		}

		// 操作戻る
		// プレイヤーキャラAI実行再開
		mission.thePlayer.SetAIEnabled(true);
		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(true);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(true);
		}
		// End destroys the root effect and any emblem objects that are still alive.
		End();
		yield return true;
	}

	/// <summary>
	/// エフェクトが全部消えるの待ち
	/// </summary>
	/// <returns></returns>
	private IEnumerator checkAttackEnd()
	{
		// 念のため攻撃が終わったのを待ってアビ入り
		while (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			yield return false;
		}

		foreach (EmblemEffectData emblem in this.emblemEffectList)
		{
			while (emblem != null && !emblem.IsEnd())
			{
				yield return false;
			}
		}
	}

	// プレイヤーキャラのアビ終了待ち
	private IEnumerator playerAbilityEndWait()
	{
		if (mission.friendA != null && mission.friendA.attribute.HP > 0)
		{
			while (mission.friendA.attribute.HP > 0 && (!mission.friendA.isPlayingIdleAnimation() && !mission.friendA.isPlayingConcentrationAnimation() ||
					mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendA.state != PlayerCharacterOnMission.PlayerState.SpecialAttacking))
			{
				yield return false;
			}
		}
		if (mission.friendB != null && mission.friendB.attribute.HP > 0)
		{
			while (mission.friendB.attribute.HP > 0 && (!mission.friendB.isPlayingIdleAnimation() && !mission.friendB.isPlayingConcentrationAnimation() ||
					mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendB.state != PlayerCharacterOnMission.PlayerState.SpecialAttacking))
			{
				yield return false;
			}
		}

		// Set before the wait for the player and cleared in MakeEffect once the emblems finish.
		MissionController.Instance.finalAbilityNow = true;
		// The player also counts as settled while changing target or preparing an ability, but not
		// while the mission state is ability.
		while (MissionController.Instance.nowState == MissionController.playState.ability ||
		       !mission.thePlayer.isPlayingIdleAnimation() && !mission.thePlayer.isPlayingConcentrationAnimation() ||
				mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.SpecialAttacking &&
				mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility)
		{
			yield return false;
		}
		// 昇竜中は次の処理を待つ
		while (RaidMissionController.Instance.kizunaSummonAttackFlag)
		{
			yield return false;
		}
	}

	/// <summary>
	/// Every player object is found again on each landing; a player is hit if alive and closer than
	/// the ability radius plus its controller radius, for example 3 + 0.5 = 3.5 units.
	/// </summary>
	internal void BombDamage(Vector3 pos)
    {
        // MeleeAbilityDamageと中身は一緒だが範囲演出の為わけた
        float influenceRadius = ability.INFLUENCE_RADIUS;

        PlayerCharacterOnMission[] players
            = FindObjectsOfType(typeof(PlayerCharacterOnMission)) as PlayerCharacterOnMission[];

        if (players != null)
        {
			// Shown once per landing whenever the array is not null, even if no one is in range.
			mission.thePlayer.abilityManager.ShowCriticalHitEffect();

            foreach (PlayerCharacterOnMission mixTarget in players)
            {
                if (Vector3.Distance(pos, mixTarget.transform.position) < influenceRadius + mixTarget.charaController.radius &&
                    mixTarget.attribute.HP > 0)
                {
                    Damage.MeleeAbilityDamage(
                        Damage.AttackType.Physical,
                        this.ability,
                        this.user,
                        mixTarget.attribute);
                }
            }
        }
	}

	/// <summary>
	/// Destroys the root effect and any emblem objects still alive, then hands over to the base
	/// End.
	/// </summary>
	internal override void End()
	{
		if (this.rootEffect != null)
		{
			GameObject.Destroy(this.rootEffect);
		}

		foreach (EmblemEffectData emblem in this.emblemEffectList)
		{
			if (emblem != null)
			{
				emblem.DestroyEffect();
			}
		}

		base.End();
	}
}
