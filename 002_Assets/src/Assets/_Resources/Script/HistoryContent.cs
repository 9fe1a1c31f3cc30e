using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// 思い出 (見たイベントの再生) 画面.
/// </summary>
internal sealed class HistoryContent : MenuContentBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/HistoryContent/HistoryContent";

	[SerializeField] private HistoryContentSubEvlatroHistory subEvlatroHistory = null;

	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[0];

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
		subEvlatroHistory.gameObject.SetActive(true);
		yield return StartCoroutine(subEvlatroHistory.RunInit());
		DispInAll();
		while (!IsDispInAllEnd())
		{
			yield return 0;
		}
		RetControl();
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>画面 (右メニュー・タイトル・一覧) を全部出す.</summary>
	internal void DispInAll()
	{
		RightMenuReqDisp(true);
		TitleAmountReqDisp(true);
		subEvlatroHistory.ReqDispIn();
	}

	internal bool IsDispInAllEnd()
	{
		return RightMenuIsDispInEndAll() && TitleAmountIsDispInEnd() && subEvlatroHistory.IsDispInEnd();
	}

	/// <summary>画面を全部消す.</summary>
	internal void DispOutAll()
	{
		RightMenuReqDisp(false);
		TitleAmountReqDisp(false);
		subEvlatroHistory.ReqDispOut();
	}

	internal bool IsDispOutAllEnd()
	{
		return RightMenuIsDispOutEndAll() && TitleAmountIsDispOutEnd() && subEvlatroHistory.IsDispOutEnd();
	}

	internal IEnumerator OnRightMenuButtonBack()
	{
		SetControl(false);
		yield return StartCoroutine(subEvlatroHistory.RunEnd());
		ContentManager.ReqChangeContentFromClass(backContentId, null, null);
		RetControl();
	}
}
