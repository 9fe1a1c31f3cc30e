/*
 * Five-button pad that reports presses through the OnUpdate event as (center, x, y). Setup labels
 * the center button and binds each button's click to the matching handler, and handlers do nothing
 * when nothing has subscribed. Up reports y = -1, down y = +1, left x = -1 and right x = +1.
 * Center reports true with zeros.
 */
using UnityEngine;

/// <summary>
/// 「アバターコンテンツ」の十字キー的なクラス
/// </summary>
sealed class TestDirectionalButton : MonoBehaviour
{
	internal delegate void CallbackUpdate(bool center, int x, int y);
	internal event CallbackUpdate OnUpdate;

	//プリファブのボタン情報
	[SerializeField]
	UIButton centerButton, upButton, downButton, leftButton, rightButton;

	//セットアップ
	internal void Setup(string centerLabel)
	{
		//ラベル設定
		if (centerLabel != null)
		{
			// A null label keeps the prefab's text, and the buttons still get their handlers.
			var label = centerButton.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = centerLabel;
		}
		//ボタン関数群を設定
		var trigger = UIButtonMessage.Trigger.OnClick;
		Utility.SetButtonFunction(centerButton, gameObject, "OnCenterButton", trigger);
		Utility.SetButtonFunction(upButton, gameObject, "OnUpButton", trigger);
		Utility.SetButtonFunction(downButton, gameObject, "OnDownButton", trigger);
		Utility.SetButtonFunction(leftButton, gameObject, "OnLeftButton", trigger);
		Utility.SetButtonFunction(rightButton, gameObject, "OnRightButton", trigger);
	}

	//センターボタン押下時
	void OnCenterButton(GameObject button)
	{
		if (OnUpdate != null)
			OnUpdate(true, 0, 0);
	}

	//アップボタン押下時
	void OnUpButton(GameObject button)
	{
		if (OnUpdate != null)
			OnUpdate(false, 0, -1);
	}

	//ダウンボタン押下時
	void OnDownButton(GameObject button)
	{
		if (OnUpdate != null)
			OnUpdate(false, 0, +1);
	}

	//レフトボタン押下時
	void OnLeftButton(GameObject button)
	{
		if (OnUpdate != null)
			OnUpdate(false, -1, 0);
	}

	//ライトボタン押下時
	void OnRightButton(GameObject button)
	{
		if (OnUpdate != null)
			OnUpdate(false, +1, 0);
	}
}
