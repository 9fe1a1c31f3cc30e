// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and IMECompositionMode (Unity engine, not rebuilt):
// no device gives input: no touches, no keys; the mouse's left button is the pointer the player program presses and
// lets go at a point (a tap: down at a point for a frame, then up), as Unity reports it frame by frame.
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

		// the pointer: held or not, where, and the frames it went down and up
		private static bool pointerHeld;
		private static Vector3 pointerPosition;
		private static int downFrame = -1;
		private static int upFrame = -1;

		public static Vector3 mousePosition
		{
			get { return pointerPosition; }
		}

		/// <summary>The pointer goes down (held) or up at a screen point; the next frame reports it as Unity does.</summary>
		public static void SetPointer(bool held, Vector3 screenPoint)
		{
			pointerPosition = screenPoint;
			if (held != pointerHeld)
			{
				downFrame = held ? Time.frameCount : downFrame;
				upFrame = held ? upFrame : Time.frameCount;
			}
			pointerHeld = held;
		}

		internal static void ResetPointer()
		{
			pointerHeld = false;
			pointerPosition = Vector3.zero;
			downFrame = upFrame = -1;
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
			return button == 0 && pointerHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && downFrame == Time.frameCount;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && upFrame == Time.frameCount;
		}
	}
}
