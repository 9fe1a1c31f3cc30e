using UnityEngine;

/// <summary>
/// ミッション単体起動（デバッグ）用のデータ. シーンに置かれ、MissionController などが FindObjectOfType で探す.
/// </summary>
internal class DebugMissionData : MonoBehaviour
{
	[System.Serializable]
	internal class debugPlayerData
	{
		[SerializeField] internal int level = 1;
		[SerializeField] internal Job job;
		[SerializeField] internal int jobLevel = 1;
		[SerializeField] internal int weaponId;
		[SerializeField] internal int weaponLevel = 1;
		[SerializeField] internal int clothesId;
		[SerializeField] internal int clothesLevel = 1;
		[SerializeField] internal AvatarModelType avatarModelType = AvatarModelType.Boy;
		[SerializeField] internal AbilityController.debugAbilitySlot[] debugAbilitySlots = new AbilityController.debugAbilitySlot[0];
		[SerializeField] internal int[] debugAutoAbilitySlot = new int[0];
		[SerializeField] internal int[] debugAutoAbilityLevels = new int[0];
	}

	[System.Serializable]
	internal class debugMissionData
	{
		[SerializeField] internal MissionObjective[] levels = new MissionObjective[0];
	}

	[SerializeField] internal debugPlayerData thePlayer = new debugPlayerData();
	[SerializeField] internal debugPlayerData friendA = new debugPlayerData();
	[SerializeField] internal debugPlayerData friendB = new debugPlayerData();
	[SerializeField] internal debugMissionData[] debugMission = new debugMissionData[0];
	[SerializeField] internal bool SE_DebugMode;
	[SerializeField] internal bool playersInvincible;
	[SerializeField] internal bool enemiesInvincible;
}
