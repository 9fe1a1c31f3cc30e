/*
 * Runs a comment-entry dialog with a limited-length text box, a remaining-characters label, a
 * first button that is enabled only for valid text, and a scrollable panel. Init resets the state
 * and shows the object. While the tween object is active, Update refreshes the counter and button
 * state each frame, and LateUpdate resets the scroll bar whenever its size changes. A caller polls
 * IsEnd or GetResult for a button click, reads GetText, and can call ResultReset to wait again.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class RaidContentDialogMeetingComment : MonoBehaviour, IMenuDisp
{
	internal enum Result
	{
		None,
		Button1,
		Button2,
		Max
	}

	[SerializeField]
	private MenuTween tween;

	[SerializeField]
	private UIDraggablePanel draggablePanel;

	[SerializeField]
	private UILabel labelInfo;

	[SerializeField]
	private UISprite spriteButton1;

	[SerializeField]
	private InputTextBox textBox;

	/// <summary>
	/// None until a button click; IsEnd is true for any other value.
	/// </summary>
	private Result result;

	/// <summary>
	/// Bar size seen in the previous LateUpdate; Init sets it to 0 so the first sizable bar counts
	/// as a change.
	/// </summary>
	private float barSizeBak;

	internal static readonly int InputCharaNumMax = 62;

	private readonly int InputWrapWidth = 530;

	internal Result GetResult()
	{
		return result;
	}

	internal bool IsEnd()
	{
		return result != Result.None;
	}

	internal string GetText()
	{
		return textBox.GetText();
	}

	internal void SetText(string text)
	{
		textBox.SetText(text);
	}

	internal void Init()
	{
		_Log.W("RaidContentDialogMeetingComment.Init() S");
		result = Result.None;
		barSizeBak = 0f;
		textBox.Init(InputTextBox.InputType.MeetingComment);
		textBox.SetWrapWidth(InputWrapWidth);
		textBox.SetText(string.Empty);
		textBox.UpdateText();
		RenewInputCharaNum();
		base.gameObject.SetActive(true);
		_Log.W("RaidContentDialogMeetingComment.Init() E");
	}

	private void Update()
	{
		if (((Component)tween).gameObject.activeSelf)
		{
			RenewInputCharaNum();
		}
	}

	private void LateUpdate()
	{
		if (textBox != null)
		{
			float num = draggablePanel.verticalScrollBar.barSize;
			// Only a size change of more than 0.1 moves the scroll position, so frames where the
			// bar size holds steady leave the user's scrolling alone.
			if (Math.Abs(num - barSizeBak) > 0.1)
			{
				float num2 = 0f;
				// Target is 1 when the panel reports it can move vertically, otherwise 0.
				if (draggablePanel.shouldMoveVertically)
				{
					num2 = 1f;
				}
				// Assigning 0.5 first means the final assignment always differs from the value
				// just before it, even when the bar already sat at the target.
				draggablePanel.verticalScrollBar.value = 0.5f;
				draggablePanel.verticalScrollBar.value = num2;
			}
			barSizeBak = num;
		}
	}

	public void ReqDispIn()
	{
		ReqDisp(true);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return tween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return tween.IsDispOutEnd();
	}

	private void RenewInputCharaNum()
	{
		int charaNum = textBox.GetCharaNum();
		// Example: 70 characters gives 62 - 70 = -8, shown in red; an empty box gives 62.
		int num = InputCharaNumMax - charaNum;
		string text = string.Empty + num;
		if (num < 0)
		{
			text = MenuUtility.TextColorRed + text;
		}
		labelInfo.text = MenuUtility.GetText("C_MENU_MAIL_DIALOG_CREATE_INFO", text);
		bool a_enabled = true;
		// The button is enabled only for 1 to 62 characters, so an empty box or an over-limit text
		// disables it.
		if (charaNum == 0 || num < 0)
		{
			a_enabled = false;
		}
		MenuUtility.ButtonSpriteEnable(spriteButton1, a_enabled);
	}

	internal void ResultReset()
	{
		result = Result.None;
	}

	internal void OnMenuTweenEndIn()
	{
		_Log.W("RaidContentDialogMeetingComment.OnMenuTweenEndIn() S");
		textBox.OpenKeyboard();
		_Log.W("RaidContentDialogMeetingComment.OnMenuTweenEndIn() E");
	}

	internal void OnClickBox()
	{
		_Log.W("RaidContentDialogMeetingComment.OnClickBox() S");
		textBox.OpenKeyboard();
		_Log.W("RaidContentDialogMeetingComment.OnClickBox() E");
	}

	/// <summary>
	/// Only logs; the entered text is read through GetText once a button result is set.
	/// </summary>
	internal void OnSubmit(string inputString)
	{
		_Log.W("RaidContentDialogMeetingComment.OnSubmit() S");
		_Log.W("RaidContentDialogMeetingComment.OnSubmit() E");
	}

	internal void OnClickButton1()
	{
		result = Result.Button1;
	}

	internal void OnClickButton2()
	{
		result = Result.Button2;
	}
}
