/*
 * Bobs an arrow: every durationTime seconds of frame time it jumps up by moveY in local space, and
 * iTween then eases it back down.
 */
using UnityEngine;

/// <summary>
/// 矢印の処理スクリプト
/// </summary>
public class AdventurePanelTapAllow : MonoBehaviour 
{
	private float duration;		// 経過時間計測用
	[SerializeField] private float moveY 		= 3f;		// てんめつ座標
	[SerializeField] private float durationTime = 0.4f;		// 座標移動時間
	
	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
		return ;
	}
	
	/// <summary>
	/// Update
	/// </summary>
	private void Update() 
	{
		duration	+= Time.deltaTime;
		
		// 少し経過したら上下に移動する
		if( duration > durationTime )
		{
			// 現在位置から上下移動
			Vector3 pos	= transform.localPosition;
			Vector3 org	= pos;
			pos.y	+= moveY;
			transform.localPosition	= pos;
			
			// Tweens back to the position captured before the jump. With the defaults, the arrow
			// rises 3 units and returns over 0.6 seconds.
			iTween.MoveTo( gameObject, iTween.Hash( "islocal", true, "y", org.y, "time", 0.6f ) );
			
			duration	= 0f;
		}
		
		return ;
	}
}
