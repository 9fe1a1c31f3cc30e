using UnityEngine;

/// <summary>
/// 発動したアビリティの名前の表示（AbilityManager が作って並べ、終わったら消す）.
/// </summary>
internal class InvokedAbilityName : MonoBehaviour
{
	[SerializeField] internal float displayTime = 2.0f;		// 表示時間（秒）
	[SerializeField] internal float moveUpHeight = 40.0f;	// 次の名前が出た時に上がる高さ
	private float elapsed;

	internal void Init(string abilityName)
	{
		elapsed = 0f;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = abilityName;
		}
	}

	internal void MoveUp()
	{
		transform.localPosition += Vector3.up * moveUpHeight;
	}

	internal bool IsEnd()
	{
		return elapsed >= displayTime;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
	}
}
