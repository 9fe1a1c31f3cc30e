using UnityEngine;
using System.Collections;

/// <summary>
/// 初期化処理を行います (常駐オブジェクトの生成).
/// </summary>
internal sealed partial class Initializer
{
	/// <summary>
	/// 初期化を終了しているか.
	/// </summary>
	internal static bool IsInitialized
	{
		get { return IsInitializeFinished; }
	}

	/// <summary>
	/// 「ResidentRoot」以下の常駐オブジェクトを生成します.
	/// </summary>
	private IEnumerator Initialize()
	{
		if (this.initializeFinished)
		{
			yield break;
		}

		yield return this.StartCoroutine(this.DownloadObb());

		// 全ての親
		ResidentRoot.Initialize();

		// 先行して常駐させるプレハブ
		AddResident(this.aheadResidentPrefab);

		// 画面の管理
		ContentManager.Initialize();
		ResidentTopView.Initialize();

		// 常駐させるプレハブ
		AddResident(this.residentPrefab);
		if (GlobalDefinition.IS_DEBUG)
		{
			AddResident(this.debugResidentPrefab);
		}

		yield return 0;

		// ここからデータベースを使えます.
		this.initializeFinished = true;
		IsInitializeFinished = true;

		// 起動前に要るデータベース (テキスト、端末設定…)、セーブデータが音量を渡すサウンド、常駐マネージャー
		DatabaseManager.Initialize();
		yield return this.StartCoroutine(DatabaseManager.Instance.InitialPreparation());
		SoundManager.Initialize();
		SaveDataManager.Initialize();
		GameManager.Initialize();
		SoundUtility.Initialize();
		PreloadManager.Initialize();
		ExternalResourceManager.Initialize();
		MovieManager.Initialize();
		FpsMeasurement.Initialize();
	}

	/// <summary>
	/// プレハブを生成して「ResidentRoot」配下にアタッチします.
	/// </summary>
	private static void AddResident(GameObject[] prefabs)
	{
		foreach (GameObject prefab in prefabs)
		{
			if (prefab != null)
			{
				ResidentRoot.Add((GameObject)Instantiate(prefab));
			}
		}
	}

	/// <summary>
	/// OBBの取得後にゲームを読み直します.
	/// </summary>
	private IEnumerator loadLevel()
	{
		yield return 0;
		Application.LoadLevel(Application.loadedLevelName);
	}
}
