using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI使用プロジェクト用の標準的な AdditionalContent 実装
/// </summary>
internal class AdditionalContentAdapterForNGUI : AdditionalContentAdapter
{
	/// <summary>
	/// カメラの自動取得を使用する
	/// </summary>
	[SerializeField]
	bool automaticCameraControl = true;

	/// <summary>
	/// Contents専用カメラリスト
	/// </summary>
	[SerializeField]
	GameObject[] contentCameras = new GameObject[0];

	/// <summary>
	/// 表示フラグ変更イベント
	/// </summary>
	/// <param name="initial">初期設定イベント</param>
	protected override void OnVisibleChanged(bool initial)
	{
		base.OnVisibleChanged(initial);
		SetCameraVisible(contentCameras, Visible);
	}

	/// <summary>
	/// 操作フラグ変更イベント
	/// </summary>
	/// <param name="initial">初期設定イベント</param>
	protected override void OnControlChanged(bool initial)
	{
		base.OnControlChanged(initial);
		SetCameraControl(contentCameras, Control);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal override void OnInitialize()
	{
		if (automaticCameraControl)
		{
			// カメラの自動取得
			contentCameras = SearchCamera(gameObject);
		}

		base.OnInitialize();
	}

	/// <summary>
	/// カメラの表示切り替え（Camera の有効・無効）
	/// </summary>
	internal static void SetCameraVisible(GameObject[] cameras, bool visible)
	{
		if (cameras == null)
		{
			return;
		}
		foreach (GameObject go in cameras)
		{
			if (go == null)
			{
				continue;
			}
			Camera camera = go.GetComponent<Camera>();
			if (camera != null)
			{
				camera.enabled = visible;
			}
		}
	}

	/// <summary>
	/// カメラの操作切り替え（UICamera の有効・無効）
	/// </summary>
	internal static void SetCameraControl(GameObject[] cameras, bool control)
	{
		if (cameras == null)
		{
			return;
		}
		foreach (GameObject go in cameras)
		{
			if (go == null)
			{
				continue;
			}
			UICamera uiCamera = go.GetComponent<UICamera>();
			if (uiCamera != null)
			{
				uiCamera.enabled = control;
			}
		}
	}

	/// <summary>
	/// 子孫（非アクティブ含む）からカメラの GameObject を集める
	/// </summary>
	internal static GameObject[] SearchCamera(GameObject root)
	{
		List<GameObject> list = new List<GameObject>();
		if (root != null)
		{
			foreach (Camera camera in root.GetComponentsInChildren<Camera>(true))
			{
				list.Add(camera.gameObject);
			}
		}
		return list.ToArray();
	}
}
