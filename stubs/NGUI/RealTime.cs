// Stand-in for NGUI's RealTime (NGUI, not rebuilt): time that ignores Time.timeScale, from the engine stand-in's clock.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	static float mRealTime = 0f;
	static float mRealDelta = 0f;
	static int mFrame = -1;

	// Real time since start-up (seconds).
	public static float time
	{
		get
		{
			Update();
			return mRealTime;
		}
	}

	// Real time since the previous frame (seconds).
	public static float deltaTime
	{
		get
		{
			Update();
			return mRealDelta;
		}
	}

	static void Update()
	{
		if (mFrame == Time.frameCount)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		mRealDelta = (mFrame < 0) ? 0f : Mathf.Clamp01(now - mRealTime);
		mRealTime = now;
		mFrame = Time.frameCount;
	}
}
