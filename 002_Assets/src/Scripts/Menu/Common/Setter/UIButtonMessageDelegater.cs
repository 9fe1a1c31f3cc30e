using System;
using UnityEngine;

/// <summary>
/// ボタンのタッチを delegate に渡す.
/// </summary>
internal class UIButtonMessageDelegater : MonoBehaviour
{
	[Flags]
	internal enum Trigger
	{
		OnClick = 1,
		OnPress = 2,
		Press = OnPress,
	}

	internal Trigger trigger = Trigger.OnClick;
	internal Action onClick;
	internal Action<bool> onPress;

	void OnClick()
	{
		if (enabled && (trigger & Trigger.OnClick) != 0 && onClick != null)
		{
			onClick();
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled && (trigger & Trigger.OnPress) != 0 && onPress != null)
		{
			onPress(isPressed);
		}
	}
}
