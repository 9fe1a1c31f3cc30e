using UnityEngine;

internal sealed class AdventurePanelKizunaTimer : MonoBehaviour
{
	[SerializeField]
	UILabel mLabel = null;

	/// <summary>残り時間 (秒).</summary>
	internal float leftTime { get; private set; }

	internal void SetLeftTime(float time)
	{
		leftTime = Mathf.Max(time, 0f);
		if (mLabel != null)
		{
			mLabel.text = Mathf.CeilToInt(leftTime).ToString();
		}
	}
}
