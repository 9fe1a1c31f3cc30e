using UnityEngine;
using System.Collections;

/// <summary>
/// NPC一覧画面
/// </summary>
internal sealed class NPCListContent : MenuContentBase
{
	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/NPCListContent/NPCListContent";

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		TitleAmountCreate();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		TitleAmountReqDisp(true);
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// [OnRightMenuButtonBack] 戻る
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		TitleAmountReqDisp(false);
		ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
		yield break;
	}
}
