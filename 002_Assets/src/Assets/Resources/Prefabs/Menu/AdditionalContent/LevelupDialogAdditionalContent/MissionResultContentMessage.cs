// Game class MissionResultContentMessage (missing from the first commit), written from its callers: the big
// message effect (level up, mission achieved, episode open) that a screen instantiates, waits on with IsEnd()
// and then destroys. The effect's animation is not rebuilt: the message stays for its display time.
using UnityEngine;

/// <summary>
/// リザルトの大きなメッセージ演出
/// </summary>
internal class MissionResultContentMessage : MonoBehaviour
{
	/// <summary>表示する時間 (秒)</summary>
	[SerializeField]
	private float displayTime = 2.0f;

	private float elapsedTime;

	private void Update()
	{
		elapsedTime += Time.deltaTime;
	}

	/// <summary>演出が終わったか</summary>
	internal bool IsEnd()
	{
		return elapsedTime >= displayTime;
	}
}
