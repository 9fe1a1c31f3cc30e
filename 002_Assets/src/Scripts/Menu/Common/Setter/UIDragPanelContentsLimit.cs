using UnityEngine;

/// <summary>
/// ドラッグパネルの中身 (リストの行・ボタン) であることの印.
/// </summary>
internal class UIDragPanelContentsLimit : MonoBehaviour
{
	/// <summary>このオブジェクトをドラッグした時に動かすパネル.</summary>
	internal UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null)
		{
			draggablePanel.Drag();
		}
	}
}
