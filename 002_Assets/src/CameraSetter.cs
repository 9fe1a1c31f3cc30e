using UnityEngine;

internal sealed class CameraSetter : MonoBehaviour
{
	/// <summary>標準の視野角.</summary>
	internal const float DefaultFieldOfView = 60f;

	const string NON = "Non";

	/// <summary>描画するレイヤーのマスク.</summary>
	internal int cullingMask { get; private set; }

	/// <summary>カメラの描画レイヤー, タッチを受けるレイヤー, 外すレイヤーを名前で設定する ("Non" は無し).</summary>
	internal void SetForContentAll(string cullingLayerName, string eventLayerName, string ignoreLayerName)
	{
		cullingMask = Mask(cullingLayerName) & ~Mask(ignoreLayerName);
		UICamera uiCamera = GetComponent<UICamera>();
		if (uiCamera != null)
		{
			uiCamera.eventReceiverMask = Mask(eventLayerName) & ~Mask(ignoreLayerName);
		}
	}

	static int Mask(string layerName)
	{
		return (string.IsNullOrEmpty(layerName) || layerName == NON) ? 0 : LayerMask.GetMask(layerName);
	}
}
