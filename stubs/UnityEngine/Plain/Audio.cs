// Stand-in for UnityEngine.AudioClip, AudioSource, AudioListener and the audio filters (Unity engine, not rebuilt):
// they keep their settings and play no sound; a playing source stays playing for its clip's length (real time).
// Component settings are serialized fields ([field: SerializeField]) so that Instantiate copies them, as in Unity.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public enum AudioReverbPreset
	{
		Off,
		Generic,
		PaddedCell,
		Room,
		Bathroom,
		Livingroom,
		Stoneroom,
		Auditorium,
		Concerthall,
		Cave
	}

	public sealed class AudioClip : Object
	{
		// Seconds; a clip whose sound file is missing lasts 0 seconds.
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		private bool playing;
		private bool paused;
		private float playStart;
		private float pausedTime;

		[field: SerializeField]
		public AudioClip clip { get; set; }

		[field: SerializeField]
		public bool loop { get; set; }

		[field: SerializeField]
		public float volume { get; set; } = 1f;

		[field: SerializeField]
		public float pitch { get; set; } = 1f;

		[field: SerializeField]
		public float pan { get; set; }

		[field: SerializeField]
		public float panLevel { get; set; } = 1f;

		[field: SerializeField]
		public float dopplerLevel { get; set; } = 1f;

		[field: SerializeField]
		public float minDistance { get; set; } = 1f;

		[field: SerializeField]
		public float maxDistance { get; set; } = 500f;

		[field: SerializeField]
		public AudioRolloffMode rolloffMode { get; set; }

		// The playing position in seconds: real time since Play, times the pitch, wrapped when looping.
		public float time
		{
			get
			{
				if (!playing || clip == null)
				{
					return 0f;
				}
				float elapsed = paused ? pausedTime : (Time.realtimeSinceStartup - playStart) * pitch;
				if (loop && clip.length > 0f)
				{
					return elapsed % clip.length;
				}
				return Mathf.Min(elapsed, clip.length);
			}
			set
			{
				if (paused)
				{
					pausedTime = value;
				}
				else
				{
					playStart = Time.realtimeSinceStartup - ((pitch == 0f) ? 0f : value / pitch);
				}
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || paused || clip == null)
				{
					return false;
				}
				if (loop)
				{
					return true;
				}
				if ((Time.realtimeSinceStartup - playStart) * pitch < clip.length)
				{
					return true;
				}
				playing = false;
				return false;
			}
		}

		public void Play()
		{
			if (paused)
			{
				paused = false;
				time = pausedTime;
				return;
			}
			playing = true;
			playStart = Time.realtimeSinceStartup;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				pausedTime = (Time.realtimeSinceStartup - playStart) * pitch;
				paused = true;
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioReverbFilter : Behaviour
	{
		[field: SerializeField]
		public AudioReverbPreset reverbPreset { get; set; } = AudioReverbPreset.Off;
	}

	public sealed class AudioDistortionFilter : Behaviour
	{
		[field: SerializeField]
		public float distortionLevel { get; set; } = 0.5f;
	}

	public sealed class AudioEchoFilter : Behaviour
	{
	}
}
