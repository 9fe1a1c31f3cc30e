using UnityEngine;

/// <summary>
/// 画面比率対応の UIRoot
/// </summary>
public class UIRootEx : UIRoot
{
	/// <summary>
	/// レイアウトの基準幅
	/// </summary>
	public int manualWidth = 960;

	/// <summary>
	/// 画面の縦横比（幅 / 高さ）
	/// </summary>
	public float ScreenRate
	{
		get
		{
			return (Screen.height > 0) ? (float)Screen.width / Screen.height : ManualRate;
		}
	}

	/// <summary>
	/// 基準の縦横比（幅 / 高さ）
	/// </summary>
	public float ManualRate
	{
		get
		{
			return (float)manualWidth / manualHeight;
		}
	}

	/// <summary>
	/// UI 座標での画面の高さ（基準幅が収まる高さ、基準の高さ以上）
	/// </summary>
	public float ScerrnHeight
	{
		get
		{
			return Mathf.Max(manualHeight, manualWidth / ScreenRate);
		}
	}

	/// <summary>
	/// 基準の高さに対する画面の高さの比率
	/// </summary>
	public float ResolutionCorrespondenceRate
	{
		get
		{
			return ScerrnHeight / manualHeight;
		}
	}

	/// <summary>
	/// 基準の高さに対する画面の高さの比率（拡縮値）
	/// </summary>
	public Vector3 ResolutionCorrespondenceScale
	{
		get
		{
			float rate = ResolutionCorrespondenceRate;
			return new Vector3(rate, rate, rate);
		}
	}
}
