using UnityEngine;

internal class CPGetIcon : MonoBehaviour
{
	internal static readonly string PREFAB_NAME = "Menu/Common/CPGetIcon/CPGetIcon";

	[SerializeField]
	private UILabel labelPoint;

	[SerializeField]
	private UIPanel panel;

	private float delayLeft;

	/// <summary>表示するクラスポイント</summary>
	internal int ClassPoint { get; private set; }

	internal static CPGetIcon Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<CPGetIcon>(parent, PREFAB_NAME);
	}

	/// <summary>classPoint を delay 秒後に depth で出す</summary>
	internal void ReqGetCPIcon(int classPoint, int depth, float delay)
	{
		ClassPoint = classPoint;
		if (labelPoint != null)
		{
			labelPoint.text = MenuUtility.GetText("C_MENU_GET_CLASS_POINT", classPoint);
			labelPoint.gameObject.SetActive(delay <= 0f);
		}
		if (panel != null)
		{
			panel.depth = depth;
		}
		delayLeft = delay;
	}

	private void Update()
	{
		if (delayLeft > 0f)
		{
			delayLeft -= Time.deltaTime;
			if (delayLeft <= 0f && labelPoint != null)
			{
				labelPoint.gameObject.SetActive(true);
			}
		}
	}
}
