/*
 * Plays a looping sound effect on this object, and its key can be swapped for a time-of-day
 * variant. SetKeyAndLabel first stops the current sound and stores the key and label. It then
 * reads MapManager.instance.nowMapTime, and if the matching morning, noon, evening or night key is
 * set, that key becomes both key and label. Start applies this to the inspector values, and Play
 * starts the loop only when a key is present. Stop, Fade and OnDestroy act on the sound through
 * its label.
 */
using UnityEngine;

/// <summary>
/// 自動再生ループ音.
/// </summary>
internal class AutoPlayLoopSound : MonoBehaviour
{
	/// <summary>
	/// 再生音キー.
	/// </summary>
	[DatabasePopup("ses", "key_name", '_')]
	[SerializeField]
	private string key = string.Empty;

	/// <summary>
	/// 再生音ラベル.
	/// </summary>
	[SerializeField]
	private string label = string.Empty;

	/// <summary>
	/// 再生音キー.
	/// </summary>
	[DatabasePopup("ses", "key_name", '_')]
	[SerializeField]
	private string morning_Key = string.Empty;

	/// <summary>
	/// 再生音キー.
	/// </summary>
	[SerializeField]
	[DatabasePopup("ses", "key_name", '_')]
	private string noon_Key = string.Empty;

	/// <summary>
	/// 再生音キー.
	/// </summary>
	[DatabasePopup("ses", "key_name", '_')]
	[SerializeField]
	private string evening_Key = string.Empty;

	/// <summary>
	/// 再生音キー.
	/// </summary>
	[SerializeField]
	[DatabasePopup("ses", "key_name", '_')]
	private string night_Key = string.Empty;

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

	internal void Start()
	{
		// An empty label makes the label equal to the key.
		if (this.label != string.Empty)
		{
			this.SetKeyAndLabel(this.key, this.label);
		}
		else
		{
			this.SetKeyAndLabel(this.key);
		}
	}

	internal void OnDestroy()
	{
		this.Stop();
	}

	internal void SetKeyAndLabel(string key, string label)
	{
		// Stops under the old label before it is replaced, because StopSE is addressed by label.
		this.Stop();
		this.key = key;
		this.label = label;
		string nowMapTime = MapManager.instance.nowMapTime;
		// The four checks are independent, but nowMapTime can equal only one of the strings. For
		// example, "night" with night_Key set makes both key and label night_Key, and the passed
		// label is discarded.
		if (this.morning_Key != string.Empty && nowMapTime == "morning")
		{
			this.key = this.morning_Key;
			this.label = this.morning_Key;
		}
		if (this.evening_Key != string.Empty && nowMapTime == "evening")
		{
			this.key = this.evening_Key;
			this.label = this.evening_Key;
		}
		if (this.night_Key != string.Empty && nowMapTime == "night")
		{
			this.key = this.night_Key;
			this.label = this.night_Key;
		}
		if (this.noon_Key != string.Empty && nowMapTime == "noon")
		{
			this.key = this.noon_Key;
			this.label = this.noon_Key;
		}
	}

	internal void SetKeyAndLabel(string key)
	{
		this.SetKeyAndLabel(key, key);
	}

	internal void Play()
	{
		// Ends any sound under the current label before starting the loop again.
		this.Stop();
		if (this.key != string.Empty)
		{
			SoundUtility.PlaySE(base.gameObject, this.key, this.label, true);
		}
	}

	internal void Stop()
	{
		SoundUtility.StopSE(this.label);
	}

	internal void Fade(float startFadeVolumeRate, float endFadeVolumeRate, float duration)
	{
		SoundUtility.FadeSE(this.label, startFadeVolumeRate, endFadeVolumeRate, duration);
	}
}
