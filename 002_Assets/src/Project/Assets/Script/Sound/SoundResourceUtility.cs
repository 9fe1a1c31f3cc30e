/*
 * Caches loaded AudioClips by path and holds play or callback requests that arrive while a clip is
 * still loading. The first request for a path starts one coroutine load on the parent and creates
 * an entry in loadingList, and later requests for that path join the entry's waiting list. When
 * the load finishes, the entry moves into playCacheList, requests flagged to run immediately
 * execute at once, and Update drains the rest one per call. At the cache limit the oldest entry is
 * destroyed, or parked in delayDestroyList until its queue empties, and a later lookup of a parked
 * path moves it back into the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class SoundResourceUtility
{
	/// <summary>
	/// One clip entry: its path, the clip (null until loaded), a cancel flag set by ClearPlayCache,
	/// and the requests waiting on it in arrival order.
	/// </summary>
	private class CacheInfo
	{
		internal string path;

		internal AudioClip clip;

		internal bool cancel;

		internal LinkedList<DelayPlayInfoBase> waitingList = new LinkedList<DelayPlayInfoBase>();

		/// <summary>
		/// Runs and removes each waiting request flagged callImmediately and leaves the others in
		/// order; the next node is read before removal so the walk can continue.
		/// </summary>
		internal void CallImmediatelyDelayList()
		{
			LinkedListNode<DelayPlayInfoBase> linkedListNode = waitingList.First;
			while (linkedListNode != null)
			{
				DelayPlayInfoBase value = linkedListNode.Value;
				if (value.callImmediately)
				{
					LinkedListNode<DelayPlayInfoBase> next = linkedListNode.Next;
					value.Execute(clip);
					waitingList.Remove(value);
					linkedListNode = next;
				}
				else
				{
					linkedListNode = linkedListNode.Next;
				}
			}
		}

		/// <summary>
		/// Executes at most one request per call, the oldest, and only once the clip is set, so
		/// queued sounds spread over successive Update calls.
		/// </summary>
		internal void UpdateDelayList()
		{
			if (!(clip == null) && waitingList.Count > 0)
			{
				DelayPlayInfoBase value = waitingList.First.Value;
				value.Execute(clip);
				waitingList.RemoveFirst();
			}
		}

		/// <summary>
		/// Flushes every remaining request with the current clip, which is null after a failed or
		/// cancelled load; play requests skip a null clip but DelayCallbackInfo still passes it to
		/// its callback.
		/// </summary>
		internal void Destroy()
		{
			LinkedListNode<DelayPlayInfoBase> linkedListNode = waitingList.First;
			while (linkedListNode != null)
			{
				DelayPlayInfoBase value = linkedListNode.Value;
				LinkedListNode<DelayPlayInfoBase> next = linkedListNode.Next;
				value.Execute(clip);
				waitingList.Remove(value);
				linkedListNode = next;
			}
			ReleaseAssetSE(clip);
		}

		/// <summary>
		/// Only audio requests carry a label, so callback requests never match.
		/// </summary>
		internal bool IsExistLabelDelayInfo(string label)
		{
			if (waitingList.Count > 0)
			{
				foreach (DelayPlayInfoBase waiting in waitingList)
				{
					DelayPlayInfoAudioBase delayPlayInfoAudioBase = waiting as DelayPlayInfoAudioBase;
					if (delayPlayInfoAudioBase != null && delayPlayInfoAudioBase.IsSameLabel(label))
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	internal abstract class DelayPlayInfoBase
	{
		/// <summary>
		/// When true, the request runs as soon as the load completes instead of waiting for Update.
		/// </summary>
		internal bool callImmediately;

		internal abstract void Execute(AudioClip clip);
	}

	internal abstract class DelayPlayInfoAudioBase : DelayPlayInfoBase
	{
		internal string label;

		internal bool IsSameLabel(string checkLabel)
		{
			return label == checkLabel;
		}
	}

	internal class DelayPlayInfo2DSE : DelayPlayInfoAudioBase
	{
		internal float masterDataVolume = 1f;

		internal float pitch = 1f;

		internal bool loop;

		internal override void Execute(AudioClip clip)
		{
			if (clip != null)
			{
				SoundManager.PlaySE(label, clip, masterDataVolume, pitch, loop);
			}
		}
	}

	internal class DelayPlayInfo3DSE : DelayPlayInfoAudioBase
	{
		internal float masterDataVolume = 1f;

		internal float pitch = 1f;

		internal GameObject target;

		internal bool loop;

		internal float minDistance;

		internal float maxDistance;

		internal override void Execute(AudioClip clip)
		{
			if (clip != null)
			{
				SoundManager.PlaySE(target, label, clip, masterDataVolume, pitch, loop, minDistance, maxDistance);
			}
		}
	}

	internal class DelayPlayInfo2DVoice : DelayPlayInfoAudioBase
	{
		internal float masterDataVolume = 1f;

		internal override void Execute(AudioClip clip)
		{
			if (clip != null)
			{
				SoundManager.PlayVoice(label, clip, masterDataVolume);
			}
		}
	}

	internal class DelayPlayInfo3DVoice : DelayPlayInfoAudioBase
	{
		internal float masterDataVolume = 1f;

		internal GameObject target;

		internal SoundManager.PlayAudioMode mode;

		internal float minDistance;

		internal float maxDistance;

		internal override void Execute(AudioClip clip)
		{
			if (clip != null)
			{
				SoundManager.PlayVoice(target, label, clip, masterDataVolume, mode, minDistance, maxDistance);
			}
		}
	}

	internal class DelayCallbackInfo : DelayPlayInfoBase
	{
		internal Action<AudioClip> callback;

		internal override void Execute(AudioClip clip)
		{
			// Called even with a null clip after a failed or cancelled load, so the callback has
			// to handle null.
			callback(clip);
		}
	}

	private SoundUtility parent;

	/// <summary>
	/// Size at which RegistPlayCache evicts the oldest cached entry.
	/// </summary>
	private int playCacheLimit;

	/// <summary>
	/// Oldest entry first; new and revived entries are appended at the end.
	/// </summary>
	private LinkedList<CacheInfo> playCacheList = new LinkedList<CacheInfo>();

	private LinkedList<CacheInfo> loadingList = new LinkedList<CacheInfo>();

	/// <summary>
	/// Evicted entries that still had queued requests; Update drains them and destroys each once
	/// its queue is empty.
	/// </summary>
	private LinkedList<CacheInfo> delayDestroyList = new LinkedList<CacheInfo>();

	internal SoundResourceUtility(string name, SoundUtility parent, int playCacheLimit)
	{
		this.parent = parent;
		this.playCacheLimit = playCacheLimit;
	}

	internal void Update()
	{
		foreach (CacheInfo playCache in playCacheList)
		{
			playCache.UpdateDelayList();
		}
		LinkedListNode<CacheInfo> linkedListNode = delayDestroyList.First;
		while (linkedListNode != null)
		{
			CacheInfo value = linkedListNode.Value;
			value.UpdateDelayList();
			if (value.waitingList.Count > 0)
			{
				linkedListNode = linkedListNode.Next;
				continue;
			}
			// The next node is taken before removal because Remove detaches the current node.
			LinkedListNode<CacheInfo> next = linkedListNode.Next;
			value.Destroy();
			delayDestroyList.Remove(linkedListNode);
			linkedListNode = next;
		}
	}

	internal void ClearPlayCache()
	{
		// A running load cannot be stopped here, so it is flagged; its completion handler then
		// destroys the entry instead of caching it.
		foreach (CacheInfo loading in loadingList)
		{
			loading.cancel = true;
		}
		if (playCacheList.Count > 0 || delayDestroyList.Count > 0)
		{
			// Entries are dropped without Destroy, so requests still queued on them never run.
			playCacheList.Clear();
			delayDestroyList.Clear();
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	/// <summary>
	/// Returns null for a path that is not cached or is still loading.
	/// </summary>
	internal AudioClip GetPlayCache(string path)
	{
		foreach (CacheInfo playCache in playCacheList)
		{
			if (playCache.path == path)
			{
				return playCache.clip;
			}
		}
		foreach (CacheInfo delayDestroy in delayDestroyList)
		{
			if (delayDestroy.path == path)
			{
				// A parked entry found by path is revived: re-registered as newest, which can
				// evict the current oldest entry; returning at once keeps the loop from continuing
				// after Remove.
				delayDestroyList.Remove(delayDestroy);
				RegistPlayCache(delayDestroy);
				return delayDestroy.clip;
			}
		}
		return null;
	}

	internal void ReqPlayCacheLoadAndPlay(string path, DelayPlayInfoBase delayInfo)
	{
		ReqPlayCacheLoadSub(path, delayInfo);
	}

	internal void ReqPlayCacheLoadAndCallback(string path, DelayCallbackInfo delayInfo)
	{
		ReqPlayCacheLoadSub(path, delayInfo);
	}

	internal bool IsExistDelayPlayInfo(string label)
	{
		foreach (CacheInfo loading in loadingList)
		{
			if (loading.IsExistLabelDelayInfo(label))
			{
				return true;
			}
		}
		foreach (CacheInfo delayDestroy in delayDestroyList)
		{
			if (delayDestroy.IsExistLabelDelayInfo(label))
			{
				return true;
			}
		}
		foreach (CacheInfo playCache in playCacheList)
		{
			if (playCache.IsExistLabelDelayInfo(label))
			{
				return true;
			}
		}
		return false;
	}

	private void ReqPlayCacheLoadSub(string path, DelayPlayInfoBase delayInfo)
	{
		// Only loadingList is searched, so a path already in the cache starts a new load.
		foreach (CacheInfo loading in loadingList)
		{
			if (loading.path == path)
			{
				loading.waitingList.AddLast(delayInfo);
				return;
			}
		}
		CacheInfo info = new CacheInfo();
		info.path = path;
		info.clip = null;
		info.waitingList.AddLast(delayInfo);
		loadingList.AddLast(info);
		parent.StartCoroutine(LoadAssetSE(parent, path, false, delegate(AudioClip clip)
		{
			// The entry leaves loadingList whether the load succeeded, failed or was cancelled.
			loadingList.Remove(info);
			if (clip != null && !info.cancel)
			{
				info.clip = clip;
				RegistPlayCache(info);
				info.CallImmediatelyDelayList();
			}
			else
			{
				info.Destroy();
			}
		}));
	}

	private void RegistPlayCache(CacheInfo cache)
	{
		// Example: with a limit of 3 and three entries, adding a fourth evicts the first; if it
		// has no waiting requests it is destroyed, otherwise it moves to delayDestroyList. One
		// entry is evicted per call.
		if (playCacheList.Count >= playCacheLimit)
		{
			LinkedListNode<CacheInfo> linkedListNode = playCacheList.First;
			if (linkedListNode.Value.waitingList.Count <= 0)
			{
				linkedListNode.Value.Destroy();
				playCacheList.Remove(linkedListNode);
			}
			else
			{
				playCacheList.Remove(linkedListNode);
				delayDestroyList.AddLast(linkedListNode);
			}
		}
		playCacheList.AddLast(cache);
	}

	internal static IEnumerator LoadAssetSE(MonoBehaviour coroutineObj, string path, bool isInternal, Action<AudioClip> callback)
	{
		AudioClip asset = null;
		// The path arrives without extension; ".wav" is appended and the same string serves as
		// both the editor and pack path.
		string editorPath = path + ".wav";
		string dirName = System.IO.Path.GetDirectoryName(path);
		string fileName = System.IO.Path.GetFileName(path);
		string packPath = editorPath;
		SoundManager.SoundLog("editorPath=" + editorPath);
		SoundManager.SoundLog("packPath=" + packPath);
		SoundManager.SoundLog("fileName=" + fileName);
		// The coroutine waits until the external loader finishes, and the loaded clip is handed to
		// the caller's callback.
		yield return coroutineObj.StartCoroutine(ExternalResourceManager.FunctionalLoad(path, editorPath, packPath, fileName, null, delegate(AudioClip _asset)
		{
			asset = _asset;
			callback(asset);
		}, isInternal));
	}

	internal static void ReleaseAssetSE(AudioClip clip)
	{
		// Releases every asset no longer referenced through Resources.UnloadUnusedAssets, not just
		// the given clip.
		Resources.UnloadUnusedAssets();
	}
}
