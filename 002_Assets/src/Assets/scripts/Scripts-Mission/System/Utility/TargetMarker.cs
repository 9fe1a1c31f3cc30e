/*
 * Each frame, moves this marker to a point 1.35 units above the player's current target, projected
 * from the main camera into GUI space. With no target, the marker stays where it was.
 */
using UnityEngine;
	
class TargetMarker : MonoBehaviour
{
	internal EnemyCommonData target;
	Vector3 pos;
	MissionController mission;
	void Awake()
	{} 
	void Start()
	{
		mission = MissionController.Instance;
	}



	void Update()
	{
		target = mission.thePlayer.targetEnemy;
		if (target == null)
			return;
		pos = target.gameObject.transform.position;
		pos += Vector3.up * 1.35f;
		pos = mission.mainCamera.WorldToViewportPoint(pos);
		pos = mission.guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0;
		transform.position = pos;
	}
}
