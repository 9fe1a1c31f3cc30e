using UnityEngine;

/// <summary>
/// 戦闘マップのフォグ設定. バトル開始のフェードインで RenderSettings に反映する.
/// </summary>
internal class ContentFogSetter : MonoBehaviour
{
	[SerializeField] internal bool fog;
	[SerializeField] internal FogMode fogMode = FogMode.Linear;
	[SerializeField] internal Color fogColor = Color.gray;
	[SerializeField] internal float fogDensity = 0.01f;
	[SerializeField] internal float fogStartDistance = 0f;
	[SerializeField] internal float fogEndDistance = 300f;

	internal void InitiateFogSetting()
	{
		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
	}
}
