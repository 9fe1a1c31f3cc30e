/*
 * Spins the object about its local z axis by vec degrees each frame, so the speed depends on frame
 * rate.
 */
using UnityEngine;


///////////////////////////////////////////////////////////////////
/// <summary>
/// ホーム画面の調合受け取りボタンをくるくるする
/// </summary>
///////////////////////////////////////////////////////////////////
sealed class HomeContentButtonRotate : MonoBehaviour {
	[SerializeField]
	private float vec = 1.0f;

	private void Start () {
	}

	private void Update () {
		gameObject.transform.Rotate (0, 0, vec);

	}
}
