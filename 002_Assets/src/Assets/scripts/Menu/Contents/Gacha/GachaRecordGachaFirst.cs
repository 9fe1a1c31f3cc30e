/*
 * Stores the content and gacha data; the play button hands that data to
 * OnClickPlayFirstGachaButton, and the detail coroutine ends at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class GachaRecordGachaFirst : MonoBehaviour
{
	GachaContent gachaContent;
	GachaData gachaData;

	internal void Init(GachaContent content, GachaData data)
	{
		gachaContent = content;
		gachaData = data;
	}

	void OnClickPlayGachaButton() {
		if (gachaContent != null) {
			gachaContent.OnClickPlayFirstGachaButton(gachaData);
		}
	}

	IEnumerator OnClickGachaDetailButton()
	{
		yield break;
	}
}
