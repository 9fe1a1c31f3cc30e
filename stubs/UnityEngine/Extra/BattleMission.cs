// Stand-in for the Unity Standard Assets image effects GrayscaleEffect and MotionBlur (Unity, not rebuilt):
// camera components that are switched on and off (MissionCamera); they keep their state and render nothing.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
	public Texture textureRamp;
	public float rampOffset;
}

public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
	public bool extraBlur;
}
