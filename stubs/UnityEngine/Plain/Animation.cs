// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, WrapMode, Animator, AnimatorStateInfo,
// RuntimeAnimatorController and the animator enums (Unity engine, not rebuilt): they keep what is played and
// the parameters set, and move no bone. Clips are art that is missing: a clip named by the game is a blank
// clip of 0 seconds; an animator state lasts 1 second. Times are measured on Time.time. The animator controllers
// are art too: the player scene gives the one the battle models share (Animator.TriggerStates...).
// Component settings are serialized fields ([field: SerializeField]) so that Instantiate copies them, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public AnimationClip clip { get; private set; }

		public string name
		{
			get { return clip.name; }
		}

		public float length
		{
			get { return clip.length; }
		}

		public WrapMode wrapMode { get; set; }

		public float speed { get; set; } = 1f;

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : speed; }
			set { speed = length > 0f ? value * length : value; }
		}

		internal bool playing;
		internal float startTime;
	}

	public sealed class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		[field: SerializeField]
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		public AnimationClip GetClip(string name)
		{
			return GetState(name).clip;
		}

		public bool Play(string animation)
		{
			AnimationState state = GetState(animation);
			foreach (AnimationState other in states.Values)
			{
				other.playing = false;
			}
			state.playing = true;
			state.startTime = Time.time;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			if (!states.TryGetValue(name, out state) || !state.playing)
			{
				return false;
			}
			WrapMode mode = (state.wrapMode == WrapMode.Default) ? wrapMode : state.wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
			{
				return true;
			}
			if ((Time.time - state.startTime) * state.speed < state.length)
			{
				return true;
			}
			state.playing = false;
			return false;
		}

		public void Stop()
		{
			foreach (AnimationState state in states.Values)
			{
				state.playing = false;
			}
		}

		private AnimationState GetState(string name)
		{
			AnimationState state;
			if (!states.TryGetValue(name, out state))
			{
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				state = new AnimationState(clip);
				states[name] = state;
			}
			return state;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public struct AnimatorStateInfo
	{
		private readonly string fullPath;
		private readonly float stateLength;
		private readonly float time;

		internal AnimatorStateInfo(string fullPath, float length, float time)
		{
			this.fullPath = fullPath;
			stateLength = length;
			this.time = time;
		}

		public float length
		{
			get { return stateLength; }
		}

		// Animator states do not loop in the stand-in.
		public bool loop
		{
			get { return false; }
		}

		public float normalizedTime
		{
			get { return (stateLength > 0f) ? time / stateLength : 0f; }
		}

		// True for the state's full path ("Base Layer.Run") or its bare name ("Run").
		public bool IsName(string name)
		{
			if (fullPath == null)
			{
				return false;
			}
			return name == fullPath || fullPath.EndsWith("." + name);
		}

		// Animator states carry no tags in the stand-in.
		public bool IsTag(string tag)
		{
			return false;
		}
	}

	public sealed class Animator : Behaviour
	{
		private const float StateLength = 1f;

		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		private string currentState;
		private float stateStart;

		[field: SerializeField]
		public float speed { get; set; } = 1f;

		[field: SerializeField]
		public bool applyRootMotion { get; set; }

		[field: SerializeField]
		public AnimatorCullingMode cullingMode { get; set; }

		[field: SerializeField]
		public AnimatorUpdateMode updateMode { get; set; }

		// No bone moves, so no root motion either.
		public Vector3 deltaPosition
		{
			get { return Vector3.zero; }
		}

		public Quaternion deltaRotation
		{
			get { return Quaternion.identity; }
		}

		/// <summary>
		/// The missing models' animator controller, as the player scene gives it: the state a trigger leads to (the
		/// trigger is used up); a state that does not loop goes, after its length, on to its exit state or back to the entry state.
		/// </summary>
		public static readonly Dictionary<string, string> TriggerStates = new Dictionary<string, string>();
		public static readonly Dictionary<string, string> ExitStates = new Dictionary<string, string>();
		public static readonly HashSet<string> LoopStates = new HashSet<string>();
		public static string EntryState;

		public void Play(string stateName)
		{
			currentState = (stateName.IndexOf('.') >= 0) ? stateName : "Base Layer." + stateName;
			stateStart = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (currentState != null && EntryState != null && !LoopStates.Contains(currentState) && (Time.time - stateStart) * speed >= StateLength)
			{
				Play(ExitStates.TryGetValue(currentState, out string exit) ? exit : EntryState);
			}
			return new AnimatorStateInfo(currentState, StateLength, (Time.time - stateStart) * speed);
		}

		// No transitions run in the stand-in.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(null, 0f, 0f);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public bool GetBool(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = !TriggerStates.ContainsKey(name);
			if (TriggerStates.ContainsKey(name))
			{
				Play(TriggerStates[name]);
			}
		}

		public void ResetTrigger(string name)
		{
			parameters[name] = false;
		}
	}
}
