// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): keeps its state, renders nothing;
// its projection between world, viewport and screen points is the real perspective (or orthographic) maths.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float aspectValue = -1f;

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public bool orthographic;
		public float orthographicSize = 5f;

		// The enabled camera tagged "MainCamera" with the lowest depth, as in Unity.
		public static Camera main
		{
			get
			{
				Camera found = null;
				foreach (Object item in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = item as Camera;
					if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
					{
						if (found == null || camera.depth < found.depth)
						{
							found = camera;
						}
					}
				}
				return found;
			}
		}

		private float PixelWidth
		{
			get { return rect.width * TargetWidth; }
		}

		private float PixelHeight
		{
			get { return rect.height * TargetHeight; }
		}

		public float aspect
		{
			get
			{
				if (aspectValue > 0f)
				{
					return aspectValue;
				}
				return (PixelHeight > 0f) ? PixelWidth / PixelHeight : 1f;
			}
			set { aspectValue = value; }
		}

		private float TargetWidth
		{
			get { return (targetTexture != null) ? targetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return (targetTexture != null) ? targetTexture.height : Screen.height; }
		}

		public void ResetAspect()
		{
			aspectValue = -1f;
		}

		// Nothing is drawn.
		public void Render()
		{
		}

		// Half the view's width and height at the given distance in front of the camera (the same at any distance when orthographic).
		private Vector2 HalfExtents(float distance)
		{
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtents(local.z);
			if (half.x == 0f || half.y == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(rect.x * TargetWidth + viewport.x * PixelWidth, rect.y * TargetHeight + viewport.y * PixelHeight, viewport.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		// From the point on the near plane, away from the camera.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewport(position);
			viewport.z = nearClipPlane;
			Vector3 origin = ViewportToWorldPoint(viewport);
			viewport.z = nearClipPlane + 1f;
			Vector3 direction = ViewportToWorldPoint(viewport) - origin;
			return new Ray(origin, direction.normalized);
		}

		private Vector3 ScreenToViewport(Vector3 position)
		{
			float width = PixelWidth;
			float height = PixelHeight;
			return new Vector3((width == 0f) ? 0.5f : (position.x - rect.x * TargetWidth) / width, (height == 0f) ? 0.5f : (position.y - rect.y * TargetHeight) / height, position.z);
		}
	}
}
