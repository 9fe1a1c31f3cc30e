/*
 * Keeps an info panel over an enemy on screen and tears it down when the enemy dies. Each frame it
 * takes a point above the enemy, projects it through the main camera to viewport space and back
 * out through the GUI camera. It swaps between the untargeted and targeted bar groups, hides the
 * panel while the camera is in its summon state, and destroys itself on death or when the enemy is
 * cleared after setup. SetupEnemy must run once after creation to hand the enemy to both child HP
 * bars, the name label and the buff icon manager. Enemy_HP_Bar fills its sprite from the enemy's
 * HP, and can hide until that enemy's AI reports a battle AI.
 */
using UnityEngine;

public class EnemyInfoOnHead : MonoBehaviour
{
	[SerializeField] internal GameObject rootObject;
	[SerializeField] internal GameObject noTargetedGroupObject;
	[SerializeField] internal GameObject targetedGroupObject;
	[SerializeField] internal UILabel labelName;
	[SerializeField] internal UISprite spriteLeaderMark;
	[SerializeField] internal BuffIconManager buffIconManager;

	internal EnemyCommonData enemy=null;
	internal bool isSetupEnemy=false;

	MissionController mission;
	MissionCamera mCamera;

	bool show = true;

	void Start ()
	{
		mission = MissionController.Instance;
		mCamera = MissionCamera.Instance;

		noTargetedGroupObject.SetActive(true);
		targetedGroupObject.SetActive(false);
	}


	//-----------------------------------------------------------------------------------------------------
	//		更新処理
	//-----------------------------------------------------------------------------------------------------
	void Update ()
	{
		// 敵の位置を追いかける
		if (enemy!=null) {
			// The untargeted panel sits 2.4 units above the enemy and the targeted one 1.8, so the
			// two groups need separate anchor heights.
			if (!enemy.isTargetedFromPlayer) {
				// ターゲットぢゃない
				Vector3 targetPos = enemy.gameObject.transform.position + Vector3.up * 2.4f;
				// World to viewport through the main camera, then viewport to world through the
				// GUI camera, puts the panel at the same screen spot the enemy occupies.
				targetPos = mission.mainCamera.WorldToViewportPoint (targetPos);
				targetPos = mission.guiCamera.ViewportToWorldPoint (targetPos);
				targetPos.z = 10;
				transform.position = targetPos;
			} else {
				// ターゲット
				Vector3 targetPos = enemy.gameObject.transform.position + Vector3.up * 1.8f;
				targetPos = mission.mainCamera.WorldToViewportPoint (targetPos);
				targetPos = mission.guiCamera.ViewportToWorldPoint (targetPos);
				targetPos.z = 10;
				transform.position = targetPos;

				transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y,transform.localPosition.z);

			}
			// The root is active only while the enemy is on screen and no summon is running;
			// without the show flag here this line would undo the summon hiding below every frame.
			rootObject.SetActive (enemy.isScreenVisible && show);
			// 死亡していたら消さん
			if (enemy.attribute.HP <= 0) {
				// Destroy only takes effect at the end of the frame, so the rest of Update still
				// runs this frame with the enemy set.
				Destroy (gameObject);
			}
		} else if (isSetupEnemy) {
			// 既に設定済みなのにourceEnemyがnullになっていたら消さん
			Destroy (gameObject);
		}

		// タゲられてる時は表示を変える処理
		if (mCamera.currentState == MissionCamera.CameraState.Summon) {
			// 召喚演出中は隠す
			if (show){
				// The show flag makes the SetActive call happen once per state change instead of
				// every frame.
				rootObject.SetActive (false);
				show = false;
			}
		} else {
			if (!show){
				// 召喚演出中以外は表示
				rootObject.SetActive (true);
				show = true;
			}
		}
		// Everything after this point needs an enemy, so no group switching happens before
		// SetupEnemy.
		if (enemy == null) {
			return;
		}
		if ( !enemy.isTargetedFromPlayer) {
			// 一覧バー
			noTargetedGroupObject.SetActive (true);
			targetedGroupObject.SetActive (false);
		} else {
			// タゲられてバー
			noTargetedGroupObject.SetActive (false);
			targetedGroupObject.SetActive (true);
		}

		// During the start camera state the targeted group is forced on, overriding the choice
		// just made from isTargetedFromPlayer.
		if (mCamera.currentState == MissionCamera.CameraState.Start) {
			noTargetedGroupObject.SetActive (false);
			targetedGroupObject.SetActive (true);
		}

