/*
 * Drum wheel whose entries are text. Init runs once: it creates one UILabel per configured string
 * under this object as the selectable items, then does the base picker setup. GetNowSelectString
 * reads the text back from the current entry.
 */
using System;
using UnityEngine;

#pragma warning disable 109
#pragma warning disable 108

[Serializable]
class DrumPickerLabel : DrumPickerBase {
	
	[SerializeField]
	private String[] strings		= new String[]{};

	[SerializeField]
    private int fontW				= 40;

	[SerializeField]
    private int fontH				= 40;

	internal override void Init ()
	{
		if (blInit == true)
		{
			return;
		}

		//-------------------
		int max = strings.Length;
		if (max > 0)
		{
			selectObjs = new GameObject[max];

			for (int i = 0; i < max; i++)
			{
				var label = MenuUtility.LabelCreate(this.gameObject, 
					strings[i], fontW, fontH);
				selectObjs[i] = label.gameObject;
			}
		}
		base.Init();
	}

	//-------- Scriptからの設定
	/// <summary>
	/// 現在の選択している文字列の取得
	/// </summary>
	internal String GetNowSelectString()
	{
		String retString = String.Empty;

		GameObject selectObj = GetNowSelectObject();
		var label = selectObj.GetComponent<UILabel>();
		if( label != null )	{
			// Returns empty when the selected object has no UILabel.
			retString = label.text;
		}
		return retString;
	}
}
