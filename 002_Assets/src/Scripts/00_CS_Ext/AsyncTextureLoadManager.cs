/*
 * Runs a single coroutine that loads queued textures one at a time and assigns each to its
 * UITexture. Requests are held in a static list, so setters can enqueue or cancel even before an
 * instance exists, while the coroutine waits as long as Instance is null. Cancel only flags
 * entries, and the coroutine drops them when they reach the front.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 非同期テクスチャローダー
/// </summary>
internal sealed class AsyncTextureLoadManager : MonoBehaviour
{
	private static string PATH_EXTERNAL_RESOURCE_BASE = "Menu/Common/AsyncTextureLoad";


	internal static AsyncTextureLoadManager Instance { get; private set; }


	/// <summary>
	/// Shared by every caller; index 0 is the request currently being handled.
	/// </summary>
	private static List<ReserveInfo> listReserve = new List<ReserveInfo>();
	


	void Awake()
	{
        if (Instance == null)
        {
			Instance = this;
		}
		else if (Instance != this)
        {
			// A second manager destroys itself so only one coroutine drains the queue.
			DestroyImmediate(gameObject);
		}
	}


	void Start()
	{
		StartCoroutine(RunMain());
	}


	void OnDestroy()
	{
		if (Instance == this)
		{
			listReserve.Clear();
			Instance = null;
		}

		StopAllCoroutines();
	}


	IEnumerator RunMain()
	{
		var listProc = listReserve;
		var blStart = true;
		while (blStart)
		{
			if (Instance == null)
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}


			// キャンセルされてたら無視
			while (0 < listProc.Count)
			{
				var info = listProc[0];
				if (info.cancel == false)
				{
					break;
				}
				listProc.Remove(info);
			}


			if (0 < listProc.Count)
			{
				ReserveInfo info = listProc[0];
				if (info.cancel == false)
				{
					Texture2D asset = null;

					// 外部リソースからの相対パスおよび識別子
					{
						var search  = Utility.ChangePathSeparator(Application.streamingAssetsPath);
						var replace = PATH_EXTERNAL_RESOURCE_BASE;
						// Maps the streaming-assets prefix onto PATH_EXTERNAL_RESOURCE_BASE, so
						// <streaming>/ClassIcon/ClassBase3.png becomes
						// Menu/Common/AsyncTextureLoad/ClassIcon/ClassBase3.png, with identifier
						// Menu/Common/AsyncTextureLoad/ClassIcon/ClassBase3.
						var infoPath = info.path.Replace(search, replace);
						var identifier = System.IO.Path.ChangeExtension(infoPath, null);

						var isExternal = true;
						if (isExternal == true)
						{
							// Unless raw resources are used, an identifier missing from the
							// version database is not loaded, which leaves asset null so the
							// texture is hidden below.
							if (ExternalResourceDefinition.useRawResource == false && Database<ExternalResourceVersionDatabase, ExternalResourceVersionData>.ContainsId(identifier) == false)
							{
								Debug.LogWarning("png file not found. identifier:\"" + identifier + "\"");
							}
							else
							{
								yield return StartCoroutine(ExternalResourceManager.FunctionalLoadWithNoModal<Texture2D>(null, infoPath, identifier, null, null, (_asset) => { asset = _asset; }, false, true));
							}
						}
					}


					// Checked again because Cancel can run while the load was yielding.
					if (info.cancel == false)
					{
						if (asset != null)
						{
							try
							{
								info.texture.mainTexture = asset;
								info.texture.MakePixelPerfect();
								info.texture.enabled = true;
                                info.texture.gameObject.SetActive(true);
                            }
							catch (Exception e)
							{
								Debug.LogWarning("info.texture not found. e:" + e + " path:\"" + info.path + "\"");
							}
						}
						else
						{
							Debug.LogWarning("png file not found. path:\"" + info.path + "\"");
							if (info.texture != null)
							{
								info.texture.mainTexture = null;
								info.texture.gameObject.SetActive(false);
							}
						}
					}

					// Runs for every request that started processing, whether the load succeeded,
					// failed or was cancelled mid-load.
					if(info.onComplete != null)
                    {
						info.onComplete(info.texture);
                    }
				}
				// Removed only after handling, so Cancel can still flag it during the load.
				listProc.Remove(info);
			}

			// At most one request is handled per frame.
			yield return 0;
		}
		yield break;
	}


	/// <summary>
	/// 非同期読み込みリクエスト追加
	/// </summary>
	internal static void ReqAsyncLoadTexture(UITexture texture, string path, Action<UITexture> onComplete)
	{
		listReserve.Add(new ReserveInfo(texture, path, onComplete));

		if (texture != null)
		{
			// Kept disabled until the loader enables it on success.
			texture.enabled = false;
		}
	}


	/// <summary>
	/// 非同期読み込みリクエストキャンセル
	/// </summary>
	internal static void Cancel(UITexture texture)
	{
		var list = listReserve;
		// Flags every queued entry for this texture; the entries stay in the list until RunMain
		// removes them.
		for (var i = list.Count - 1; i >= 0; i--)
		{
			var info = list[i];
			if (texture == info.texture)
			{
				info.Cancel();

				_Log.W("AsyncTextureLoadManager.Cancel() path:" + info.path);
			}
		}
	}


	private class ReserveInfo
	{
		internal UITexture texture;
		internal string path;
		internal bool cancel;
		internal Action<UITexture> onComplete;


		public ReserveInfo(UITexture texture, string path, Action<UITexture> onComplete)
		{
			this.texture = texture;
			this.path = path;
			this.onComplete = onComplete;
		}


		public void Cancel()
		{
			cancel = true;
		}
	}
}