		// 開始時敵HPバー非表示の場合はラベル表示開始
		if (Database<GameConstantDatabase,GameConstantData>.Get ("MISSION_START_HP_BAR_HIDE").IntValue == 1) {
			// Alpha 0 means SetupEnemy hid the label; once the start camera reaches
			// BattleStartEnemyToPC or later, or the mission is in battle, the label and leader
			// mark appear, and alpha 1 stops this from running again.
			if (labelName.alpha <= 0f) {
				if ( (mCamera.currentState == MissionCamera.CameraState.Start && mCamera.startCameraState >= MissionCamera.StartCameraState.BattleStartEnemyToPC) || mission.inBattle) {
					labelName.alpha = 1;
					spriteLeaderMark.gameObject.SetActive (enemy.isLeader);
				}
			}
		}
	}


	//-----------------------------------------------------------------------------------------------------
	//		デストロイ
	//-----------------------------------------------------------------------------------------------------
	void OnDestroy ()
	{
		enemy = null;
		mission = null;
		mCamera = null;
		buffIconManager = null;
	}


	//-----------------------------------------------------------------------------------------------------
	//		ここでisSetupEnemyが設定されとる
	//-----------------------------------------------------------------------------------------------------
	internal void SetupEnemy (EnemyCommonData enemy)
	{
		this.enemy = enemy;

		// Only the first Enemy_HP_Bar under each group receives the enemy; a group without one is
		// skipped.
		Enemy_HP_Bar bar = noTargetedGroupObject.GetComponentInChildren<Enemy_HP_Bar> ();
		if (bar != null) {
			bar.enemy = enemy;
		}
			
		Enemy_HP_Bar barTgt = targetedGroupObject.GetComponentInChildren<Enemy_HP_Bar> ();
		if (barTgt != null) {
			barTgt.enemy = enemy;
		}

		if (enemy.enemyData != null) {
			labelName.text = enemy.enemyData.name;
		} else {
			labelName.text = "No Data";
		}

		// The enemy keeps a reference to this panel's buff icon manager so it can drive the icons
		// itself.
		this.enemy.buffIconManager = buffIconManager;

		// Set only after the enemy is stored, so Update can tell "never set up" from "set up but
		// the enemy has since become null".
		isSetupEnemy = true;

		// With the hide-at-start constant at 1 the name and leader mark start hidden, and Update
		// reveals them when battle begins.
		if (Database<GameConstantDatabase,GameConstantData>.Get ("MISSION_START_HP_BAR_HIDE").IntValue == 1) {
			labelName.alpha = 0;
			spriteLeaderMark.gameObject.SetActive (false);
		} else {
			spriteLeaderMark.gameObject.SetActive (enemy.isLeader);
		}
	}
}


/// <summary>
/// Child HP bar of EnemyInfoOnHead; its enemy is assigned by SetupEnemy, and it stays empty until
/// then.
/// </summary>
class Enemy_HP_Bar : MonoBehaviour
{
	[SerializeField] internal UISprite thisHPBar;
	[SerializeField] internal UISprite frame;

	internal EnemyCommonData enemy=null;

	void Start ()
	{
	}

	void Update ()
	{
		if (enemy != null) {
			// The fill is the ratio of current to max HP, recomputed every frame.
			thisHPBar.fillAmount = enemy.attribute.HP / enemy.attribute.HP_MAX;
		}
	}

	// 20140416追加 開始時敵HPバー非表示
	void LateUpdate()
	{
		// LateUpdateにしたのは、「ターゲットされたらコール」のスクリプトの更新を待つため
		if (Database<GameConstantDatabase,GameConstantData>.Get ("MISSION_START_HP_BAR_HIDE").IntValue == 1) {
			// When the constant is 1, the bar and frame are hidden whenever no enemy is assigned.
			if (enemy != null) {
				// An AI controller of any other type yields null here and is treated the same as
				// not being in battle.
				MissionEnemyAIController aiController = enemy.aiController as MissionEnemyAIController;
				if (aiController == null || aiController.IsCurrentBattleAI () == false) {
					// 戦闘中ではない
					thisHPBar.alpha = 0;
					frame.alpha = 0;
				} else {
					// 表示
					thisHPBar.alpha = 1;
					frame.alpha = 1;
				}
			} else {
				// enemyがnull
				thisHPBar.alpha = 0;
				frame.alpha = 0;
			}
		}
	}
		
	void OnDestroy ()
	{
		enemy = null;
	}
}
