using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

public class TestPropertyDraw : MonoBehaviour
{
	/// <summary>
	/// インスペクタ情報と繋がるテストクラス
	/// </summary>
	[Serializable]
	public class Test
	{
		[Slider(1, 10)]
		public int testInt;

		[Vector("Impl")]
		public Vector3 m_testVector3;

		public GameObject mTestImpleGameObject;
	}

	[Slider(0f, 1f)]
	public float sliderTestFloat;

	[Slider(0f, 1f, "Impl")]
	public float mSliderTestFloat;

	/// <summary>
	/// The third argument names a companion attribute, either as the string "Impl" or as
	/// typeof(ImplAttribute); the fields here repeat each slider in both forms.
	/// </summary>
	[Slider(0f, 1f, typeof(ImplAttribute))]
	public float m_sliderTestFloat;	// DrawSlider(field.label, field.identifier, (float)property.doubleValue, (float)slider.minValue, (float)slider.maxValue);

	[Slider(0, 100)]
	public int sliderTestInt;		// DrawSlider(field.label, field.identifier, (int)property.intValue, (int)slider.minValue, (int)slider.maxValue);

	[Slider(0, 100, "Impl")]
	public int m_sliderTestInt;

	[Slider(0, 100, typeof(ImplAttribute))]
	public int mSliderTestInt;

	/// <summary>
	/// pos.x pos.y
	/// </summary>
	[Slider(0, 0, 1, 10)]
	public Vector2 sliderTestVector2;

	[Slider(0, 0, 1, 10, "Impl")]
	public Vector2 mSliderTestVector2;

	[Slider(0, 0, 1, 10, typeof(ImplAttribute))]
	public Vector2 m_sliderTestVector2;


	/// <summary>
	/// pos.x pos.y pos.z
	/// </summary>
	[Slider(0, 0, 0, 10, 10, 10)]
	public Vector3 sliderTestVector3;

	/// <summary>
	/// Six values: three minimums, then three maximums, so each axis runs from 0 to 10 here.
	/// </summary>
	[Slider(0, 0, 0, 10, 10, 10, "Impl")]
	public Vector3 m_sliderTestVector3;

	[Slider(0, 0, 0, 10, 10, 10, typeof(ImplAttribute))]
	public Vector3 mSliderTestVector3;

	/// <summary>
	/// minX minY maxX maxY width height
	/// 
	/// Rect rect = new Rect(pos, new Vector2(width, height));
	/// </summary>
	[Slider(0, 0, 0, 0, 10, 10, 100, 50)]
	public Rect sliderTestRect;

	[Slider(0, 0, 0, 0, 10, 10, 100, 50, "Impl")]
	public Rect m_sliderTestRect;

	[Slider(0, 0, 0, 0, 10, 10, 100, 50, typeof(ImplAttribute))]
	public Rect mSliderTestRect;

	[Vector]
	public UnityEngine.Vector2 vecterTestVector2;	// UnityEditor.Vector2Field(p, new GUIContent(field.label), property.vector2Value);

	[Vector("Impl")]
	public UnityEngine.Vector2 mVecterTestVector2;

	[Vector]
	public UnityEngine.Vector3 vecterTestVector3;	// UnityEditor.Vector3Field(p, new GUIContent(field.label), property.vector3Value);

	[Vector(typeof(ImplAttribute))]
	public UnityEngine.Vector3 m_vecterTestVector3;

	/// <summary>
	/// 多分これは動かない
	/// </summary>
	[Impl]
	public int mImpleTestInt;

	/// <summary>
	/// 多分これは動かない
	/// </summary>
	[Impl]
	public UnityEngine.GameObject mImpleTestGameObject;

	/// <summary>
	/// Test is marked Serializable, so each list element is shown in the Inspector with its own
	/// field attributes applied.
	/// </summary>
	public List<Test> testList;

	/// <summary>
	/// Range bounds are floats; on an int field the Inspector draws an integer slider from 10 to
	/// 30. Values set from code are not clamped.
	/// </summary>
	[Range(10f, 30f)]
	public int rangeTestInt;	// UnityEditor.IntSlider(p, new GUIContent(field.label), property.intValue, range.min, range.max);

	[Range(-90f, 90f)]
	public float rangeTestFloat;	// UnityEditor.Slider(p, new GUIContent(field.label), property.floatValue, range.min, range.max);

	//---------------------テスト---------------------
	/// <summary>
	/// POPUPSはEnumからは作れないので書きます.
	/// </summary>
	[DatabasePopup("field_maps", "key")]
	public string mapKey;

	/// <summary>
	/// SEラベル.
	/// </summary>
	[DatabasePopup("ses", "key_name", '_')]
	public string seLabel;

	// Enumを入力させないようにする
	[Popup(typeof(LayerDefinition))]
	public string layerName = "Non";  // スタートUIは押せるけど他触らせたくない場合など
													//---------------------テスト---------------------

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
