using UnityEngine;

/// <summary>
/// ジョブアビリティ（レイド）のボタン. 残り回数を表示する.
/// Written from its callers (MissionController: Setup(player), Dispoff(); RaidMissionAbility: JobAbilityCountSet(count)).
/// </summary>
internal class JobAbilityButton : MonoBehaviour
{
	internal PlayerCharacterOnMission owner;
	internal int jobAbilityCount;

	internal void Setup(PlayerCharacterOnMission player)
	{
		owner = player;
		gameObject.SetActive(true);
	}

	// ボタンを消す
	internal void Dispoff()
	{
		gameObject.SetActive(false);
	}

	internal void JobAbilityCountSet(int count)
	{
		jobAbilityCount = count;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = count.ToString();
		}
	}
}
