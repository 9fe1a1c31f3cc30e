using UnityEngine;

[System.Serializable]
internal sealed class ScheduleList : MonoBehaviour
{
	[SerializeField] private UILabel labelTitle;
	[SerializeField] private UILabel labelRanking;
	[SerializeField] private UILabel labelTerm;
	[SerializeField] private GameObject[] backGround;

	/// <summary>
	/// 表示内容を設定 (bgIndex: 背景の交互表示 0/1)
	/// </summary>
	internal void setParam(string title, string ranking, string term, int bgIndex)
	{
		labelTitle.text = title;
		labelRanking.text = ranking;
		labelTerm.text = term;
		if (backGround != null)
		{
			for (int i = 0; i < backGround.Length; i++)
			{
				backGround[i].SetActive(i == bgIndex);
			}
		}
	}
}
