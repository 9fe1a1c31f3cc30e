// Stand-in for NGUI's panels and layout (UIPanel, UIRoot, UIAnchor, UIGrid, UIDraggablePanel, SpringPanel,
// UICenterOnChild, UIScrollBar, UISlider), written from the game's callers (NGUI is not rebuilt).
// They keep their state; UIGrid really lays its children out; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange = Vector4.zero;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	public int depth;

	[SerializeField]
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// Is the world position inside the clipped area (always, when the panel does not clip)?
	public bool IsVisible(Vector3 worldPos)
	{
		if (clipping == UIDrawCall.Clipping.None || clipRange.z <= 0f || clipRange.w <= 0f)
		{
			return true;
		}
		Vector3 local = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(local.x - clipRange.x) <= clipRange.z * 0.5f && Mathf.Abs(local.y - clipRange.y) <= clipRange.w * 0.5f;
	}

	public bool IsVisible(UIWidget widget)
	{
		return widget != null && IsVisible(widget.transform.position);
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>The height the UI is laid out on.</summary>
	public int manualHeight = 640;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Places the children on a grid of cells, row by row (or column by column), as NGUI does.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t != null && (!hideInactive || t.gameObject.activeSelf))
			{
				list.Add(t);
			}
		}
		if (sorted)
		{
			list.Sort((a, b) => string.Compare(a.name, b.name, System.StringComparison.Ordinal));
		}
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public UISprite background;
	public UISprite foreground;

	[SerializeField]
	float mValue;
	[SerializeField]
	float mSize = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}

	public void ForceUpdate()
	{
	}
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue != v)
			{
				mValue = v;
				EventDelegate.Execute(onChange);
			}
		}
	}

	public void ForceUpdate()
	{
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public float momentumAmount = 35f;
	public UIScrollBar verticalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;
	public Vector3 springBoundsOffsetMin = Vector3.zero;
	public Vector3 springBoundsOffsetMax = Vector3.zero;
	public OnDragFinished onDragFinished;
	public event System.Action onSetDragAmount;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	// Does the content stand out of the panel's clipped height (so that it may be dragged vertically)?
	public bool shouldMoveVertically
	{
		get
		{
			UIPanel p = panel;
			if (p == null || p.clipping == UIDrawCall.Clipping.None || p.clipRange.w <= 0f)
			{
				return true;
			}
			float min = float.MaxValue;
			float max = float.MinValue;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				float y = transform.InverseTransformPoint(w.transform.position).y;
				min = Mathf.Min(min, y - w.height * 0.5f);
				max = Mathf.Max(max, y + w.height * 0.5f);
			}
			return max > min && (max - min) > p.clipRange.w;
		}
	}

	public bool isActiveVerticalScrollBar()
	{
		return verticalScrollBar != null && verticalScrollBar.gameObject.activeSelf && shouldMoveVertically;
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (verticalScrollBar != null && !updateScrollbars)
		{
			verticalScrollBar.value = y;
		}
		if (onSetDragAmount != null)
		{
			onSetDragAmount();
		}
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		SetDragAmount(0f, 0f, false);
	}

	// A touch on the contents goes down or up (the drag starts afresh).
	public void Press(bool pressed)
	{
		currentMomentum = Vector3.zero;
	}

	// The touch on the contents moved: the panel moves with it and its clip the other way, so the view stays and
	// the contents pass under it (no momentum after, no spring back).
	public void Drag()
	{
		Camera cam = UICamera.currentCamera;
		Vector2 pos = UICamera.currentTouch.pos;
		Vector3 offset = (cam == null) ? (Vector3)UICamera.currentTouch.delta
			: cam.ScreenToWorldPoint(pos) - cam.ScreenToWorldPoint(pos - UICamera.currentTouch.delta);
		if (transform.parent != null)
		{
			offset = transform.parent.InverseTransformVector(offset);
		}
		transform.localPosition += offset;
		Vector4 clip = panel.clipRange;
		panel.clipRange = new Vector4(clip.x - offset.x, clip.y - offset.y, clip.z, clip.w);
	}
}

public class SpringPanel : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
}
