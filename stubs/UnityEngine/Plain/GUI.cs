// Stand-in for UnityEngine.GUI, GUIStyle, GUIStyleState, GUISkin, TextAnchor and Gizmos (Unity engine, not rebuilt):
// immediate-mode GUI and gizmos keep their settings and draw nothing; no button is ever pressed.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle()
		{
			normal = new GUIStyleState();
		}

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState();
			normal.textColor = other.normal.textColor;
			alignment = other.alignment;
		}

		public GUIStyleState normal { get; set; }

		public TextAnchor alignment { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUISkin()
		{
			label = new GUIStyle();
			label.normal.textColor = Color.white;
		}

		public GUIStyle label { get; set; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		private static GUISkin skinValue;

		public static Color color { get; set; } = Color.white;

		public static GUISkin skin
		{
			get
			{
				if (skinValue == null)
				{
					skinValue = new GUISkin();
				}
				return skinValue;
			}
			set { skinValue = value; }
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return clientRect;
		}

		public static void DragWindow(Rect position)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
