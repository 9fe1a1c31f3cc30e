using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// 自分のプロフィール画面.
/// <para>Written from its callers: HomeContentOtherMenu opens it; MenuContentBase loads its map (mapKey,
/// mapParent) and, when the profile it shows is closed, goes back to HomeContent; ProfileAdditionalContent gives its
/// right menu the Home back button. It shows the player's own ProfileAdditionalContent (MenuContentBase
/// RunProfileContent with the player's user id).</para>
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
