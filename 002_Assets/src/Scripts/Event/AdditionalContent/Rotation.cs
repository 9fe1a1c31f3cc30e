using UnityEngine;

internal sealed class Rotation : MonoBehaviour
{
	/// <summary>1フレームの回転角度.</summary>
	[SerializeField]
	internal float angle = -0.2f;

	void Update()
	{
		transform.Rotate(0f, 0f, angle);
	}
}
