// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Unity engine, not rebuilt): StartCoroutine runs to
// the first yield at once, then the frame loop resumes it (null / numbers: next frame, WaitForSeconds, nested
// IEnumerator or Coroutine, WWW and AsyncOperation until done); Invoke and InvokeRepeating by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return this.keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;

		public float progress
		{
			get { return this.isDone ? 1f : 0f; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal float waitUntil = -1f;
		internal object waitingFor;
		internal Coroutine continueWhenFinished;
		internal int continuedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			this.stack.Push(routine);
		}

		/// <summary>Runs the coroutine until it waits; false once it has finished.</summary>
		internal bool Step()
		{
			while (!this.finished)
			{
				if (!this.IsReady())
				{
					return true;
				}
				this.waitingFor = null;
				this.waitUntil = -1f;
				IEnumerator top = this.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					this.finished = true;
					return false;
				}
				if (!more)
				{
					this.stack.Pop();
					if (this.stack.Count == 0)
					{
						this.finished = true;
						// the coroutine that waits for this one goes on at once, in this frame (as Unity's does)
						Coroutine waiting = this.continueWhenFinished;
						if (waiting != null && !waiting.finished && waiting.owner.gameObject.activeInHierarchy)
						{
							waiting.continuedFrame = Time.frameCount;
							if (!waiting.Step())
							{
								waiting.owner.coroutines.Remove(waiting);
							}
						}
						return false;
					}
					continue;
				}
				object current = top.Current;
				switch (current)
				{
					case null:
						return true;
					case WaitForSeconds w:
						this.waitUntil = Time.time + w.seconds;
						return true;
					case Coroutine c:
						this.waitingFor = c;
						c.continueWhenFinished = this;
						continue;
					case IEnumerator nested:
						this.stack.Push(nested);
						continue;
					case WWW www:
						this.waitingFor = www;
						continue;
					case AsyncOperation op:
						this.waitingFor = op;
						continue;
					default:
						return true;
				}
			}
			return false;
		}

		private bool IsReady()
		{
			if (this.waitUntil >= 0f && Time.time < this.waitUntil)
			{
				return false;
			}
			switch (this.waitingFor)
			{
				case Coroutine c:
					return c.finished;
				case WWW www:
					return www.isDone;
				case AsyncOperation op:
					return op.isDone;
				default:
					return true;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal sealed class InvokeEntry
		{
			internal string method;
			internal float at;
			internal float repeat;
		}

		public bool useGUILayout { get; set; } = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			var c = new Coroutine(this, routine);
			if (!this.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
				c.finished = true;
				return c;
			}
			this.coroutines.Add(c);
			if (!c.Step())
			{
				this.coroutines.Remove(c);
			}
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return this.StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = this.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1));
			if (m == null)
			{
				m = this.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == methodName);
			}
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			var routine = (IEnumerator)m.Invoke(this, args);
			Coroutine c = this.StartCoroutine(routine);
			c.methodName = methodName;
			return c;
		}

		[Obsolete]
		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return this.StartCoroutine(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in this.coroutines.Where(x => x.methodName == methodName).ToArray())
			{
				c.finished = true;
				this.coroutines.Remove(c);
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in this.coroutines.Where(x => x.routine == routine).ToArray())
			{
				c.finished = true;
				this.coroutines.Remove(c);
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null)
			{
				return;
			}
			routine.finished = true;
			this.coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in this.coroutines.ToArray())
			{
				c.finished = true;
			}
			this.coroutines.Clear();
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine c in this.coroutines.ToArray().Where(c => c.continuedFrame != Time.frameCount))
			{
				if (c.finished || !c.Step())
				{
					this.coroutines.Remove(c);
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			this.invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			this.invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			this.invokes.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			this.invokes.RemoveAll(i => i.method == methodName);
		}

		public bool IsInvoking()
		{
			return this.invokes.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			return this.invokes.Any(i => i.method == methodName);
		}

		internal void StepInvokes()
		{
			foreach (InvokeEntry entry in this.invokes.ToArray())
			{
				if (Time.time < entry.at || !this.invokes.Contains(entry))
				{
					continue;
				}
				if (entry.repeat > 0f)
				{
					entry.at += entry.repeat;
				}
				else
				{
					this.invokes.Remove(entry);
				}
				EngineLoop.CallMessage(this, entry.method);
			}
		}
	}
}
