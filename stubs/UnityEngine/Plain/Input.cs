// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and IMECompositionMode (Unity engine, not rebuilt):
// no device gives input: no touches, no keys, no mouse buttons (the player taps through SendMessage instead).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Escape = 27,
		A = 97,
		D = 100,
		S = 115,
		Menu = 319
	}

	public enum IMECompositionMode
	{
		Auto,
		On,
		Off
	}

	public static class Input
	{
		private static readonly Touch[] noTouches = new Touch[0];

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return noTouches; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static IMECompositionMode imeCompositionMode { get; set; }

		public static Touch GetTouch(int index)
		{
			throw new System.IndexOutOfRangeException("Index out of bounds.");
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}
	}
}
