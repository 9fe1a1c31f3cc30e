using UnityEngine;

/// <summary>
/// 「CP 獲得」の通知プレート.
/// </summary>
internal class CPGetPlate : MonoBehaviour
{
	internal static readonly string PREFAB_NAME = "Menu/Common/CPGetPlate/CPGetPlate";

	[SerializeField] private UILabel labelPoint = null;
	[SerializeField] private UIPanel panel = null;

	/// <summary>表示しているクラスポイント.</summary>
	internal int ClassPoint { get; private set; }

	internal static CPGetPlate Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<CPGetPlate>(parent, PREFAB_NAME);
	}

	internal void ReqGetCPPlate(int classPoint, int depth)
	{
		ClassPoint = classPoint;
		labelPoint.text = MenuUtility.GetText("C_MENU_GET_CLASS_POINT", classPoint);
		panel.depth = depth;
		gameObject.SetActive(true);
	}
}
