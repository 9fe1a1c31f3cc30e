using UnityEngine;

internal sealed class AdventurePanelKizunaGauge : MonoBehaviour
{
	[SerializeField]
	UISprite mFrame = null;

	[SerializeField]
	UISprite mGauge = null;

	/// <summary>通常の絆達成上限.</summary>
	internal int bond_limit_1;

	/// <summary>リミットブレイクの絆達成上限.</summary>
	internal int bond_limit_2;

	int mKizunaValue;

	/// <summary>溜まった絆 (上限まで). ゲージに描く.</summary>
	internal int KizunaValue
	{
		get { return mKizunaValue; }
		set
		{
			int limit = bond_limit_2 > 0 ? bond_limit_2 : bond_limit_1;
			mKizunaValue = (limit > 0) ? Mathf.Min(value, limit) : value;
			if (mGauge != null && limit > 0)
			{
				mGauge.fillAmount = (float)mKizunaValue / limit;
			}
		}
	}

	/// <summary>通常の上限を超えたか.</summary>
	internal bool isLimitBreak { get { return bond_limit_1 > 0 && mKizunaValue >= bond_limit_1; } }

	/// <summary>絆が上限 (リミットブレイクの上限) に達したか.</summary>
	internal bool isBondMax { get { return bond_limit_2 > 0 ? mKizunaValue >= bond_limit_2 : isEnd; } }

	/// <summary>上限まで溜まったか.</summary>
	internal bool isEnd { get { return mKizunaValue >= (bond_limit_2 > 0 ? bond_limit_2 : Mathf.Max(bond_limit_1, 1)); } }

	internal void frameOn(Color color)
	{
		if (mFrame != null)
		{
			mFrame.gameObject.SetActive(true);
			mFrame.color = color;
		}
	}

	internal void frameOff()
	{
		if (mFrame != null)
		{
			mFrame.gameObject.SetActive(false);
		}
	}
}
