/*
 * Keeps a singleton root GameObject that other objects are parented under, and tears the whole
 * tree down on request. Add reparents a GameObject, or a Component's GameObject, beneath the
 * instance obtained through GetInstance. DestroyAll detaches and destroys each child before
 * destroying the root itself. A string-keyed dictionary on the instance also passes objects
 * between callers for as long as that instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// すべてのオブジェクトの親となるクラスです.
/// </summary>
internal sealed class ResidentRoot : SingletonMonoBehaviour<ResidentRoot>
{
	#region テストフィールド

	[SerializeField]
	internal int testValueInt01;

	#endregion

	#region staticメソッド

	/// <summary>
	/// アタッチされているトランスフォームに子供で登録します.
	/// </summary>
	/// <param name="child">アタッチするゲームオブジェクト.</param>
	internal static void Add(GameObject child)
	{
		// A null child is ignored and nothing is reparented.
		if (child == null)
		{
			return;
		}

		// このシングルトンクラスをインスタンスか取得する
		var instance = GetInstance();

		// シングルトンクラスの(親)トランスフォーム情報の取得
		Transform parent = Instance.gameObject.transform;

		// 子トランスフォーム情報の取得後に親から設定することで、元の親のアタッチと解除を行います.
		child.transform.parent = parent;	// setter 子
	}

	/// <summary>
	/// アタッチされているトランスフォームに子供で登録します.
	/// </summary>
	/// <param name="child">アタッチするコンポーネント.</param>
	internal static void Add(Component child)
	{
		if (child == null)
		{
			return;
		}

		Add(child.gameObject);
	}

	/// <summary>
	/// 常駐オブジェクトを全て破棄します.
	/// </summary>
	internal static void DestroyAll()
	{
		// Returns early when no instance exists.
		if (!IsExistInstance)
		{
			return;
		}

		// トランスフォーム情報の取得
		Transform trans = Instance.gameObject.transform;

		// トランスフォームの子供の数だけ繰り返す
		while (trans.childCount > 0)
		{
			// 子供のトランスフォーム情報
			Transform child = trans.GetChild(0);

			// Detaching first matters because Destroy is deferred to the end of the frame: a
			// still-attached child would stay at index 0 and the loop would never end.
			child.transform.parent = null;

			// 子供のオブジェクトを破棄する
			Destroy(child.gameObject);
		}

		// 自身のオブジェクトを破棄する
		Destroy(SingletonMonoBehaviour<ResidentRoot>.Instance.gameObject);
	}

	#endregion

	// 解像度変更検査
	internal static Resolution FirstResolution { get; set; }

	private Dictionary<string, object> dataBuffer = new Dictionary<string, object>();

	private void _AddData(string key, object data)
	{
		// Dictionary.Add throws ArgumentException for a key already present, so RemoveData must
		// come first to replace a value.
		this.dataBuffer.Add(key, data);
	}

	private void _RemoveData(string key)
	{
		this.dataBuffer.Remove(key);
	}

	private object _GetData(string key)
	{
		// A missing key returns null, the same result as a key stored with a null value.
		return this.dataBuffer.ContainsKey(key) ? this.dataBuffer[key] : null;
	}

	/// <summary>
	/// シーンをまたがってデータを保持させたい場合に使用する
	/// データの保持に永続化を行っていない為
	/// アプリを閉じた際にはデータが破棄される１度全体
	/// 
	/// 用途としてキーデータとデータの一致に失敗する可能性が存在する為
	/// 正式な実装の場合はデータベースを使用すること
	/// </summary>
	[Obsolete("This is only for testing", false)]
	internal static void AddData(string key, object data)
	{
		GetInstance()._AddData(key, data);
	}

	[Obsolete("This is only for testing", false)]
	internal static void RemoveData(string key)
	{
		GetInstance()._RemoveData(key);
	}

	[Obsolete("This is only for testing", false)]
	internal static object GetData(string key)
	{
		return GetInstance()._GetData(key);
	}
}
