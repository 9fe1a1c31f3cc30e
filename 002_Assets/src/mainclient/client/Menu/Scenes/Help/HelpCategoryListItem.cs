/*
 * A list row for one help category: SetParam stores the category and its HelpContent and shows the
 * category name, and a tap sends the stored category back to HelpContent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class HelpCategoryListItem : MonoBehaviour
{
	// インスペクタ設定
	[SerializeField] private UILabel labelCategory = null; // 項目名

	// データ
	private HelpCategoryData categoryData;
	private HelpContent helpContent;

	// 処理

	// 設定
	public void SetParam(HelpCategoryData data, HelpContent content)
	{
		categoryData = data;
		helpContent = content;

		// 項目名を設定
		if (categoryData != null)
		{
			labelCategory.text = categoryData.category_name;
		}
	}

	// パネル押下
	public IEnumerator OnClickPanel()
	{
		// Before SetParam is called, a tap does nothing.
		if (helpContent != null)
		{
			helpContent.OnClickHelpCategoryPanel(categoryData);
		}

		yield break;
	}
}
