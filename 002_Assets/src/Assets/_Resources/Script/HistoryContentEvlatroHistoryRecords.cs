using UnityEngine;

/// <summary>
/// 章の区切り
/// </summary>
[System.Serializable]
internal sealed class HistoryContentChapterEvlatroHistory : MonoBehaviour
{
	[SerializeField] private UILabel labelChapterName;
	[SerializeField] private UILabel labelChapterTitle;

	internal HistoryChapterData chapterData;

	internal void Init(HistoryChapterData chapterData)
	{
		this.chapterData = chapterData;
		labelChapterName.text = chapterData.chapter_name;
		labelChapterTitle.text = chapterData.chapter_title_name;
	}
}

/// <summary>
/// エピソードのレコード
/// </summary>
[System.Serializable]
internal sealed class HistoryContentRecordEvlatroHistory : MenuRecordBase
{
	[SerializeField] private GameObject group;
	[SerializeField] private UILabel labelName;

	internal HistoryData historyData;

	internal void Init(GameObject clickEventTarget, HistoryData historyData)
	{
		base.Init(clickEventTarget);
		this.historyData = historyData;
		labelName.text = historyData.name;
	}

	/// <summary>中身の縦位置 (最後のレコードの余白合わせ)</summary>
	internal void SetGroupPosY(float y)
	{
		MenuUtility.SetLocalPositionY(group != null ? group : gameObject, y);
	}

	internal void OnClick()
	{
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickRecordEvlatroHistory", this);
		}
	}
}
