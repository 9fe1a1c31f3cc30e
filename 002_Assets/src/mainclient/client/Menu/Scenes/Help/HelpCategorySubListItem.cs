/*
 * A list row for one help entry: SetParam stores the entry and its HelpContent and shows the entry
 * name, and a tap sends the stored entry back to HelpContent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class HelpCategorySubListItem : MonoBehaviour
{
	// インスペクタ設定
	[SerializeField] private UILabel labelTitle = null; // 項目名

	// データ
	private HelpData helpData;
	private HelpContent helpContent;

	// 処理

	// 設定
	public void SetParam(HelpData data, HelpContent content)
	{
		helpData = data;
		helpContent = content;

		// 項目名を設定
		if (helpData != null)
		{
			labelTitle.text = helpData.item_name;
		}
	}

	// パネル押下
	public IEnumerator OnClickPanel()
	{
		_Log.W("HelpCategorySubListItem.OnClickPanel() S");

		// Before SetParam is called, a tap only writes the two log lines; a null entry is still
		// passed on as it is.
		if (helpContent != null)
		{
			helpContent.OnClickHelpPanel(helpData);
		}

		_Log.W("HelpCategorySubListItem.OnClickPanel() E");

		yield break;
	}
}
