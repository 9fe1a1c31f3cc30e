/*
 * Drum wheel of numbers. Init runs once and creates one label per entry of values, each prefixed
 * with an NGUI colour tag. GetNowSelectNumber maps the selected index back into values.
 */
using System;
using UnityEngine;

#pragma warning disable 109
#pragma warning disable 108

[Serializable]
sealed class DrumPickerLabelNumber : DrumPickerBase {
	
	[SerializeField]
	internal float[] values				= new float[]{};

	[SerializeField]
    private int fontW					= 40;

	[SerializeField]
    private int fontH					= 40;

	internal override void Init ()
	{
		if (blInit == true)
		{
			return;
		}
		
		//-------------------
		int max = values.Length;
		if (max > 0)
		{
			selectObjs = new GameObject[max];
			
			for (int i = 0; i < max; i++)
			{
				var label = MenuUtility.LabelCreate(this.gameObject, 
				                "[000000]"+values[i], fontW, fontH);
				selectObjs[i] = label.gameObject;
			}
		}
		base.Init();
	}

	//-------- Scriptからの設定
	/// <summary>
	/// 現在の選択している数値の取得
	/// </summary>
	internal float GetNowSelectNumber()
	{
		float retValue = 0;
		
		int index = GetNowSelectIndex();
		// An index outside values, such as -1, yields 0, which looks the same as a selected 0.
		if( ( index >= 0 ) && ( index < values.Length ) )	{
			retValue = values[index];
		}
		return retValue;
	}
}
