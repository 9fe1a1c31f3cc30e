// The stand-in's frame loop, doing what the Unity player does each frame: Start before the first Update,
// Update, coroutines, Invoke, LateUpdate, then the destructions asked for. Time is the loop's own
// (a fixed frame time), so a test or the player program can run the game for a number of seconds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();

		/// <summary>Seconds one frame lasts.</summary>
		public static float FrameTime { get; set; } = 1f / 30f;

		internal static void Register(Behaviour b)
		{
			behaviours.Add(b);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		/// <summary>Calls a message method (Awake, Update…) of any access on a behaviour, if it has one.</summary>
		internal static void CallMessage(Behaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method);
			if (m == null)
			{
				return;
			}
			try
			{
				object result = m.Invoke(b, null);
				if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb && b.gameObject.activeInHierarchy)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		private static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null)
				{
					break;
				}
			}
			methodCache[(type, name)] = found;
			return found;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Behaviour[] live = behaviours.Where(b => !b.destroyed).ToArray();
			behaviours.RemoveAll(b => b.destroyed);

			foreach (Behaviour b in live)
			{
				if (!b.started && IsRunning(b))
				{
					b.started = true;
					CallMessage(b, "Start");
				}
			}
			Physics.ReportTriggers(live.Where(IsRunning));
			foreach (Behaviour b in live)
			{
				if (b.started && IsRunning(b))
				{
					CallMessage(b, "Update");
				}
			}
			foreach (Behaviour b in live)
			{
				if (b is MonoBehaviour mb && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					mb.StepInvokes();
					mb.StepCoroutines();
				}
			}
			foreach (Behaviour b in live)
			{
				if (b.started && IsRunning(b))
				{
					CallMessage(b, "LateUpdate");
				}
			}
			foreach (var pair in pendingDestroys.Where(p => p.Key <= Time.time).ToArray())
			{
				pendingDestroys.Remove(pair);
				pair.Value.DestroyNow();
			}
			Time.frameCount++;
		}

		private static bool IsRunning(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;
		}

		/// <summary>Runs frames for the given seconds of frame time, unscaled: a paused game (timeScale 0) still runs its frames (waiting for real time while a web request is out).</summary>
		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end)
			{
				StepPaced();
			}
		}

		/// <summary>Runs frames until the condition holds or the seconds of frame time (unscaled) have passed; true if it holds.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end)
				{
					return false;
				}
				StepPaced();
			}
			return true;
		}

		private static void StepPaced()
		{
			if (WWW.Pending > 0)
			{
				System.Threading.Thread.Sleep((int)(FrameTime * 1000f));
			}
			Step();
		}

		/// <summary>Forgets every object and resets the clock (a new run of the player).</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.SceneObjects().Where(g => g.transform.parent == null).ToArray())
			{
				try
				{
					go.DestroyNow();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			GameObject.ForgetAll();
			behaviours.Clear();
			pendingDestroys.Clear();
			Time.ResetClock();
			Input.ResetPointer();
		}
	}
}
