using UnityEngine;

/// <summary>
/// レベルアップで変わったパラメータ 1 行
/// </summary>
internal class MissionResultContentLevelupParamData : MenuRecordBase
{
	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelBefore;

	[SerializeField]
	private UILabel labelAfter;

	/// <summary>整数のパラメータ</summary>
	internal void Setup(string paramName, int before, int after)
	{
		SetTexts(paramName, before.ToString(), after.ToString());
	}

	/// <summary>小数のパラメータ</summary>
	internal void Setup(string paramName, float before, float after)
	{
		SetTexts(paramName, before.ToString("0.0"), after.ToString("0.0"));
	}

	private void SetTexts(string paramName, string before, string after)
	{
		if (labelName != null)
		{
			labelName.text = paramName;
		}
		if (labelBefore != null)
		{
			labelBefore.text = before;
		}
		if (labelAfter != null)
		{
			labelAfter.text = after;
		}
	}
}
