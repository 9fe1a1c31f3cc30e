using UnityEngine;

/// <summary>
/// ドラッグパネルの中身 (リストの行・ボタン) であることの印.
/// <para>Written from its callers (RecordList, RightMenu, DrumPickerBase, LabelSetterStatus*, the test contents):
/// they add it to a record or button, give it the draggable panel it scrolls, and switch it off when the
/// list fits (RightMenu). Without a panel given, it takes the one above it.</para>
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

	// NGUI's camera tells the touched contents of a press and of each move: they pass it to the panel.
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
