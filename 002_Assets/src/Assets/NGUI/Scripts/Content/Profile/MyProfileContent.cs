using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// 自分のプロフィール画面.
/// </summary>
internal sealed class MyProfileContent : MenuContentBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/MyProfileContent/MyProfileContent";

	[SerializeField] internal Transform mapParent;
	[SerializeField] internal string mapKey;

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));

		ContentManager.CallCompleted(onCompleted);

		yield return StartCoroutine(WaitLoadMap());
		yield return StartCoroutine(RunProfileContent(GameManager.UserData.ReferenceValue.id));
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}
}
