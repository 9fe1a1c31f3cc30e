// Stand-in for iTween (the game's customised copy: onGamePause, ShakePositionForBattle…) and iTweenPath,
// written from the game's callers (iTween is not rebuilt). A tween is an iTween component on its target that
// really moves/scales/rotates/fades it on Update with Time.deltaTime (unscaled if it ignores the time scale) and then
// sends its "oncomplete" message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		bounce,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		elastic,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	// The game pauses every tween while this answers true (a battle on pause).
	public static System.Func<bool> onGamePause;
	// The battle camera takes the shake of ShakePositionForBattle as an offset instead of being moved.
	public static System.Action<Vector3> onGameSetAutoCameraOffset;

	static readonly List<iTween> running = new List<iTween>();

	string kind;
	Hashtable args;
	float time;
	float delayLeft;
	float runningTime;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool isLocal;
	bool started;
	bool stopped;
	bool reverse;
	bool fromMode;
	float[] from;
	float[] to;
	Vector3[] path;
	System.Type valueType;

	//------------------------------------------------------------ the calls

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", false);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", true);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", false);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", true);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		ScaleFrom(target, Hash("scale", scale, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", false);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotateby", false);
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "look", false);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value", false);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "color", false);
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "fade", true);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "shake", false);
	}

	public static void ShakePositionForBattle(GameObject target, Hashtable args)
	{
		Launch(target, args, "shakebattle", false);
	}

	// Readies the target for tweening; the stand-in needs nothing readied.
	public static void Init(GameObject target)
	{
	}

	// One step of a tween that the caller repeats each frame: "time" is how long the target takes to get there.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		args = Clean(args);
		bool local = GetBool(args, "islocal");
		Transform t = target.transform;
		Vector3 now = local ? t.localPosition : t.position;
		Vector3 goal = ReadVector(args, "position", now, local ? 0 : 1);
		Vector3 next = Vector3.Lerp(now, goal, Step(args));
		if (local)
		{
			t.localPosition = next;
		}
		else
		{
			t.position = next;
		}
		LookAtTarget(t, args);
	}

	public static void RotateUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		args = Clean(args);
		bool local = GetBool(args, "islocal");
		Transform t = target.transform;
		Vector3 now = local ? t.localEulerAngles : t.eulerAngles;
		Vector3 goal = ReadVector(args, "rotation", now, 2);
		float step = Step(args);
		Vector3 next = new Vector3(Mathf.LerpAngle(now.x, goal.x, step), Mathf.LerpAngle(now.y, goal.y, step), Mathf.LerpAngle(now.z, goal.z, step));
		if (local)
		{
			t.localEulerAngles = next;
		}
		else
		{
			t.eulerAngles = next;
		}
	}

	public static void LookUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		args = Clean(args);
		Transform t = target.transform;
		Vector3 now = t.eulerAngles;
		Vector3 goal = LookAngles(t, args["looktarget"]);
		float step = Step(args);
		t.eulerAngles = new Vector3(Mathf.LerpAngle(now.x, goal.x, step), Mathf.LerpAngle(now.y, goal.y, step), Mathf.LerpAngle(now.z, goal.z, step));
	}

	public static void Stop()
	{
		foreach (iTween tween in running.ToArray())
		{
			tween.Dispose();
		}
	}

	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in running.ToArray())
		{
			if (tween != null && tween.gameObject == target)
			{
				tween.Dispose();
			}
		}
	}

	//------------------------------------------------------------ the tween

	static void Launch(GameObject target, Hashtable args, string kind, bool fromMode)
	{
		if (target == null)
		{
			return;
		}
		args = Clean(args);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.fromMode = fromMode;
		tween.time = args.Contains("time") ? GetFloat(args, "time") : 1f;
		tween.delayLeft = GetFloat(args, "delay");
		tween.isLocal = GetBool(args, "islocal");
		tween.easeType = ReadEase(args["easetype"]);
		if (args["looptype"] is LoopType)
		{
			tween.loopType = (LoopType)args["looptype"];
		}
		else if (args["looptype"] is string)
		{
			tween.loopType = (LoopType)System.Enum.Parse(typeof(LoopType), (string)args["looptype"], true);
		}
		running.Add(tween);
		if (fromMode)
		{
			// A "from" tween shows its start at once.
			tween.Begin();
			tween.Apply(0f);
		}
	}

	void Update()
	{
		// the game's pause holds its tweens, not those that ignore the time scale (the menus shown while it is paused)
		if (stopped || (onGamePause != null && !GetBool(args, "ignoretimescale") && onGamePause()))
		{
			return;
		}
		float delta = Delta(args);
		if (delayLeft > 0f)
		{
			delayLeft -= delta;
			if (delayLeft > 0f)
			{
				return;
			}
			delta = -delayLeft;
		}
		if (!started)
		{
			Begin();
			CallBack("onstart");
		}
		runningTime += delta;
		float percentage = (time > 0f) ? runningTime / time : 1f;
		if (percentage < 1f)
		{
			float p = reverse ? 1f - percentage : percentage;
			// a shake dies away evenly, whatever its ease
			Apply(kind.StartsWith("shake") ? p : Ease(easeType, p));
			CallBack("onupdate");
			return;
		}
		Apply(reverse ? 0f : 1f);
		CallBack("onupdate");
		if (loopType == LoopType.none)
		{
			Dispose();
		}
		else
		{
			runningTime = 0f;
			if (loopType == LoopType.pingPong)
			{
				reverse = !reverse;
			}
		}
		CallBack("oncomplete");
	}

	void OnDestroy()
	{
		stopped = true;
		running.Remove(this);
	}

	void Dispose()
	{
		if (stopped)
		{
			return;
		}
		stopped = true;
		running.Remove(this);
		if (kind == "shakebattle" && onGameSetAutoCameraOffset != null)
		{
			onGameSetAutoCameraOffset(Vector3.zero);
		}
		Destroy(this);
	}

	// Takes the start and end values when the tween starts (after its delay); a newer tween of the same
	// kind on the same object replaces an older one, as in iTween.
	void Begin()
	{
		if (started)
		{
			return;
		}
		started = true;
		if (kind != "value")
		{
			foreach (iTween other in running.ToArray())
			{
				if (other != this && other.gameObject == gameObject && other.kind == kind && other.started)
				{
					other.Dispose();
				}
			}
		}
		Transform t = transform;
		switch (kind)
		{
			case "move":
			{
				Vector3 now = isLocal ? t.localPosition : t.position;
				from = V(now);
				to = V(ReadVector(args, "position", now, isLocal ? 0 : 1));
				ReadPath(now);
				if (path == null && args.Contains("speed"))
				{
					time = Vector3.Distance(now, ToVector(to)) / Mathf.Max(GetFloat(args, "speed"), 0.0001f);
				}
				break;
			}
			case "scale":
			{
				Vector3 now = t.localScale;
				from = V(now);
				to = V(ReadVector(args, "scale", now, 3));
				break;
			}
			case "rotate":
			case "rotateby":
			case "look":
			{
				Vector3 now = isLocal ? t.localEulerAngles : t.eulerAngles;
				from = V(now);
				Vector3 goal;
				if (kind == "rotate")
				{
					goal = ReadVector(args, "rotation", now, 2);
				}
				else if (kind == "rotateby")
				{
					goal = now + ReadVector(args, "amount", Vector3.zero, -1) * 360f;
				}
				else
				{
					goal = LookAngles(t, args["looktarget"]);
				}
				if (kind != "rotateby")
				{
					// the shortest way round
					goal = new Vector3(now.x + Mathf.DeltaAngle(now.x, goal.x), now.y + Mathf.DeltaAngle(now.y, goal.y), now.z + Mathf.DeltaAngle(now.z, goal.z));
				}
				to = V(goal);
				break;
			}
			case "value":
			{
				valueType = (args["to"] ?? args["from"] ?? 0f).GetType();
				from = ToFloats(args["from"]);
				to = ToFloats(args["to"]);
				break;
			}
			case "color":
			case "fade":
			{
				Color now = GetColor();
				Color goal = now;
				if (kind == "color")
				{
					if (args["color"] is Color)
					{
						goal = (Color)args["color"];
					}
					if (args.Contains("r")) { goal.r = GetFloat(args, "r"); }
					if (args.Contains("g")) { goal.g = GetFloat(args, "g"); }
					if (args.Contains("b")) { goal.b = GetFloat(args, "b"); }
					if (args.Contains("a")) { goal.a = GetFloat(args, "a"); }
				}
				if (args.Contains("alpha"))
				{
					goal.a = GetFloat(args, "alpha");
				}
				from = new float[] { now.r, now.g, now.b, now.a };
				to = new float[] { goal.r, goal.g, goal.b, goal.a };
				break;
			}
			case "shake":
			case "shakebattle":
			{
				from = V(isLocal ? t.localPosition : t.position);
				to = V(ReadVector(args, "amount", Vector3.zero, -1));
				break;
			}
		}
		if (fromMode && from != null)
		{
			float[] swap = from;
			from = to;
			to = swap;
		}
	}

	// Puts the target where the tween is at the eased fraction f (0 = start, 1 = end).
	void Apply(float f)
	{
		Transform t = transform;
		switch (kind)
		{
			case "move":
			{
				Vector3 pos = (path != null) ? PathPoint(f) : ToVector(Lerp(from, to, f));
				if (isLocal)
				{
					t.localPosition = pos;
				}
				else
				{
					t.position = pos;
				}
				LookAtTarget(t, args);
				break;
			}
			case "scale":
				t.localScale = ToVector(Lerp(from, to, f));
				break;
			case "rotate":
			case "rotateby":
			case "look":
				if (isLocal)
				{
					t.localEulerAngles = ToVector(Lerp(from, to, f));
				}
				else
				{
					t.eulerAngles = ToVector(Lerp(from, to, f));
				}
				break;
			case "value":
				args["onupdateparams"] = FromFloats(Lerp(from, to, f));
				break;
			case "color":
			case "fade":
			{
				float[] c = Lerp(from, to, f);
				SetColor(new Color(c[0], c[1], c[2], c[3]));
				break;
			}
			case "shake":
			case "shakebattle":
			{
				// a random offset within the amount, dying away; none at the end
				Vector3 amount = ToVector(to) * (1f - f);
				Vector3 offset = (f >= 1f) ? Vector3.zero : new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
				if (kind == "shakebattle" && onGameSetAutoCameraOffset != null)
				{
					onGameSetAutoCameraOffset(offset);
				}
				else if (isLocal)
				{
					t.localPosition = ToVector(from) + offset;
				}
				else
				{
					t.position = ToVector(from) + offset;
				}
				break;
			}
		}
	}

	void CallBack(string name)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = args[name + "target"] as GameObject;
		if (receiver == null)
		{
			receiver = gameObject;
		}
		object param = args[name + "params"];
		if (param == null)
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
	}

	//------------------------------------------------------------ helpers

	// Keys are matched without case ("easeType", "onComplete"); whole numbers become floats.
	static Hashtable Clean(Hashtable args)
	{
		Hashtable clean = new Hashtable();
		if (args == null)
		{
			return clean;
		}
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			if (value is int || value is double || value is long)
			{
				value = System.Convert.ToSingle(value);
			}
			clean[entry.Key.ToString().ToLowerInvariant()] = value;
		}
		return clean;
	}

	static float GetFloat(Hashtable args, string key)
	{
		object value = args[key];
		return (value == null) ? 0f : System.Convert.ToSingle(value);
	}

	static bool GetBool(Hashtable args, string key)
	{
		object value = args[key];
		return value is bool && (bool)value;
	}

	static float Step(Hashtable args)
	{
		float t = args.Contains("time") ? GetFloat(args, "time") : 1f;
		return (t <= 0f) ? 1f : Mathf.Clamp01(Delta(args) / t);
	}

	// The frame's time: unscaled for a tween that ignores the time scale (it runs while the game is paused).
	static float Delta(Hashtable args)
	{
		return GetBool(args, "ignoretimescale") ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	// The vector under key (a Vector3 or a Transform: 0 local position, 1 position, 2 euler angles, 3 local scale),
	// with single "x", "y", "z" entries overriding.
	static Vector3 ReadVector(Hashtable args, string key, Vector3 current, int transformPart)
	{
		Vector3 v = current;
		object value = args[key];
		if (value is Vector3)
		{
			v = (Vector3)value;
		}
		else if (value is Vector2)
		{
			v = (Vector2)value;
		}
		else if (value is Transform)
		{
			Transform t = (Transform)value;
			v = (transformPart == 0) ? t.localPosition : (transformPart == 2) ? t.eulerAngles : (transformPart == 3) ? t.localScale : t.position;
		}
		if (transformPart >= 0)
		{
			if (args.Contains("x")) { v.x = GetFloat(args, "x"); }
			if (args.Contains("y")) { v.y = GetFloat(args, "y"); }
			if (args.Contains("z")) { v.z = GetFloat(args, "z"); }
		}
		return v;
	}

	static Vector3 LookAngles(Transform t, object target)
	{
		Vector3 point;
		if (target is Transform)
		{
			point = ((Transform)target).position;
		}
		else if (target is Vector3)
		{
			point = (Vector3)target;
		}
		else
		{
			return t.eulerAngles;
		}
		Vector3 dir = point - t.position;
		return (dir == Vector3.zero) ? t.eulerAngles : Quaternion.LookRotation(dir).eulerAngles;
	}

	static void LookAtTarget(Transform t, Hashtable args)
	{
		object target = args["looktarget"];
		if (target != null)
		{
			t.eulerAngles = LookAngles(t, target);
		}
	}

	void ReadPath(Vector3 now)
	{
		List<Vector3> points = new List<Vector3>();
		if (args["path"] is Vector3[])
		{
			points.AddRange((Vector3[])args["path"]);
		}
		else if (args["path"] is Transform[])
		{
			foreach (Transform p in (Transform[])args["path"])
			{
				points.Add(isLocal ? p.localPosition : p.position);
			}
		}
		if (points.Count == 0)
		{
			return;
		}
		if (points[0] != now)
		{
			points.Insert(0, now);
		}
		path = points.ToArray();
		if (args.Contains("speed"))
		{
			float length = 0f;
			for (int i = 1; i < path.Length; ++i)
			{
				length += Vector3.Distance(path[i - 1], path[i]);
			}
			time = length / Mathf.Max(GetFloat(args, "speed"), 0.0001f);
		}
	}

	// The point at fraction f of the path's length, along straight segments.
	Vector3 PathPoint(float f)
	{
		float length = 0f;
		for (int i = 1; i < path.Length; ++i)
		{
			length += Vector3.Distance(path[i - 1], path[i]);
		}
		float left = Mathf.Clamp01(f) * length;
		for (int i = 1; i < path.Length; ++i)
		{
			float seg = Vector3.Distance(path[i - 1], path[i]);
			if (left <= seg && seg > 0f)
			{
				return Vector3.Lerp(path[i - 1], path[i], left / seg);
			}
			left -= seg;
		}
		return path[path.Length - 1];
	}

	Color GetColor()
	{
		Renderer r = GetComponent<Renderer>();
		return (r != null && r.material != null) ? r.material.color : Color.white;
	}

	void SetColor(Color c)
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			r.material.color = c;
		}
	}

	static float[] V(Vector3 v)
	{
		return new float[] { v.x, v.y, v.z };
	}

	static Vector3 ToVector(float[] f)
	{
		return new Vector3(f[0], f[1], f[2]);
	}

	static float[] ToFloats(object value)
	{
		if (value is Vector3) { Vector3 v = (Vector3)value; return new float[] { v.x, v.y, v.z }; }
		if (value is Vector2) { Vector2 v = (Vector2)value; return new float[] { v.x, v.y }; }
		if (value is Color) { Color c = (Color)value; return new float[] { c.r, c.g, c.b, c.a }; }
		if (value is Rect) { Rect r = (Rect)value; return new float[] { r.x, r.y, r.width, r.height }; }
		return new float[] { (value == null) ? 0f : System.Convert.ToSingle(value) };
	}

	object FromFloats(float[] f)
	{
		if (valueType == typeof(Vector3)) { return new Vector3(f[0], f[1], f[2]); }
		if (valueType == typeof(Vector2)) { return new Vector2(f[0], f[1]); }
		if (valueType == typeof(Color)) { return new Color(f[0], f[1], f[2], f[3]); }
		if (valueType == typeof(Rect)) { return new Rect(f[0], f[1], f[2], f[3]); }
		return f[0];
	}

	static float[] Lerp(float[] a, float[] b, float f)
	{
		float[] r = new float[a.Length];
		for (int i = 0; i < a.Length; ++i)
		{
			float end = (i < b.Length) ? b[i] : a[i];
			r[i] = a[i] + (end - a[i]) * f;
		}
		return r;
	}

	static EaseType ReadEase(object value)
	{
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		if (value is string)
		{
			return (EaseType)System.Enum.Parse(typeof(EaseType), (string)value, true);
		}
		return EaseType.easeOutExpo;
	}

	// The easing curves by name: In/Out/InOut of powers 2..5, sine, expo, circ, bounce, back, elastic.
	static float Ease(EaseType type, float t)
	{
		string name = type.ToString();
		if (type == EaseType.linear)
		{
			return t;
		}
		if (type == EaseType.spring)
		{
			t = Mathf.Clamp01(t);
			return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
		}
		if (type == EaseType.punch)
		{
			return (t >= 1f) ? 1f : Mathf.Sin(t * Mathf.PI);
		}
		if (type == EaseType.bounce)
		{
			return EaseIn("Bounce", 1f - t, true);
		}
		if (type == EaseType.elastic)
		{
			name = "easeInOutElastic";
		}
		string curve = name.Replace("easeInOut", "").Replace("easeIn", "").Replace("easeOut", "");
		if (name.StartsWith("easeInOut"))
		{
			return (t < 0.5f) ? EaseIn(curve, t * 2f, false) * 0.5f : 1f - EaseIn(curve, (1f - t) * 2f, false) * 0.5f;
		}
		if (name.StartsWith("easeIn"))
		{
			return EaseIn(curve, t, false);
		}
		return 1f - EaseIn(curve, 1f - t, false);
	}

	static float EaseIn(string curve, float t, bool bounceOut)
	{
		switch (curve)
		{
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Quart": return t * t * t * t;
			case "Quint": return t * t * t * t * t;
			case "Sine": return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case "Expo": return (t <= 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "Circ": return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return (t <= 0f || t >= 1f) ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
			case "Bounce":
			{
				float u = 1f - t;
				float b;
				if (u < 1f / 2.75f) { b = 7.5625f * u * u; }
				else if (u < 2f / 2.75f) { u -= 1.5f / 2.75f; b = 7.5625f * u * u + 0.75f; }
				else if (u < 2.5f / 2.75f) { u -= 2.25f / 2.75f; b = 7.5625f * u * u + 0.9375f; }
				else { u -= 2.625f / 2.75f; b = 7.5625f * u * u + 0.984375f; }
				return bounceOut ? b : 1f - b;
			}
		}
		return t;
	}
}

// A named path drawn in the editor; paths are registered by name when their object wakes.
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		paths[pathName.ToLowerInvariant()] = this;
	}

	void OnDisable()
	{
		paths.Remove(pathName.ToLowerInvariant());
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath found;
		if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out found))
		{
			return found.nodes.ToArray();
		}
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
