using UnityEngine;

/// <summary>
/// 打ち上げ：打ち上げが終わる（completed）と効果の間は動けない
/// </summary>
internal class KnockedUp : Debuff
{
	/// <summary> 打ち上げにかかる時間（秒） </summary>
	internal const float KNOCK_UP_TIME = 0.3f;

	/// <summary> 打ち上げが終わったか </summary>
	internal bool completed;

	protected override void OnAttach()
	{
		completed = false;
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (!completed && ElapsedTime >= KNOCK_UP_TIME)
		{
			completed = true;
		}
	}
}
