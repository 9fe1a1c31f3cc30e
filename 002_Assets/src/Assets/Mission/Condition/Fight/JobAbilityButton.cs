using UnityEngine;

/// <summary>
/// ジョブアビリティ（レイド）のボタン. 残り回数を表示する.
/// </summary>
internal class JobAbilityButton : MonoBehaviour
{
	internal PlayerCharacterOnMission owner;
	internal int[] jobAbilityCount;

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

	// ジョブアビリティごとの使える回数 (ラベルは子の順に対応)
	internal void JobAbilityCountSet(int[] counts)
	{
		jobAbilityCount = counts;
		UILabel[] labels = GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < labels.Length && i < counts.Length; i++)
		{
			labels[i].text = counts[i].ToString();
		}
	}
}
