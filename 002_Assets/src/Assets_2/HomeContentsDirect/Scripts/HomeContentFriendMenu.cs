/*
 * Slides a set of friend-menu buttons in or out with staggered delays and blocks UI taps until
 * every button has reported the end of its tween. After a slide-out it asks the parent content
 * manager to switch to the OTHER menu.
 */
using UnityEngine;

class HomeContentFriendMenu : MonoBehaviour
{
	[SerializeField] TweenPosButton2[] buttons;
	[SerializeField] float delayOffset;

	HomeAdditionalContent mgr;
	UICamera uiCamera;

	int tweenCount;
	bool dispIn;

	internal void Start()
	{
		mgr = NGUITools.FindInParents<HomeAdditionalContent>(transform.parent.gameObject);

		int idx = 0;
		foreach(var button in buttons)
		{
			// Each button travels between 1.5 screen widths right and 1.5 screen widths left of
			// center, keeping its own Y, so both ends lie off screen.
			button.Init(new Vector2(Screen.width * 1.5f, button.transform.localPosition.y), new Vector2(-Screen.width * 1.5f, button.transform.localPosition.y));

			// 一旦、逆側へ (-X)
			button.ResetPos(false);

			// Delays stagger by index: with delayOffset 0.1 the third button waits 0.2.
			button.InDelay = button.OutDelay = delayOffset * idx;

			idx += 1;
		}

		uiCamera = NGUITools.FindInParents<UICamera>(gameObject);
	}

	internal void OnMove(bool dispIn)
	{
		this.dispIn = dispIn;

		tweenCount = 0;
		foreach(var button in buttons)
		{
			button.OnMove(dispIn, 0f);
		}

		// タップ禁止
		uiCamera.eventReceiverMask.value = 0;
	}

	void EndMove(GameObject obj)
	{
		tweenCount += 1;
		// Counts completions since the last OnMove reset, and taps return only once the count
		// reaches the number of buttons.
		if(tweenCount >= buttons.Length)
		{
			// タップOK
			uiCamera.eventReceiverMask.value = 1 << LayerMask.NameToLayer("UI");

			if(!dispIn)
			{
				mgr.ChangeMenu(HomeAdditionalContent.MENU.OTHER);
			}
		}
	}

	/// <summary>
	/// All three click handlers do the same thing: slide this menu and the manager's return button
	/// out.
	/// </summary>
	void OnFriendList(SimpleOnClickCall obj)
	{
		OnMove(false);
		mgr.returnButton.OnMove(false, 0f);
	}

	void OnFriendCard(SimpleOnClickCall obj)
	{
		OnMove(false);
		mgr.returnButton.OnMove(false, 0f);
	}

	void OnNPCCard(SimpleOnClickCall obj)
	{
		OnMove(false);
		mgr.returnButton.OnMove(false, 0f);
	}
}
