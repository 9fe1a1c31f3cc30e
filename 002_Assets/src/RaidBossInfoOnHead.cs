/*
 * Keeps a buff-icon holder over a raid boss. Each frame it takes a point 1.8 units above the
 * enemy's ability hit effect root, projects it through the main camera to viewport space and back
 * through the GUI camera, and places itself there with z set to 0. It destroys itself when the
 * enemy's HP reaches 0, or when the enemy becomes null after SetupEnemy. SetupEnemy gives the
 * enemy this holder's buff icon manager and marks setup done.
 */
using UnityEngine;

public class RaidBossInfoOnHead : MonoBehaviour
{
	[SerializeField] internal BuffIconManager buffIconManager;

	internal EnemyCommonData enemy=null;
	internal bool isSetupEnemy=false;

	MissionController mission;

	void Start ()
	{
		mission = MissionController.Instance;
	}


	//-----------------------------------------------------------------------------------------------------
	//		更新処理
	//-----------------------------------------------------------------------------------------------------
	void Update ()
	{
		// 敵の位置を追いかける
		if (enemy!=null) {
			// アビリティエフェクト用のルートの更に上に表示する
			Vector3 targetPos = enemy.abilityHitEffectRoot.position + Vector3.up * 1.8f;
			// The main-camera to viewport to GUI-camera round trip gives the same screen position
			// in the GUI camera's world.
			targetPos = mission.mainCamera.WorldToViewportPoint (targetPos);
			targetPos = mission.guiCamera.ViewportToWorldPoint (targetPos);
			targetPos.z = 0;
			transform.position = targetPos;
			
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y,transform.localPosition.z);

			// 死亡していたら消さん
			if (enemy.attribute.HP <= 0) {
				// Destroy only takes effect at the end of the frame.
				Destroy (gameObject);
			}
		} else if (isSetupEnemy) {
			// 既に設定済みなのにourceEnemyがnullになっていたら消さん
			Destroy (gameObject);
		}


	}


	//-----------------------------------------------------------------------------------------------------
	//		デストロイ
	//-----------------------------------------------------------------------------------------------------
	void OnDestroy ()
	{
		enemy = null;
		mission = null;
		buffIconManager = null;
	}


	//-----------------------------------------------------------------------------------------------------
	//		ここでisSetupEnemyが設定されとる
	//-----------------------------------------------------------------------------------------------------
	internal void SetupEnemy (EnemyCommonData enemy)
	{
		this.enemy = enemy;
		// The enemy must not be null here, since the manager is written onto it straight away.
		this.enemy.buffIconManager = buffIconManager;

		// From here on, a null enemy makes Update destroy this object instead of waiting for
		// setup.
		isSetupEnemy = true;
	}
}
