/*
 * Plays a sound effect on this object, chosen by key and label, in one of two ways: once as a
 * looping sound, or again and again with a random pause between plays. Start sets the label from
 * the key when the label is empty. It then waits for SoundUtility.GetSELength to report the clip
 * length into seLength. The non-looping Play loop waits that long after each play. Play is a
 * coroutine the caller starts, and OnDestroy stops both the sound and a coroutine started under
 * the name Play.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 自動再生環境音.
/// </summary>
internal class AutoPlayEnvironmentSound : MonoBehaviour
{
	/// <summary>
	/// 再生音キー.
	/// </summary>
	[DatabasePopup("ses", "key_name", '_')]
	[SerializeField]
	private string key;

	/// <summary>
	/// 再生音ラベル.
	/// </summary>
	[SerializeField]
	private string label;

	/// <summary>
	/// 再生待ち時間.
	/// </summary>
	[SerializeField]
	private float waitTimeMin;

	/// <summary>
	/// With the default waitTimeMin of 0, each pause falls between 0 and 5 seconds.
	/// </summary>
	[SerializeField]
	private float waitTimeMax = 5f;

	/// <summary>
	/// ループ再生フラグ.
	/// </summary>
	[SerializeField]
	private bool loop;

	/// <summary>
	/// 再生する音の尺.
	/// </summary>
	private float seLength;

	internal string Key
	{
		get
		{
			return this.key;
		}
	}

	internal string Label
	{
		get
		{
			return this.label;
		}
	}

	internal float WaitTimeMin
	{
		get
		{
			return this.waitTimeMin;
		}
		set
		{
			// Clamps the value to zero or more, then to no more than waitTimeMax. For example,
			// with max 5, an input of -2 gives 0 and an input of 8 gives 5, so Random.Range always
			// gets an ordered pair.
			this.waitTimeMin = Mathf.Max(value, 0f);
			this.waitTimeMin = Mathf.Min(this.waitTimeMin, this.waitTimeMax);
		}
	}

	internal float WaitTimeMax
	{
		get
		{
			return this.waitTimeMax;
		}
		set
		{
			// Clamps the value to zero or more, then to no less than waitTimeMin. For example,
			// with min 3, an input of 1 gives 3.
			this.waitTimeMax = Mathf.Max(value, 0f);
			this.waitTimeMax = Mathf.Max(this.waitTimeMax, this.waitTimeMin);
		}
	}

	internal IEnumerator Start()
	{
		// If key is empty, key and label are left as they are.
		if (!string.IsNullOrEmpty(this.key) && !string.IsNullOrEmpty(this.label))
		{
			this.SetKeyAndLabel(this.key, this.label);
		}
		else if (!string.IsNullOrEmpty(this.key))
		{
			this.SetKeyAndLabel(this.key);
		}
		// seLength stays 0 until the callback runs, so a Play loop started earlier waits no time
		// after each play.
		yield return base.StartCoroutine(SoundUtility.GetSELength(this.key, delegate(float f)
		{
			this.seLength = f;
		}));
		yield break;
	}

	internal void OnDestroy()
	{
		this.Stop();
		// The string form of StopCoroutine matches coroutines started under the name "Play".
		base.StopCoroutine("Play");
	}

	internal void SetKeyAndLabel(string key, string label)
	{
		this.key = key;
		this.label = label;
	}

	internal void SetKeyAndLabel(string key)
	{
		this.SetKeyAndLabel(key, key);
	}

	internal IEnumerator Play()
	{
		// A looping sound is started by one call, and the coroutine then ends.
		if (this.loop)
		{
			SoundUtility.PlaySE(base.gameObject, this.key, this.label, true);
		}
		else
		{
			for (;;)
			{
				// Ends the previous play under this label before waiting for the next one.
				this.Stop();
				// The float Random.Range includes both ends. For example, min 2 and max 5 give a
				// pause from 2 to 5 seconds.
				float num = UnityEngine.Random.Range(this.waitTimeMin, this.waitTimeMax);
				Debug.Log(" ---- wait for " + num + " sconds");
				yield return new WaitForSeconds(num);
				SoundUtility.PlaySE(base.gameObject, this.key, this.label, false);
				// Waiting for the clip length lets the sound finish before the loop stops it. The
				// loop never exits by itself.
				yield return new WaitForSeconds(this.seLength);
			}
		}
		yield break;
	}

	internal void Stop()
	{
		// An empty label is skipped, so StopSE is never called with it.
		if (!string.IsNullOrEmpty(this.label))
		{
			SoundUtility.StopSE(this.label);
		}
	}

	internal void Fade(float startFadeVolumeRate, float endFadeVolumeRate, float duration)
	{
		SoundUtility.FadeSE(this.label, startFadeVolumeRate, endFadeVolumeRate, duration);
	}
}
