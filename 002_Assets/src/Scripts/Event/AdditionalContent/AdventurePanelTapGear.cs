/*
 * Rocks a gear back and forth: each frame it turns its local rotation about the normalized axis,
 * and it reverses the angle whenever the duration counter passes returnTime.
 */
using UnityEngine;

/// <summary>
/// 歯車の処理クラス
/// </summary>
internal class AdventurePanelTapGear : MonoBehaviour 
{
	[SerializeField]	internal Vector3 axis;			// 軸
	[SerializeField]	internal float angle;			// 角度
	[SerializeField]	internal float returnTime;		// 回転方向を戻す時間
	private float duration;
	
	[SerializeField]	internal float accel = 0.01f;	// 加速する値
	private float upSpeed = 1f;		// アップスピード
	
	/// <summary>
	/// Start
	/// </summary>
	private void Start () 
	{
		duration = 0f;
		return ;
	}
	
	/// <summary>
	/// Update
	/// </summary>
	private void Update () 
	{
		duration	+= Time.fixedDeltaTime;
		
		if( returnTime < duration )
		{
			// Resetting to -returnTime makes each swing after the first span twice the counter
			// range. The counter advances by Time.fixedDeltaTime per frame, not by real elapsed
			// time.
			duration	= -returnTime;
			angle	*= -1;
		}
		
		// 軸ベクトルを正規化（回転作用する軸）
		axis	= axis.normalized;
		// The step per frame is angle times (1 + fixedDeltaTime); for example, angle 2 and
		// fixedDeltaTime 0.02 turn 2.04 degrees each frame.
		Quaternion quat =  transform.localRotation * Quaternion.AngleAxis ( angle * (upSpeed + Time.fixedDeltaTime), axis );	
		transform.localRotation = quat;	
		
		return ;
	}
}
