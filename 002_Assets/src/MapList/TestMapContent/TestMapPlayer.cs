/*
 * Third-person test character driven by two virtual sticks. The rotate stick turns the camera rig
 * and a click on it jumps. The move stick walks relative to the camera's yaw. Start waits for both
 * sticks, enables them and registers the jump callback. Update does nothing before that or when
 * there is no animator. Each frame it turns and clamps the camera, builds horizontal motion plus a
 * capped vertical velocity, and moves the CharacterController. It then eases the model toward the
 * travel direction and passes horizontal speed to the animator. When the map has no collision
 * child, a floor at y 0 is faked by clamping the model's height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using temp;

public class TestMapPlayer : MonoBehaviour
{
	public Transform model; // 向き操作するtransform
	public CharacterController characterController;
	public Transform cameraRotObj;
	public JoystickButton moveButton;
	public JoystickButton rotateButton;
	public float moveSpeed = 1f;
	public float jumpSpeed = 1f;
	public float moveStopRate = 0.15f;
	public float rotateSpeed;
	public float rotateStopRate = 0.15f;
	public float upAngleLimit = 45;
	public float downAngleLimit = -45;
	public bool yawReverseFlag;
	public bool pitchReverseFlag;
	public Animator animator;

	private Vector3 velocity = Vector3.zero;
	private Vector2 rotate = Vector2.zero;
	private bool jump = false;
	private bool isStart = false;
	private bool hasGroundCollision = false;
	private bool isGroundedOnDummyGround = false;

	IEnumerator Start()
	{
		while ( moveButton == null || rotateButton == null ) yield return null;

		moveButton.isCtrl = true;
		rotateButton.isCtrl = true;

		rotateButton.AddClickCall( new Callback( gameObject, "OnJump" ) );

		isStart = true;
	}

	public void CreateModel() {
	}

	void Update()
	{
		if ( !isStart || animator == null ) return;

		// カメラ回転
		if( rotateButton.DragRate > 0 ) {
			rotate = rotateButton.Dir * rotateSpeed * rotateButton.DragRate;
			if( yawReverseFlag ) rotate.x = -rotate.x;
			if( pitchReverseFlag ) rotate.y = -rotate.y;
		}else{
			// A released stick lets rotation decay geometrically. With rotateStopRate 0.15, 85% of
			// it remains each frame.
			rotate *= ( 1f - rotateStopRate );
		}

		Vector3 cameraRot = cameraRotObj.localEulerAngles;
		cameraRot.y += rotate.x;
		cameraRot.x -= rotate.y;
		// localEulerAngles returns x in the range 0–360. Values up to 180 are capped at
		// upAngleLimit, and larger ones are held at or above 360 + downAngleLimit. With the
		// defaults, 60 becomes 45, 300 becomes 315, and 350 stays 350.
		if( cameraRot.x <= 180.0f ) {
			cameraRot.x = Mathf.Min(cameraRot.x, upAngleLimit);
		}else{
			cameraRot.x = Mathf.Max(cameraRot.x, 360.0f + downAngleLimit);
		}

		cameraRotObj.localEulerAngles = cameraRot;

		// 移動
		Vector3 move;
		if( moveButton.DragRate <= 0.0f )
		{
			// Coasting reuses last frame's actual horizontal velocity, reduced by moveStopRate.
			move = characterController.velocity;
			move.y = 0;
			move *= ( 1f - moveStopRate );
		}
		else
		{
			Vector2 dir = moveButton.Dir;
			move = Quaternion.Euler( 0.0f, cameraRot.y, 0.0f ) * new Vector3( dir.x, 0, dir.y ) * moveSpeed * moveButton.DragRate;
		}
		// Converts move into this frame's displacement. velocity is added afterwards unscaled, so
		// it already acts as a per-frame step.
		move *= Time.deltaTime;
		
		// 飛び上がり
		if( characterController.isGrounded || isGroundedOnDummyGround ) {
			if( jump ) {
				jump = false;
				velocity = new Vector3( 0, jumpSpeed, 0 );
			} else {
				velocity = Vector3.zero;
			}
		}else{
			// 落ちる
			velocity += Physics.gravity * Time.deltaTime * 0.05f;
			float v = velocity.magnitude;
			if( v >= jumpSpeed ) velocity *= jumpSpeed/v;
		}
		move += velocity;

		// 実際の移動
		characterController.Move( move );

		// キャラ向き変更
		Vector3 rot = characterController.velocity;
		rot.y = 0;
		// Scaling before normalizing still gives a unit direction for tiny speeds. A zero velocity
		// stays zero and skips the turn.
		rot = (rot *1000f).normalized;
		var mag = rot.magnitude;
		if( mag > 0 ){
			cameraRot = cameraRotObj.localEulerAngles;
			// Unsigned angle from forward. The sign of the cross product's y picks the turn
			// direction, and Slerp closes 10% of the gap each frame.
			float dir = Mathf.Acos(Vector3.Dot(Vector3.forward, rot)) * Mathf.Rad2Deg;
			Quaternion tDirQ;
			if(Vector3.Cross( Vector3.forward, rot ).y >= 0) {
				tDirQ = Quaternion.AngleAxis( dir, Vector3.up );
			}else {
				tDirQ = Quaternion.AngleAxis( dir, Vector3.down );
			}
			model.transform.rotation = Quaternion.Slerp(model.transform.rotation, tDirQ, 0.1f);
		}
		// 地面の代わりに透明な当たり判定を出します
		if( !hasGroundCollision ) {
			// Stands in for a floor at y 0 on maps without collision, and feeds the grounded check
			// used for jumping and falling.
			if( model.transform.position.y < 0 ) {
				// ユニティちゃんが地面より下に潜らないように
				Vector3 tPosition = model.transform.position;
				tPosition.y = 0;
				model.transform.position = tPosition;
				isGroundedOnDummyGround = true;

			}else{
				isGroundedOnDummyGround = false;
			}
		}

		// 走りモーションに切り替え
		move = characterController.velocity;
		move.y = 0;
		float speed = move.magnitude;
		animator.SetFloat("speed", speed);
	}

	private void LateUpdate()
	{
	}

	/// <summary>
	/// ジャンプボタン処理
	/// </summary>
	/// <param name="button"></param>
	private void OnJump( JoystickButton button = null )
	{
		// A jump is only queued while grounded. Update consumes it on the next grounded frame.
		jump = ( characterController.isGrounded || isGroundedOnDummyGround );
		Debug.Log( "jump:" + jump );
	}

	/// <summary>
	/// ダミーでも地面を用意するかのフラグを設定
	/// </summary>
	/// <param name="flag"></param>
	internal void SetHasGroundCollision(bool flag)
	{
		hasGroundCollision = flag;
		// Clears the dummy-floor contact so a new map starts ungrounded until checked again.
		isGroundedOnDummyGround = false;
	}
}
