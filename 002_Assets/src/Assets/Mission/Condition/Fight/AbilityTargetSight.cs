using UnityEngine;

/// <summary>
/// アビリティの狙う敵に出す照準（AbilityManager.ShowAbiltyTargetSight が出す）.
/// </summary>
internal class AbilityTargetSight : MonoBehaviour
{
	internal EnemyCommonData enemySelf;		// 照準を出した敵
	internal GameObject tapItObject;		// チュートリアルのタップ表示

	private void Start()
	{
		// 出した時のプレイヤーの狙い
		MissionController mission = MissionController.Instance;
		if (enemySelf == null && mission != null && mission.thePlayer != null)
		{
			enemySelf = mission.thePlayer.targetEnemy;
		}
	}

	internal GameObject ShowTapIt(GameObject addRootObj)
	{
		tapItObject = MenuUtility.FingerTapForBattleCreate(addRootObj, 0.0f, 0.0f);
		return tapItObject;
	}

	private void OnDestroy()
	{
		if (tapItObject != null)
		{
			Destroy(tapItObject);
			tapItObject = null;
		}
	}
}
