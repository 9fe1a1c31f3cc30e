/*
 * Bobs the object up and down and stretches it along one axis in a repeating bump, driven by fixed
 * time. It also pushes addRate into each listed texture material's "_Rate" value when addRate
 * changes. isStart turns true in Start, which releases any ICheckStart waiter, such as
 * EvlatroEventIcon3D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class EvlatroEventIconAnimation : MonoBehaviour, ICheckStart {

	/// <summary> 座標の上昇限界地点 </summary>
	[SerializeField] internal float posOffsetY = 10;
	/// <summary> 伸縮軸 </summary>
	[SerializeField] internal Vector3 scaleOffsetAxis = Vector3.up;
	/// <summary> 伸縮軸方向の伸縮度合い </summary>
	[SerializeField] internal float scaleOffsetRate = 0.15f;
	
	
	/// <summary> 上下運動の速度 </summary>
	[SerializeField] internal float speed = 3;

	[SerializeField] internal Shader shader;

	/// <summary> ハロの上昇に際しての輝度 </summary>
	[SerializeField] internal float addRate = 1.5f;
	/// <summary>
	/// Last value written to the materials. It starts at 0, so a nonzero addRate is applied on the
	/// first FixedUpdate.
	/// </summary>
	private float oldAddRate;

    private List<UITexture> textureList = new List<UITexture>();

	public bool isStart { get; private set; }

	private IEnumerator Start () {

		isStart = true;
		yield break;
	}
	
	private void FixedUpdate () {
		if ( !isStart ) {
			return;
		}

		// Taking the angle modulo PI keeps the sine at 0 or above, and squaring it gives a 0→1→0
		// bump every PI/speed seconds (about 1.05 s at speed 3), peaking at posOffsetY.
		float sin = Mathf.Sin((Time.fixedTime * speed) % Mathf.PI);
		float sinmiddle08 = sin * sin;
		
		transform.localPosition = new Vector3(0, sinmiddle08 * posOffsetY, 0);

		//scale変動
		float rate1 = Mathf.Max(sinmiddle08, 0);
		float rate2 = rate1 * scaleOffsetRate;
		// At the peak of the bump, the default axis and rate stretch y to 1.15.
		transform.localScale = Vector3.one + scaleOffsetAxis * rate2;
		
		// The material write happens only on a change, not every fixed step.
		if ( oldAddRate != addRate ) {
			textureList.ForEach( (obj) => obj.material.SetFloat("_Rate", addRate));
			oldAddRate = addRate;
		}
		
	}

	private void LateUpdate() {
		if(!isStart) {
			return;
		}
	}
}
