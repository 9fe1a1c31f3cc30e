using UnityEngine;

/// <summary>
/// 中心から吹き飛ばし：効果時間の間、pos から離れる向きへ Intensity (m/秒) で押し出される
/// </summary>
internal class BlownOffTheCenter : Debuff
{
	/// <summary> 吹き飛ばしの中心 </summary>
	internal Vector3 pos;

	protected override void OnUpdate(float deltaTime)
	{
		Vector3 away = owner.transform.position - pos;
		away.y = 0f;
		if (away.sqrMagnitude > 0.0001f)
		{
			owner.transform.position += away.normalized * Intensity * deltaTime;
		}
	}
}
