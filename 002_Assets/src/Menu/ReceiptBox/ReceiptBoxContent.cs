using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// 受け取りボックス (運営・報酬から届いたアイテム).
/// </summary>
internal sealed class ReceiptBoxContent : MenuContentBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/ReceiptBoxContent/ReceiptBoxContent";

	/// <summary>受け取りボックスに入る数.</summary>
	internal static readonly int InboxRecordMax = 100;

	/// <summary>受け取り履歴の数.</summary>
	internal static readonly int HistoryRecordMax = 100;

	[SerializeField] private UILabel labelCount = null;

	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("ReceiveAll", 0, 0.1f, 0.1f, -(RightMenu.CellH * 0f)),
	};

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);

		MenuBgCreate();
		RightMenuCreate(buttonData);
		TitleAmountCreate();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));

		ContentManager.CallCompleted(onCompleted);

		SetControl(false);
		MessageDeliveryGetUserDeliveryItems msg = new MessageDeliveryGetUserDeliveryItems(null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Home));
		RenewCount();
		RightMenuReqDisp(true);
		RetControl();
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>サブ画面 (無し).</summary>
	internal MenuContentSubBase GetNowSubScene()
	{
		return null;
	}

	private void RenewCount()
	{
		int count = GameManager.DeliveryItems.ReferenceValue != null ? GameManager.DeliveryItems.ReferenceValue.Count : 0;
		labelCount.text = count + "/" + InboxRecordMax;
	}

	/// <summary>
	/// 全部受け取る.
	/// </summary>
	internal IEnumerator OnRightMenuButtonReceiveAll()
	{
		SetControl(false);
		MessageDeliveryReceiveUserDeliveryItems msg = new MessageDeliveryReceiveUserDeliveryItems(null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
		MessageDeliveryGetUserDeliveryItems msgGet = new MessageDeliveryGetUserDeliveryItems(null);
		yield return StartCoroutine(MenuMessage.Run(msgGet, MenuMessage.ErrorAction.Cont));
		RenewCount();
		RetControl();
	}

	internal IEnumerator OnRightMenuButtonBack()
	{
		ContentManager.ReqChangeContentFromClass(backContentId, null, null);
		yield break;
	}
}
