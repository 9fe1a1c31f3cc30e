// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt): keeps whether it plays and its settings,
// emits no particle. With children, the call goes to the particle systems below it too, as in Unity.
// Component settings are serialized fields ([field: SerializeField]) so that Instantiate copies them, as in Unity.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool playing;
		private float playStart;

		[field: SerializeField]
		public Color startColor { get; set; } = Color.white;

		[field: SerializeField]
		public float startSize { get; set; } = 1f;

		// Seconds since Play.
		public float time
		{
			get { return playing ? Time.time - playStart : 0f; }
			set { playStart = Time.time - value; }
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.playing)
				{
					system.playing = true;
					system.playStart = Time.time;
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = false;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		// Removes the particles; there are none.
		public void Clear(bool withChildren)
		{
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
