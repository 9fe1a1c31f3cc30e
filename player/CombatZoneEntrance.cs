using UnityEngine;

/// <summary>
/// Stand-in for the mission map prefab's entrance script (the prefab and its script are missing): the player stepping
/// into the wave's combat zone starts its battle (if not on already) (MissionController.inBattle, the wave's progress counted; the ready
/// FSMs wait for it) and the entrance closes.
/// </summary>
internal class CombatZoneEntrance : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		MissionController mission = MissionController.Instance;
		if (mission.inBattle || mission.thePlayer == null || other.gameObject != mission.thePlayer.gameObject)
		{
			return;
		}
		base.gameObject.SetActive(false);
		mission.inBattle = true;
		mission.missionProgress++;
	}
}
