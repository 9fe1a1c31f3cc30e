using UnityEngine;

/// <summary>
/// ローカルのY軸を中心に、地球の自転のような回転を行うための汎用クラスです。
/// </summary>
public class OrbitalRotation : MonoBehaviour
{
	/// <summary>
	/// 角速度(°/秒)
	/// </summary>
	public float angularVelocity = 45f;
	
	/// <summary>
	/// Scaled by deltaTime, so 45 means 45° per second at any frame rate.
	/// </summary>
	void Update() {
		// 毎フレーム回転する
		transform.localRotation *= Quaternion.AngleAxis(angularVelocity * Time.deltaTime, Vector3.up);
	}
}
