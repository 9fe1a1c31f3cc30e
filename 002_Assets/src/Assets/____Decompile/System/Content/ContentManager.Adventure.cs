using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ContentManager
{
	/// 今のコンテンツへ切り替えを頼んだクラス(アドベンチャー後に戻す先の判定).
	internal static Type NowContentTriggerClass { get; set; }

	/// 頼んだクラスごとのパラメータ(CommonDirFunctionParameter などを持つ GameObject).
	internal static readonly Dictionary<Type, GameObject> FromClassParameterList = new Dictionary<Type, GameObject>();

	/// コンテンツIDで切り替え(IDはクラス名). 今のコンテンツへは切り替えない (アドベンチャー後に戻すだけ: 読み直さない).
	internal static void ChangeContent(string contentId)
	{
		if (contentId != NowContentId)
		{
			ReqChangeContentFromClass(contentId);
		}
	}

	/// コンテンツのプレハブを読む(本体リソースから).
	internal static IEnumerator ReferContentPrefab(string prefabPath, Action<GameObject> onLoaded, bool fromAssetBundle)
	{
		if (fromAssetBundle)
		{
			Debug.Log("ReferContentPrefab: AssetBundleは使えないので本体リソースから読む prefab=[" + prefabPath + "]");
		}
		GameObject prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;
		// 受け取った側が複製したコンテンツは表示され、プレハブ自身は非アクティブに戻る (AdventureManager はそれで読み込み済みと見る)
		if (prefab != null)
		{
			prefab.SetActive(true);
		}
		onLoaded(prefab);
		if (prefab != null)
		{
			prefab.SetActive(false);
		}
		yield break;
	}

	/// useStackCheck = false: スタックに積まれたコンテンツは探さない.
	internal static IContent SearchFromClass(Type contentType, bool isSame = false, bool useStackCheck = true)
	{
		IContent target = SearchFromClass(contentType, isSame);
		if (!useStackCheck && target is IStandardContent && target != NowContent)
		{
			return null;
		}
		return target;
	}

	/// 完了.
	internal static void CallFinished(ContentFinishedCallback onFinished, bool? isSuccess)
	{
		CallFinished(onFinished, isSuccess == true);
	}
}
